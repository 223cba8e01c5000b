/*
 * Gathers references to the scene's shared controllers and the active window, so components reach
 * one another through one GameManager. It has no behaviour of its own.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public WindowEntity activeWindow;
    public CameraController cameraController;
    public ControlHeaderState controlHeaderState;
    public CursorController cursorController;
    public HomebarController homebarController;
    public InitHttp initHttp;
    public InstantiateWindowController instantiateWindowController;
    public MouseWindowRules mouseWindowRules;
    public PersistencyManager persistencyManager;
    public TrackpadUtilities trackpadUtilities;
    public TrackpadWindowRules trackpadWindowRules;
    public WindowResizing windowResizing;
    public WorkspaceController workspaceController;
}
