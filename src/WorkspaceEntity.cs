using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parent of its windows.
/// </summary>
public class WorkspaceEntity : MonoBehaviour
{
    public string workspaceId;
    public List<WindowEntity> windowEntities = new();
    public List<PortalEntity> portalEntities = new();
}
