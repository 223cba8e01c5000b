using UnityEngine;

public class WindowResizing : MonoBehaviour
{
    /// <summary>
    /// Gives the window's webview its content resolution back; portals have no webview.
    /// </summary>
    public void ResizeContentResolution(WindowEntity windowEntity)
    {
        if (windowEntity.windowType == WindowType.Portal)
        {
            return;
        }

        var resolution = windowEntity.windowSettings.contentResolution;
        windowEntity.webviewController.webViewPrefab.WebView.Resize(resolution[0], resolution[1]);
    }
}
