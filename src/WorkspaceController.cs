/*
 * Exposes the current WorkspaceEntity as a field, with no behaviour.
 */
using UnityEngine;

public class WorkspaceController : MonoBehaviour
{
    public WorkspaceEntity currentWorkspace;
}
