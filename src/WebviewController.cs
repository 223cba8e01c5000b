/*
 * Ties a webview prefab to the WindowEntity on its parent, found in Awake. Start marks that
 * window's webview initialized once the prefab finishes, and SetWebviewActive switches clicking
 * and scrolling together.
 */
using UnityEngine;
using Vuplex.WebView;

public class WebviewController : MonoBehaviour
{
    public WebViewPrefab webViewPrefab;
    public GameObject blurOverlay;
    private WindowEntity windowEntity;

    void Awake()
    {
        windowEntity = transform.parent.GetComponent<WindowEntity>();
    }

    async void Start()
    {
        await webViewPrefab.WaitUntilInitialized();
        windowEntity.isWebviewInitialized = true;
    }

    /// <summary>
    /// The page takes clicks and scrolling only while active.
    /// </summary>
    public void SetWebviewActive(bool isActive)
    {
        webViewPrefab.ClickingEnabled = isActive;
        webViewPrefab.ScrollingEnabled = isActive;
    }
}
