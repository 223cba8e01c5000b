/*
 * Wires a window's header action buttons to navigation, full screen and close, and carries each
 * one out. Full screen flips a flag on the GameManager's shared ControlHeaderState and moves the
 * window to z -5000 at unit scale. It then parks the camera in front of the window's collider and
 * hands the window to the trackpad or mouse window rules. Leaving full screen restores position
 * and scale and resets both rule sets. Closing leaves full screen first, and portals also queue
 * server deletes for their nested workspaces.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telemetry;
using UnityEngine;
using UnityEngine.UI;

public class ControlWindow : MonoBehaviour
{
    public WindowEntity windowEntity;
    public ControlWindowUi controlWindowUi;
    public List<Button> buttons;
    private GameManager gameManager;
    private ControlHeaderState controlHeaderState;
    private Vector3 fullScreenPosition = new(0, -0.25f, 9.3f);
    
    private Vector3 previousWindowScale;
    private Vector3 previousUiScale;
    private Vector3 previousHeaderPanelScale;

    void Awake()
    {
        controlWindowUi = GetComponent<ControlWindowUi>();
        // Buttons are gathered in child hierarchy order, and SetControlActionButtons casts each
        // index to ActionButton, so child order must follow the enum.
        buttons = new List<Button>(GetComponentsInChildren<Button>());
        // Needs an object tagged GameManager in the scene; without one this line throws before any
        // button is wired.
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        controlHeaderState = gameManager.GetComponent<ControlHeaderState>();
        SetControlActionButtons();
    }

    /// <summary>
    /// The flag is flipped first, so every branch below reads the new state; two calls in a row
    /// return the window to windowed mode.
    /// </summary>
    public async Task SetFullScreenStatus()
    {
        controlHeaderState.isFullScreen = !controlHeaderState.isFullScreen;
Debug.Log($"full screen status: {controlHeaderState.isFullScreen}");

        if (controlHeaderState.isFullScreen)
        {
            // The trackpad plugin is stopped on entry and restarted on exit through coroutines,
            // started here on this component and on exit on trackpadUtilities.
            StartCoroutine(gameManager.trackpadUtilities.SetTrackpadPluginRunningState(false, 0.5f));
            windowEntity.controlWindow.controlWindowUi.SetSelectedButtons();
            windowEntity.boxCollider.enabled = true;
            // The scale is saved only on entry and read back on exit, so entries and exits must
            // alternate for the restore to be right.
            previousWindowScale = windowEntity.transform.localScale;
            windowEntity.transform.localScale = Vector3.one;
            // Only z changes, to -5000. Transform, target and rigidbody are set to the same point
            // so that all three agree.
            windowEntity.targetPosition = new Vector3(windowEntity.transform.position.x, windowEntity.transform.position.y, -5000);
            windowEntity.transform.position = windowEntity.targetPosition;
            windowEntity.rb.position = windowEntity.targetPosition;
            
            // The camera depth is the collider centre z minus the collider's local z scale; a
            // centre at -5000 with z scale 1 puts the camera at -5001.
            var colliderZPosition =
                windowEntity.boxCollider.bounds.center.z - windowEntity.boxCollider.transform.localScale.z;
            // The camera's current target is stored before the lines below overwrite it.
            gameManager.cameraController.previousCameraPosition = gameManager.cameraController.targetPosition;
            
            if (windowEntity.windowType != WindowType.Portal)
            {
                // Portals have no webview here, so only other windows are resized to 1920x1080.
                windowEntity.webviewController.webViewPrefab.WebView.Resize(1920, 1080);
            }

            // Tutorial windows keep the camera level with the window, and any other window shifts
            // it 0.27 down.
            float y_offset = windowEntity.name.Contains("Tutorial")  ? 0 : -0.27f;
            
            gameManager.cameraController.targetPosition =
                new Vector3(windowEntity.transform.position.x, windowEntity.transform.position.y + y_offset,
                    colliderZPosition);
            gameManager.cameraController.rb.position =
                new Vector3(windowEntity.transform.position.x, windowEntity.transform.position.y + y_offset,
                    colliderZPosition);
            gameManager.cameraController.transform.position = new Vector3(windowEntity.transform.position.x,
                windowEntity.transform.position.y + y_offset, colliderZPosition);

            // Only the rule set for the current input state is activated, and its call is wrapped
            // in a traced operation with the tags below.
            if (gameManager.cameraController.inputState == InputState.Trackpad)
            {
                await TracingUtility.TraceOperationAsync(
                    operationName: "trackpad.window.activate",
                    operation: async activity =>
                    {
                        await gameManager.trackpadWindowRules.SetActiveWindow(activity, windowEntity: windowEntity);
                    },
                    tags: new Dictionary<string, object>
                    {
                        ["component"] = "TrackpadWindowRules",
                        ["operation.type"] = "set_active_window", 
                        ["service.name"] = "oa-app"
                    }
                );
            }
            else
            {
                await TracingUtility.TraceOperationAsync(
                    operationName: "mouse.window.activate",
                    operation: async activity =>
                    {
                        await gameManager.mouseWindowRules.SetActiveWindow(activity, windowEntity: windowEntity);
                    },
                    tags: new Dictionary<string, object>
                    {
                        ["component"] = "MouseWindowActivate",
                        ["operation.type"] = "set_active_window",
                        ["service.name"] = "oa-app"
                    }
                );
            }

            // Resets the cursor image to index 0 once the window is active.
            gameManager.cursorController.SetCursorImage(0);
        }
        else
        {
            // windowSettings.position must hold x, y and z in its first three elements.
            windowEntity.targetPosition = new Vector3(windowEntity.windowSettings.position[0],
                windowEntity.windowSettings.position[1], windowEntity.windowSettings.position[2]);
            windowEntity.transform.position = windowEntity.targetPosition;
            windowEntity.rb.position = windowEntity.targetPosition;
            windowEntity.transform.localScale = previousWindowScale;
            // The content resolution is recomputed because entering full screen forced the webview
            // to 1920x1080.
            gameManager.windowResizing.ResizeContentResolution(windowEntity);
            gameManager.cameraController.SetCameraOriginalPosition();
            // Both rule sets are reset whatever the input state, each awaited in turn before the
            // trackpad plugin restarts.
            await gameManager.trackpadWindowRules.ResetTrackpadWindow();
            await gameManager.mouseWindowRules.ResetMouseWindow();
            gameManager.trackpadUtilities.StartCoroutine(gameManager.trackpadUtilities.SetTrackpadPluginRunningState(true, 0.5f));
            windowEntity.controlWindow.controlWindowUi.SetDefaultButtons();
        }

        // The new flag is passed straight through, so the webview is set active in full screen and
        // inactive on exit.
        if (windowEntity.windowType != WindowType.Portal)
        {
            windowEntity.webviewController.SetWebviewActive(controlHeaderState.isFullScreen);
        }
        // The home bar is hidden while full screen and shown again on exit.
        gameManager.homebarController.gameObject.SetActive(!controlHeaderState.isFullScreen);
    }

    /// <summary>
    /// Leaves full screen first. Portals need server-side deletion of nested workspaces; plain
    /// windows are only removed from the current workspace and destroyed.
    /// </summary>
    public async void CloseWindow()
    {
        // Full screen is left first so that camera, rules, trackpad plugin and home bar are
        // restored before the window goes.
        if (controlHeaderState.isFullScreen)
        {
            await SetFullScreenStatus();
        }

        // Portals take the nested path and return, skipping the plain removal below.
        if (windowEntity.windowType == WindowType.Portal)
        {
            CloseNestedPortal();
            return;
        }
        
        // The entity is dropped from the workspace list before it is destroyed, so the list keeps
        // no destroyed entry.
        gameManager.workspaceController.currentWorkspace.windowEntities.Remove(windowEntity);
        Destroy(windowEntity.gameObject);
    }

    /// <summary>
    /// For each portal inside this portal's workspace, queues a workspace delete and removes that
    /// portal and its window from the main workspace lists, awaiting each delete in turn. It then
    /// does the same for this portal, queues a save, destroys the portal object and cleans the
    /// portal mapping. Only one level of nesting is walked.
    /// </summary>
    public async void CloseNestedPortal()
    {
        for (var i = 0; i < windowEntity.portalEntity.workspaceEntity.portalEntities.Count; i++)
        {
            var portalEntity = windowEntity.portalEntity.workspaceEntity.portalEntities[i];
            await gameManager.persistencyManager.queueHttpController.QueueDeleteWorkspaceRequest(portalEntity.windowEntity);
            gameManager.instantiateWindowController.mainWorkspace.windowEntities.Remove(portalEntity.windowEntity);
            gameManager.instantiateWindowController.mainWorkspace.portalEntities.Remove(portalEntity);
        }

        await gameManager.persistencyManager.queueHttpController.QueueDeleteWorkspaceRequest(windowEntity);
        gameManager.instantiateWindowController.mainWorkspace.windowEntities.Remove(windowEntity);
        gameManager.instantiateWindowController.mainWorkspace.portalEntities.Remove(windowEntity.portalEntity);
        // The save is queued only after this portal's workspace delete has been queued.
        await gameManager.persistencyManager.queueHttpController.QueueSaveRequest(windowEntity, true, true, "", -1);
        // Destroys the portal entity's object, not windowEntity.gameObject as the plain close
        // does.
        Destroy(windowEntity.portalEntity.gameObject);
        gameManager.instantiateWindowController.CleanUpPortalMapping();
    }

    public void SetControlActionButtons()
    {
        for (var i = 0; i < buttons.Count; i++)
        {
            // The index is cast to the enum, so button 0 gets enum value 0 and so on; an index
            // that matches none of these cases gets no listener.
            switch ((ActionButton)i)
            {
                case ActionButton.Navigation:
                     buttons[i].onClick.AddListener(() => { SetWindowNavigation(); });
                    break;

                case ActionButton.FullScreen:
                    // The handler is async so that the full screen task is awaited inside it.
                    buttons[i].onClick.AddListener(async () => { await SetFullScreenStatus(); });
                    break;

                case ActionButton.Close:
                    buttons[i].onClick.AddListener(() => { CloseWindow(); });
                    break;
            }
        }
    }

    /// <summary>
    /// Hands this window to the rule set for the current input state with its double click or
    /// double tap flag set, clears GameManager's active window, and resets the other rule set. Any
    /// other input state changes nothing.
    /// </summary>
    public async void SetWindowNavigation()
    {
        Debug.Log("SetWindowNavigation");
        if (gameManager.cameraController.inputState == InputState.Mouse)
        {
            gameManager.activeWindow = null;
            gameManager.mouseWindowRules.activeWindow = windowEntity;
            gameManager.mouseWindowRules.isDoubleClick = true;
            await gameManager.trackpadWindowRules.ResetTrackpadWindow();
        }
        else if (gameManager.cameraController.inputState == InputState.Trackpad)
        {
            gameManager.activeWindow = null;
            gameManager.trackpadWindowRules.activeWindow = windowEntity;
            gameManager.trackpadWindowRules.isDoubleTap = true;
            await gameManager.mouseWindowRules.ResetMouseWindow();
        }
    }

    private void SetUiScale()
    {
        var scale = gameManager.controlHeaderState.isFullScreen ? Vector3.one : previousUiScale;
        var heightScale = gameManager.controlHeaderState.isFullScreen ? Vector3.one : previousHeaderPanelScale;
        windowEntity.headerEntity.transform.localScale = heightScale;
        foreach (Transform child in windowEntity.headerEntity.transform)
        {
            child.transform.localScale = scale;
        }
    }
}
