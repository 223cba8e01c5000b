/*
 * Lowers the webview cost of windows in the current workspace that are far away or off screen.
 * Update starts the walk coroutine whenever none is running, so a new pass begins right after the
 * last one ends. Off-screen windows drop to 1280x720 without the blur overlay. On-screen windows
 * beyond maxDistance get the same low size with the blur, and near ones return to their configured
 * resolution.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class FrustumResolutionScaling : MonoBehaviour
{
    /// <summary>
    /// A single low resolution, shared by all instances, used for both frozen and distant windows.
    /// </summary>
    private static Vector2Int resolution = new(1280, 720);
    public float maxDistance = 60f; // Max allowed distance
    private GameManager gameManager;
    private bool isScaling;


    void Awake()
    {
        gameManager = GetComponent<GameManager>();
    }
    
    void Update()
    {
        // isScaling is set at the start of the coroutine, which runs up to its first yield right
        // away, so no second pass starts.
        if (!isScaling)
        {
            StartCoroutine(ResolutionScaling());
        }
    }
    
    /// <summary>
    /// Yields once per active, initialised, non-tutorial window, so the walk is spread over frames. A
    /// window out of the camera's view is frozen; one in view stops rendering beyond maxDistance and
    /// renders again within it.
    /// </summary>
    public IEnumerator ResolutionScaling()
    {
        isScaling = true;
        var mainCamera = gameManager.cameraController.mainCamera;
        for (var i = 0; i < gameManager.workspaceController.currentWorkspace.windowEntities.Count; i++)
        {
            var window = gameManager.workspaceController.currentWorkspace.windowEntities[i];
            // Skips null, inactive, tutorial and uninitialised windows; these skips don't yield,
            // so a pass made only of skipped windows ends within one frame.
            if (window != null && window.gameObject.activeInHierarchy && window.windowSettings.guid != "tutorialguid" && window.isWebviewInitialized)
            {
                var isNear = Vector3.Distance(mainCamera.transform.position, window.transform.position) <= maxDistance;
                // Visibility is tested on the canvas rect, where any corner inside the viewport
                // counts.
                if (!UIVisibilityUtility.IsVisibleToCamera(window.canvas.GetComponent<RectTransform>(), mainCamera))
                {
                    if (window.isWebviewRendering)
                    {
                        FreezeWindow(window);
                    }
                }
                else if (window.isWebviewRendering != isNear)
                {
                    SetWebviewRendering(window, isNear);
                }
                // A zero-second wait still resumes on a later frame, which spreads the work.
                yield return new WaitForSeconds(0);
            }
        }
        isScaling = false;
    }

    public void SetWebviewRendering(WindowEntity instantiatedWindow, bool isEnabled = true)
    {
        if (!isEnabled)
        {
            instantiatedWindow.webviewController.webViewPrefab.WebView.Resize(resolution.x, resolution.y);
        }
        else
        {
            // Portfolio windows divide scale by 3; with float values, contentResolution 1920 and
            // scale 1.5 give 2880 normally and 960 for a portfolio.
            var adjustment = instantiatedWindow.isPortfolio ? 3 : 1;
            var width = (int)(instantiatedWindow.windowSettings.contentResolution[0] *
                               (instantiatedWindow.windowSettings.scale[0] / adjustment));
            var height = (int)(instantiatedWindow.windowSettings.contentResolution[1] *
                                (instantiatedWindow.windowSettings.scale[1] / adjustment));
            instantiatedWindow.webviewController.webViewPrefab.WebView.Resize(width, height);
        }
        
        instantiatedWindow.isWebviewRendering = isEnabled;
        // The blur overlay is shown exactly when rendering is turned off here.
        instantiatedWindow.webviewController.blurOverlay.SetActive(!isEnabled);
    }

    private void FreezeWindow(WindowEntity instantiatedWindow)
    {
        // Unlike SetWebviewRendering, freezing leaves the blur overlay as it is.
        instantiatedWindow.isWebviewRendering = false;
        instantiatedWindow.webviewController.webViewPrefab.WebView.Resize(resolution.x, resolution.y);
    }

    
}
