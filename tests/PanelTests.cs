/*
 * Tests the tutorial panel's pages and videos, the theme swatches and pickers, the sensitivity
 * controls, webview rendering by visibility, and several helpers. Each test runs against a freshly
 * built scene whose backend address does not answer. Tests drive the scene with text commands and
 * read components back through the base class's path helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class PanelTests : SceneTest
{
    /// <summary>
    /// The path contains a space, so commands that use it wrap it in quotes.
    /// </summary>
    private const string Panel = "Workspace/Tutorial Window/Panel";

    [Fact]
    public void PageAndCategoryButtonsShowTheirPage()
    {
        var windowVideo = Get<VideoPlayer>($"{Panel}/WindowVideo");
        var trackpadVideo = Get<VideoPlayer>($"{Panel}/TrackpadVideo");
        Commands.Run($"click \"{Panel}/Pages0/Rotate\"");
        // The clicked page button is selected and its sibling reset, and the shared image shows
        // the page's gif.
        Assert.Equal(("button-selected", "button-default", "Rotate.gif"), (Sprite($"{Panel}/Pages0/Rotate"), Sprite($"{Panel}/Pages0/PanZoom"), Sprite($"{Panel}/Gif")));
        // The window video comes from the streaming assets folder, while the trackpad video uses
        // the same page name with a -T suffix.
        Assert.Equal(Path.Combine(Application.streamingAssetsPath, "Rotate.mp4"), windowVideo.url);
        Assert.EndsWith("Rotate-T.mp4", trackpadVideo.url);
        // Both players run, and the raw image that shows the trackpad video is active.
        Assert.True(windowVideo.isPlaying && trackpadVideo.isPlaying && Active($"{Panel}/TrackpadRawImage"));

        Commands.Run($"click \"{Panel}/Pages1/Resize\"");
        // The Resize page stops the trackpad player and shows the static image in place of the raw
        // image.
        Assert.Equal((false, true, false), (trackpadVideo.isPlaying, Active($"{Panel}/TrackpadImage"), Active($"{Panel}/TrackpadRawImage")));

        Commands.Run($"click \"{Panel}/Categories/Category0\"");
        // Right after the category click, the Resize video is still loaded.
        Assert.EndsWith("Resize.mp4", windowVideo.url);
        Commands.Run("wait 0.5");
        Assert.Equal("button-selected", Sprite($"{Panel}/Categories/Category0"));
        // Half a second later the category is selected and the Rotate video has replaced Resize.
        Assert.EndsWith("Rotate.mp4", windowVideo.url);
        // The raw image draws directly from the trackpad player's target texture.
        Assert.Same(Get<UnityEngine.UI.RawImage>($"{Panel}/TrackpadRawImage").texture, trackpadVideo.targetTexture);
    }

    [Fact]
    public void ThemeSwatchesColourTheSkyboxAndAClickOutsideClosesThePickers()
    {
        // Hovering over a swatch shows its outline, and leaving hides it.
        Commands.Run("enter Homebar/Themes/Top");
        Assert.True(Active("Homebar/Themes/Top/Color/Outline"));
        Commands.Run("exit Homebar/Themes/Top");
        Assert.False(Active("Homebar/Themes/Top/Color/Outline"));
        // Pressing a swatch shows its pressed state, and releasing hides it.
        Commands.Run("down Homebar/Themes/Bottom");
        Assert.True(Active("Homebar/Themes/Bottom/Color/Pressed"));
        Commands.Run("up Homebar/Themes/Bottom");
        Assert.False(Active("Homebar/Themes/Bottom/Color/Pressed"));

        Commands.Run("send Homebar/Themes/Bottom SetThemeColor #FF8800");
        // A six-digit colour is stored with an opaque alpha, both on the skybox's _BottomColor and
        // on the swatch image.
        Assert.Equal("#FF8800FF", RenderSettings.skybox.GetColor("_BottomColor").ToString());
        Assert.Equal("#FF8800FF", Get<UnityEngine.UI.Image>("Homebar/Themes/Bottom/Color").color.ToString());

        Commands.Run("click Homebar/Themes/Top");
        Assert.True(Active("Homebar/Themes/TopPicker"));
        // A click with no target lands outside the pickers and must close both.
        Commands.Run("click");
        Assert.False(Active("Homebar/Themes/TopPicker") || Active("Homebar/Themes/BottomPicker"));
    }

    [Fact]
    public void SensitivityTogglesSlidersAndLoadedValues()
    {
        var sensitivity = Get<SensitivityController>("Homebar/Sensitivity");
        Commands.Run("click Homebar/Sensitivity/InvertY");
        // InvertY changes only the second element of the tuple.
        Assert.Equal(Tuple.Create(false, true, false), sensitivity.invertXYZ);
        // When a toggle is on, its graphic is shown and the Off image is hidden.
        Assert.Equal((true, false), (sensitivity.toggles[1].graphic.enabled, Get<UnityEngine.UI.Image>("Homebar/Sensitivity/InvertY/Off").enabled));
        Commands.Run("slide Homebar/Sensitivity/SensitivityZ 80");
        // Only the Z value changes; the other axes stay at 50.
        Assert.Equal(Tuple.Create(50f, 50f, 80f), sensitivity.sensitivity);
        Assert.Equal("80", Get<TextMeshProUGUI>("Homebar/Sensitivity/LabelZ").text);

        (sensitivity.invertXYZ, sensitivity.sensitivity) = (Tuple.Create(true, false, false), Tuple.Create(10f, 20f, 30f));
        // The fields are set directly, and this call copies them into the toggles, sliders and
        // labels.
        sensitivity.SetUiLoadedValues();
        // Toggle 1 is off, so its graphic is hidden too.
        Assert.Equal((true, false, false), (sensitivity.toggles[0].isOn, sensitivity.toggles[1].isOn, sensitivity.toggles[1].graphic.enabled));
        // The Y label shows the value 20 as a whole number.
        Assert.Equal((30f, "20"), (sensitivity.sensitivitySlider[2].value, Get<TextMeshProUGUI>("Homebar/Sensitivity/LabelY").text));
    }

    [Fact]
    public void WebviewsRenderNearInViewStopFarAndFreezeOutOfView()
    {
        var outOfView = Get<WindowEntity>("Workspace/Action");
        var portfolio = Get<WindowEntity>("Workspace/Portfolio");
        // A short wait lets the visibility checks run before the states are read.
        Commands.Run("wait 0.1");
        // The Action window is out of view: it does not render, it has no blur overlay, and it
        // keeps the 1280x720 size.
        Assert.Equal((false, false, "1280x720"), State(outOfView));
        Assert.True(portfolio.isWebviewRendering);
        Commands.Run("click Workspace/Window/ControlBar/FullScreen");
        Commands.Run("wait 0.1");
        // While another window fills the screen, the portfolio stops rendering and shows its blur
        // overlay.
        Assert.Equal((false, true, "1280x720"), State(portfolio));
        Commands.Run("click Workspace/Window/ControlBar/FullScreen");
        Commands.Run("wait 0.1");
        // After leaving full screen, the portfolio renders again at the smaller size of 640x360.
        Assert.Equal((true, false, "640x360"), State(portfolio));
    }

    private static (bool, bool, string) State(WindowEntity window)
    {
        // The tuple holds, in order: whether the webview renders, whether the blur overlay is
        // active, and the webview's size.
        return (window.isWebviewRendering, window.webviewController.blurOverlay.activeSelf, window.webviewController.webViewPrefab.WebView.Size.ToString());
    }

    [Fact]
    public void Helpers()
    {
        var workspaces = new List<Workspace> { new() { Id = "a" }, new() { Id = "b" } };
        // The workspace is found by Id and returned as the same instance; an unknown Id gives
        // null.
        Assert.Same(workspaces[1], GetWorkspaceEntity.GetWorkspace("b", workspaces));
        Assert.Null(GetWorkspaceEntity.GetWorkspace("c", workspaces));
        var main = gameManager.instantiateWindowController.mainWorkspace;
        // A workspace id that matches a portal gives that portal's entry; any other id falls back
        // to the workspace passed in.
        Assert.Equal("inner-workspace", GetWorkspaceEntity.GetPrevCurWorkspace("inner-workspace", main.portalEntities, main).workspaceId);
        Assert.Same(main, GetWorkspaceEntity.GetPrevCurWorkspace("none", main.portalEntities, main));

        var camera = gameManager.cameraController.mainCamera;
        Assert.True(UIVisibilityUtility.IsVisibleToCamera(Get<RectTransform>("Workspace/Window/Canvas"), camera));
        Assert.False(UIVisibilityUtility.IsVisibleToCamera(Get<RectTransform>("Workspace/Action/Canvas"), camera));

        // An empty string stays empty.
        Assert.Equal(("Abc", ""), ("abc".UppercaseFirst(), "".UppercaseFirst()));
        // The whole name is lowercased, with no separators added.
        Assert.Equal("portalworkspaceid", new LowercaseNamingPolicy().ConvertName("portalWorkspaceId"));
        var response = JsonSerializer.Deserialize<JsonRpcWebsocketResponse>("{\"method\":\"update\",\"params\":{\"subscription\":7,\"result\":{}}}");
        // The subscription number is read as a long.
        Assert.Equal(("update", 7L), (response.Method, response.Params.Subscription));
        Assert.NotNull(response.Params.Result);
    }
}
