/*
 * Maps each nested workspace id to its portal. Start fills the map from the main workspace's list
 * of every portal, and CleanUpPortalMapping drops entries whose portal has left that list. The
 * keys are copied first so that removing entries during the loop is allowed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InstantiateWindowController : MonoBehaviour
{
    public WorkspaceEntity mainWorkspace;
    /// <summary>
    /// Nested workspace id to the portal that holds it.
    /// </summary>
    public Dictionary<string, PortalEntity> portalMapping = new();

    void Start()
    {
        foreach (var portalEntity in mainWorkspace.portalEntities)
        {
            portalMapping[portalEntity.workspaceEntity.workspaceId] = portalEntity;
        }
    }

    public void CleanUpPortalMapping()
    {
        foreach (var workspaceId in portalMapping.Keys.ToList())
        {
            if (!mainWorkspace.portalEntities.Contains(portalMapping[workspaceId]))
            {
                portalMapping.Remove(workspaceId);
            }
        }
    }
}
