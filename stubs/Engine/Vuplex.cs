// Stand-in for the Vuplex web view (Vuplex.WebView): a web view that loads no page; it keeps its size and
// whether it takes clicks and scrolling. Only what the scripts call.
using System.Threading.Tasks;
using UnityEngine;

namespace Vuplex.WebView;

public class StandInWebView
{
    public Vector2Int Size = new(1024, 768);

    public void Resize(int width, int height)
    {
        Size = new Vector2Int(width, height);
    }

    public override string ToString()
    {
        return Size.ToString();
    }
}

public class WebViewPrefab : MonoBehaviour
{
    private readonly TaskCompletionSource initialized = new();
    public bool ClickingEnabled = true;
    public bool ScrollingEnabled = true;

    public StandInWebView WebView;

    void Start()
    {
        WebView = new StandInWebView();
        initialized.TrySetResult();
    }

    public Task WaitUntilInitialized()
    {
        return initialized.Task;
    }
}
