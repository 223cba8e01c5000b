using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WindowTests
{
    private readonly GameManager gameManager;

    public WindowTests()
    {
        Scene.Build("http://localhost:1");
        gameManager = Scene.Find("GameManager").GetComponent<GameManager>();
    }

    private static WindowEntity Window(string path)
    {
        return Scene.Find(path).GetComponent<WindowEntity>();
    }

    [Theory]
    [InlineData(InputState.Mouse)]
    [InlineData(InputState.Trackpad)]
    public void NavigationHandsTheWindowToTheCurrentModeAndResetsTheOther(InputState inputState)
    {
        gameManager.cameraController.inputState = inputState;
        gameManager.mouseWindowRules.isDoubleClick = true;
        gameManager.trackpadWindowRules.isDoubleTap = true;

        Commands.Run("click Workspace/Window/ControlBar/Navigation");

        var window = Window("Workspace/Window");
        var mouse = inputState == InputState.Mouse;
        Assert.Equal(mouse ? window : null, gameManager.mouseWindowRules.activeWindow);
        Assert.Equal(mouse, gameManager.mouseWindowRules.isDoubleClick);
        Assert.Equal(mouse ? null : window, gameManager.trackpadWindowRules.activeWindow);
        Assert.Equal(!mouse, gameManager.trackpadWindowRules.isDoubleTap);
    }

    [Fact]
    public void FullScreenEntersAndLeaves()
    {
        var window = Window("Workspace/Window");
        var webView = window.webviewController.webViewPrefab;

        Commands.Run("click Workspace/Window/ControlBar/FullScreen");
        Assert.Equal(-5000, window.transform.position.z);
        Assert.Equal(-5001, gameManager.cameraController.transform.position.z);
        Assert.Equal("1920x1080", webView.WebView.Size.ToString());
        Assert.True(webView.ClickingEnabled);
        Assert.Equal(window, gameManager.mouseWindowRules.activeWindow);
        Assert.Equal("cursor-default", Cursor.current.name);
        Assert.Equal("FullScreen-selected", Scene.Find("Workspace/Window/ControlBar/FullScreen").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.False(Scene.Find("Homebar").activeSelf);
        Commands.Run("wait 0.6");
        Assert.False(gameManager.trackpadUtilities.isTrackpadPluginRunning);

        Commands.Run("click Workspace/Window/ControlBar/FullScreen");
        Assert.Equal(10, window.transform.position.z);
        Assert.Equal(0, gameManager.cameraController.transform.position.z);
        Assert.Equal("1280x720", webView.WebView.Size.ToString());
        Assert.False(webView.ClickingEnabled);
        Assert.Null(gameManager.mouseWindowRules.activeWindow);
        Assert.Equal("icon-default", Scene.Find("Workspace/Window/ControlBar/FullScreen").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(Scene.Find("Homebar").activeSelf);
        Commands.Run("wait 0.6");
        Assert.True(gameManager.trackpadUtilities.isTrackpadPluginRunning);
    }
}
