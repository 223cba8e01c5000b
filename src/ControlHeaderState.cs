/*
 * Each frame this casts a ray from the mouse through the player camera to find the control window
 * under it, and switches header buttons between default, hover and selected; WindowEntity reads
 * the current window and full-screen flag.
 */
using UnityEngine;

public class ControlHeaderState : MonoBehaviour
{
    private CameraController cameraController;
    private GameManager gameManager;
    private Ray ray;
    private int controlBorderMask;
    public WindowEntity currentWindowEntity;
    public bool isFullScreen = false;

    void Awake()
    {
        gameManager = GetComponent<GameManager>();
        cameraController = GameObject.FindWithTag("Player").GetComponent<CameraController>();
        controlBorderMask = LayerMask.GetMask("ControlWindow");
    }

    void Update()
    {
        ray = cameraController.mainCamera.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out RaycastHit hitInfo, Mathf.Infinity, controlBorderMask))
        {
            var hitObject = hitInfo.collider.GetComponent<ControlWindow>();
            // The previous window is reset only when the window under the pointer changes, so
            // moving from one window to another returns the old one to its default look.
            if (hitObject != null && currentWindowEntity != hitObject.windowEntity)
            {
                if (currentWindowEntity != null)
                {
                    currentWindowEntity.controlWindow.controlWindowUi.SetDefaultButtons();
                }
                currentWindowEntity = hitObject.windowEntity;
            }

            // The state check keeps hover buttons from being reapplied every frame while the
            // pointer rests on the same window.
            if (hitObject != null && hitObject.controlWindowUi.controlWindowState != ControlWindowState.Hovered)
            {
                hitObject.controlWindowUi.SetHoverButtons();
            }
        }
        else if (currentWindowEntity != null)
        {
            if (gameManager.activeWindow != null)
            {
                // Once the pointer leaves, the window stays selected and current while the game
                // manager has an active window held by the trackpad or mouse rules. Otherwise it
                // reverts to default and is cleared.
                if (gameManager.trackpadWindowRules.activeWindow != null || gameManager.mouseWindowRules.activeWindow != null)
                {
                    currentWindowEntity.controlWindow.controlWindowUi.SetSelectedButtons();
                    return;
                }
            }

            currentWindowEntity.controlWindow.controlWindowUi.SetDefaultButtons();
            currentWindowEntity = null;
        }
    }
}
