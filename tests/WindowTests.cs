/*
 * Tests the control bar and header of windows in a freshly built scene whose backend address does
 * not answer. The theories run once with mouse input and once with trackpad input, because full
 * screen and navigation hand the window to the rules of that mode. Several steps wait 0.6 seconds,
 * because the trackpad plugin's running state is only checked after such a wait. Other tests cover
 * closing windows, hover sprites on the control bar, locked windows, header colours and the
 * tutorial window's start-up state.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class WindowTests : SceneTest
{
    private const string Bar = "Workspace/Window/ControlBar";

    [Theory]
    [InlineData(InputState.Mouse)]
    [InlineData(InputState.Trackpad)]
    public void NavigationHandsTheWindowToTheCurrentModeAndResetsTheOther(InputState inputState)
    {
        // Both double flags start true, so the assertions show which one the click resets.
        gameManager.cameraController.inputState = inputState;
        (gameManager.mouseWindowRules.isDoubleClick, gameManager.trackpadWindowRules.isDoubleTap) = (true, true);
        Commands.Run($"click {Bar}/Navigation");
        var window = Get<WindowEntity>("Workspace/Window");
        var mouse = inputState == InputState.Mouse;
        // The mode in use takes the window and keeps its flag, while the other mode gets no window
        // and its flag is cleared.
        Assert.Equal((mouse ? window : null, mouse), (gameManager.mouseWindowRules.activeWindow, gameManager.mouseWindowRules.isDoubleClick));
        Assert.Equal((mouse ? null : window, !mouse), (gameManager.trackpadWindowRules.activeWindow, gameManager.trackpadWindowRules.isDoubleTap));
    }

    [Theory]
    [InlineData(InputState.Mouse)]
    [InlineData(InputState.Trackpad)]
    public void FullScreenEntersAndLeaves(InputState inputState)
    {
        gameManager.cameraController.inputState = inputState;
        var window = Get<WindowEntity>("Workspace/Window");
        var webView = window.webviewController.webViewPrefab;
        Commands.Run($"click {Bar}/FullScreen");
        // Full screen moves the window to z -5000 and the camera one unit in front of it.
        Assert.Equal((-5000f, -5001f), (window.transform.position.z, gameManager.cameraController.transform.position.z));
        // In full screen the webview grows to 1920x1080 and accepts clicks.
        Assert.Equal(("1920x1080", true), (webView.WebView.Size.ToString(), webView.ClickingEnabled));
        var rules = inputState == InputState.Mouse ? gameManager.mouseWindowRules.activeWindow : gameManager.trackpadWindowRules.activeWindow;
        Assert.Equal(window, rules);
        // The cursor is reset, Close shows its selected sprite, and the Homebar is hidden.
        Assert.Equal(("cursor-default", "Close-selected", false), (Cursor.current.name, Sprite($"{Bar}/Close"), Active("Homebar")));
        Commands.Run("wait 0.6");
        // After the wait, the trackpad plugin is no longer running.
        Assert.False(gameManager.trackpadUtilities.isTrackpadPluginRunning);

        Commands.Run($"click {Bar}/FullScreen");
        // Leaving full screen puts the window back at z 10 and the camera back at 0.
        Assert.Equal((10f, 0f), (window.transform.position.z, gameManager.cameraController.transform.position.z));
        Assert.Equal(("1280x720", false), (webView.WebView.Size.ToString(), webView.ClickingEnabled));
        // This is null only if neither rules object still holds a window.
        Assert.Null(gameManager.mouseWindowRules.activeWindow ?? gameManager.trackpadWindowRules.activeWindow);
        Assert.Equal(("icon-default", true), (Sprite($"{Bar}/Close"), Active("Homebar")));
        Commands.Run("wait 0.6");
        Assert.True(gameManager.trackpadUtilities.isTrackpadPluginRunning);
    }

    [Fact]
    public void APortalGoesFullScreenWithoutAWebView()
    {
        Commands.Run("click Workspace/Portal/ControlBar/FullScreen");
        Assert.Equal(-5001, gameManager.cameraController.transform.position.z);
        Commands.Run("click Workspace/Portal/ControlBar/FullScreen");
        // The portal returns to its x position of -4 when it leaves full screen.
        Assert.Equal((-4f, 0f), (Scene.Find("Workspace/Portal").transform.position.x, gameManager.cameraController.transform.position.z));
    }

    [Fact]
    public void CloseTakesAPlainWindowOutOfItsWorkspaceAndTheSceneLeavingFullScreen()
    {
        var window = Get<WindowEntity>("Workspace/Window");
        Commands.Run($"click {Bar}/FullScreen");
        Commands.Run("wait 0.6");
        Commands.Run($"click {Bar}/Close");
        Assert.DoesNotContain(window, gameManager.workspaceController.currentWorkspace.windowEntities);
        // The == operator is used instead of Assert.Null so that a destroyed Unity object counts
        // as null.
        Assert.True(window == null);
        Commands.Run("wait 0.6");
        // Closing from full screen also leaves full screen: the flag is cleared, the camera
        // returns to 0, the Homebar is shown again and the plugin runs again.
        Assert.Equal((false, 0f, true, true), (gameManager.controlHeaderState.isFullScreen, gameManager.cameraController.transform.position.z, Active("Homebar"), gameManager.trackpadUtilities.isTrackpadPluginRunning));
    }

    [Fact]
    public void ControlBarHoverShowsHoverIconsThenDefaultOrSelectedWhileHeld()
    {
        // The pointer at 960,488 hovers the control bar, and 0,0 is away from it.
        Commands.Run("mouse 960 488");
        Assert.Equal("Close-hovered", Sprite($"{Bar}/Close"));
        Commands.Run("mouse 0 0");
        Assert.Equal("icon-default", Sprite($"{Bar}/Close"));
        Commands.Run("mouse 960 488");
        Commands.Run($"click {Bar}/FullScreen");
        // While full screen is held, Close shows its selected sprite even under the pointer.
        Assert.Equal("Close-selected", Sprite($"{Bar}/Close"));
    }

    [Fact]
    public void AControlWindowLayerColliderWithoutAControlWindowIsPassedOver()
    {
        // The header has no control window, yet it is now on that layer; the hover pass over it
        // must not throw.
        Scene.Find("Workspace/Window/Header").layer = LayerMask.NameToLayer("ControlWindow");
        Assert.DoesNotContain("NullReferenceException", Output(() => Commands.Run("mouse 960 591")));
    }

    [Fact]
    public void HeaderColourAndNoTitleSaveBeforeTheWorkspacesAreLoaded()
    {
        Commands.Run("send Workspace/Window/Header SetHeaderColor false");
        // With false the header turns #F7F7F7, and with true it turns #EBEBEB.
        Assert.Equal("#F7F7F7FF", Get<UnityEngine.UI.Image>("Workspace/Window/Header").color.ToString());
        Commands.Run("send Workspace/Window/Header SetHeaderColor true");
        Assert.Equal("#EBEBEBFF", Get<UnityEngine.UI.Image>("Workspace/Window/Header").color.ToString());
        Commands.Run("type Workspace/Window/Header/Title Early");
        // Workspaces are never loaded from this backend address, so the typed title is not taken
        // and Notes remains.
        Assert.Equal("Notes", Get<WindowEntity>("Workspace/Window").windowSettings.title);
    }

    [Theory]
    [InlineData("Window", true, true)]
    [InlineData("Action", false, false)]
    [InlineData("Portal", true, false)]
    public void LockedWindowsLoseCloseMinimizeAndTitleEditing(string name, bool keepsClose, bool editable)
    {
        // The window's own path is passed as the argument.
        Commands.Run($"send Workspace/{name}/Header DisableControlWindowEvents Workspace/{name}");
        // Minimize stays only where the title stays editable: Window keeps both, Action loses
        // Close too, and Portal keeps only Close.
        Assert.Equal((keepsClose, editable), (Active($"Workspace/{name}/ControlBar/Close"), Active($"Workspace/{name}/ControlBar/Minimize")));
        Assert.Equal(editable, Get<TMP_InputField>($"Workspace/{name}/Header/Title").interactable);
    }

    [Fact]
    public void TutorialWindowHidesItsBordersLocksItsHeaderAndSwitchesItsWebViewOff()
    {
        Assert.False(Active("Workspace/Tutorial Window/Borders") || Active("Workspace/Tutorial Window/ControlBar/Close"));
        Assert.False(Get<TMP_InputField>("Workspace/Tutorial Window/Header/Title").interactable);
        Assert.True(Active("Workspace/Tutorial Window/WebView"));
        Commands.Run("wait 1.1");
        // After about a second, the tutorial's webview object is switched off.
        Assert.False(Active("Workspace/Tutorial Window/WebView"));
    }
}
