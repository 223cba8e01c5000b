using UnityEngine;

/// <summary>
/// On a portal window; workspaceEntity is the workspace nested in it.
/// </summary>
public class PortalEntity : MonoBehaviour
{
    public WorkspaceEntity workspaceEntity;
    public WindowEntity windowEntity;
}
