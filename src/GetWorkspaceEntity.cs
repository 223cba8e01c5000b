/*
 * Lookup helpers: one finds a workspace by Id and returns null when none matches; the other
 * returns the workspace entity of the first portal with a matching id, else the main workspace
 * entity.
 */
using System.Collections.Generic;

public static class GetWorkspaceEntity
{
    public static Workspace GetWorkspace(string workspaceId, List<Workspace> workspaces)
    {
        foreach (var workspace in workspaces)
        {
            if (workspace.Id == workspaceId)
            {
                return workspace;
            }
        }

        return null;
    }

    /// <summary>
    /// With duplicate ids the first portal in list order wins, and an empty or unmatched list
    /// yields mainWorkspaceEntity.
    /// </summary>
    public static WorkspaceEntity GetPrevCurWorkspace(string workspaceId, List<PortalEntity> portalEntities, WorkspaceEntity mainWorkspaceEntity)
    {
        foreach (PortalEntity portal in portalEntities)
        {
            if (portal.workspaceEntity.workspaceId == workspaceId)
            {
                return portal.workspaceEntity;
            }
        }
        return mainWorkspaceEntity;
    }

}
