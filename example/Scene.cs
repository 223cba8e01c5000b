// The example's scene: what Unity's scene file and prefabs would hold, built in code: objects, components,
// inspector fields, tags, layers, blank placeholder sprites and the button listeners the inspector wires.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuplex.WebView;

/// <summary>
/// Builds every object and its references in code, then activates the roots together at the end of
/// Build. Find resolves the slash paths that the command lines use.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Windows in creation order. Window uses this list's count to number them from 1, and Build
    /// clears it so numbering restarts on a rebuild.
    /// </summary>
    private static readonly List<WindowEntity> windows = new();

    /// <summary>
    /// Builds the scene inactive, sets its fields, then activates it; backendAddress overrides InitHttp's.
    /// </summary>
    public static void Build(string backendAddress = null)
    {
        // The engine is reset first, so a second Build starts from no roots rather than adding a
        // second copy of the scene.
        Engine.Reset();
        windows.Clear();
        RenderSettings.skybox = new Material { name = "Skybox" };

        // Make leaves each parentless object inactive, so the components added here wait until
        // everything is wired and the roots are switched on near the end of Build.
        var player = Make("Player", null, Vector3.zero, typeof(Camera), typeof(Rigidbody), typeof(CameraController));
        player.tag = "Player";
        var cameraController = player.GetComponent<CameraController>();
        cameraController.mainCamera = player.GetComponent<Camera>();

        var manager = Make("GameManager", null, Vector3.zero, typeof(GameManager), typeof(ControlHeaderState), typeof(WebviewUtility),
            typeof(FrustumResolutionScaling), typeof(MouseWindowRules), typeof(TrackpadWindowRules), typeof(TrackpadUtilities),
            typeof(CursorController), typeof(WindowResizing), typeof(WorkspaceController), typeof(InstantiateWindowController),
            typeof(PersistencyManager), typeof(QueueHttpController), typeof(InitHttp));
        manager.tag = "GameManager";
        var gameManager = manager.GetComponent<GameManager>();
        // Each GameManager field of a Component type gets the first matching component on the
        // manager object. Fields whose type lives elsewhere stay null there, such as
        // cameraController on Player and homebarController on Homebar, and are set by hand below.
        foreach (var field in typeof(GameManager).GetFields().Where(field => typeof(Component).IsAssignableFrom(field.FieldType)))
        {
            field.SetValue(gameManager, manager.GetComponents<Component>().FirstOrDefault(field.FieldType.IsInstanceOfType));
        }
        gameManager.cameraController = cameraController;
        gameManager.persistencyManager.queueHttpController = manager.GetComponent<QueueHttpController>();
        // Index 0 is the default cursor and index 1 the grab cursor, as
        // CursorController.SetCursorImage reads them.
        gameManager.cursorController.cursorTextures = new[] { new Texture2D { name = "cursor-default" }, new Texture2D { name = "cursor-grab" } };
        // A null backendAddress keeps the address that InitHttp's field already holds.
        gameManager.initHttp.address = backendAddress ?? gameManager.initHttp.address;

        var homebar = Make("Homebar", null, Vector3.zero, typeof(HomebarController));
        gameManager.homebarController = homebar.GetComponent<HomebarController>();
        gameManager.homebarController.gameManager = gameManager;
        // Children such as this one are created active but stay hidden under their inactive root
        // until the root is switched on.
        var sensitivity = Make<SensitivityController>("Sensitivity", homebar);
        sensitivity.homebarController = gameManager.homebarController;
        gameManager.initHttp.sensitivityController = sensitivity;
        gameManager.persistencyManager.queueHttpController.sensitivityController = sensitivity;
        var axes = new[] { "X", "Y", "Z" };
        // The three toggles come in the order X, Y, Z. Each has an Off image and an On image, and
        // the On image is its graphic.
        sensitivity.toggles = axes.Select(axis =>
        {
            var toggle = Make<Toggle>("Invert" + axis, sensitivity.gameObject);
            Make<Image>("Off", toggle.gameObject);
            toggle.graphic = Make<Image>("On", toggle.gameObject);
            return toggle;
        }).ToArray();
        sensitivity.sensitivitySlider = axes.Select(axis => Make<Slider>("Sensitivity" + axis, sensitivity.gameObject)).ToArray();
        // All three sensitivity sliders start at 50.
        Array.ForEach(sensitivity.sensitivitySlider, slider => slider.value = 50);
        sensitivity.sensitivitySliderText = axes.Select(axis => Make<TextMeshProUGUI>("Label" + axis, sensitivity.gameObject)).ToArray();

        var themes = Make<ThemesController>("Themes", homebar);
        // There is one swatch per picker, Top first. Its Outline and Pressed children are created
        // hidden.
        themes.buttons = new[] { CategoryPicker.Top, CategoryPicker.Bottom }.Select(picker =>
        {
            var swatch = Make(picker.ToString(), themes.gameObject, Vector3.zero, typeof(Image), typeof(Button), typeof(CategoryThemeController));
            var theme = swatch.GetComponent<CategoryThemeController>();
            theme.categoryPicker = picker;
            theme.colorContainer = Make<Image>("Color", swatch);
            Make("Outline", theme.colorContainer.gameObject, Vector3.zero).SetActive(false);
            Make("Pressed", theme.colorContainer.gameObject, Vector3.zero).SetActive(false);
            return swatch;
        }).ToArray();
        themes.colorPicker = new[] { Make("TopPicker", themes.gameObject, Vector3.zero), Make("BottomPicker", themes.gameObject, Vector3.zero) };

        // This root workspace has the id "main". It is both the current workspace and the main
        // workspace that lists every portal.
        var main = Make<WorkspaceEntity>("Workspace", null);
        main.workspaceId = "main";
        gameManager.workspaceController.currentWorkspace = main;
        gameManager.instantiateWindowController.mainWorkspace = main;
        Window("Window", main, new Vector3(0, 0, 10), "Notes");
        // The inner portal sits in the outer portal's nested workspace, so Portal adds it to that
        // workspace's list and to main's list as well.
        var portal = Portal("Portal", main, new Vector3(-4, 0, 10), "portal-workspace", main);
        Portal("Inner Portal", portal.portalEntity.workspaceEntity, new Vector3(4, 0, 10), "inner-workspace", main);
        var portfolio = Window("Portfolio", main, new Vector3(4, 0, 10), "Portfolio");
        portfolio.isPortfolio = true;
        // The action window is linked to the portfolio in both directions: it names the portfolio
        // as its parent, and the portfolio lists it.
        var action = Window("Action", main, new Vector3(40, 0, 10), "Buy Now");
        action.isActionWindow = true;
        action.parentPortfolio = portfolio;
        portfolio.actionWindows.Add(action);
        TutorialPanel(Window("Tutorial Window", main, new Vector3(0, -4, 10), "Tutorial").gameObject);

        // The roots are activated only after every field is set, so the components' start-up code
        // sees a fully wired scene.
        foreach (var root in new[] { player, manager, homebar, main.gameObject })
        {
            root.SetActive(true);
        }
        // Ids follow creation order: Window 1, Portal 2, Inner Portal 3, Portfolio 4, Action 5,
        // Tutorial Window 6. So only Window gets the 1280×720 resolution, and Portfolio, for
        // example, gets the guid "window-4". Portals pass their nested workspace id; other windows
        // pass "".
        foreach (var window in windows)
        {
            var guid = window.name == "Tutorial Window" ? "tutorialguid" : $"window-{window.id}";
            // A window's workspace is its parent object, so Inner Portal reports
            // "portal-workspace" here rather than "main".
            var workspaceId = window.transform.parent.GetComponent<WorkspaceEntity>().workspaceId;
            var resolution = window.id == 1 ? new[] { 1280, 720 } : null;
            window.SetWindowSettings(window, window.portalEntity?.workspaceEntity.workspaceId ?? "", workspaceId, "", guid, window.name == "Action" ? "property-7" : "", resolution);
        }
        Engine.Frame();
    }

    /// <summary>
    /// Each slash-separated name is looked up one level deeper, first among the roots and then
    /// among the previous match's children, and the first match by name wins.
    /// "Workspace/Portal/Workspace" therefore reaches the portal's nested workspace. A missing name
    /// throws with the whole path.
    /// </summary>
    public static GameObject Find(string path)
    {
        GameObject found = null;
        foreach (var name in path.Split('/'))
        {
            var candidates = found == null ? Engine.Roots : found.transform.Cast<Transform>().Select(child => child.gameObject);
            found = candidates.FirstOrDefault(candidate => candidate.name == name) ?? throw new ArgumentException($"no object {path}");
        }
        return found;
    }

    private static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] types)
    {
        // RectTransform is passed to the constructor so that the object has it in place of a plain
        // Transform. Every other type is added afterwards.
        var gameObject = new GameObject(name, types.Where(type => type == typeof(RectTransform)).ToArray());
        if (parent == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // The position is set after parenting, so it is relative to the parent.
            gameObject.transform.parent = parent.transform;
        }
        gameObject.transform.localPosition = position;
        foreach (var type in types.Where(type => type != typeof(RectTransform)))
        {
            gameObject.AddComponent(type);
        }
        return gameObject;
    }

    private static T Make<T>(string name, GameObject parent) where T : Component
    {
        return Make(name, parent, Vector3.zero, typeof(T)).GetComponent<T>();
    }

    private static Sprite Icon(string name)
    {
        // A blank sprite that carries only a name.
        return new Sprite { name = name };
    }

    private static Button Button(string name, GameObject parent, Action onClick)
    {
        var button = Make(name, parent, Vector3.zero, typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    private static WindowEntity Window(string name, WorkspaceEntity workspace, Vector3 position, string title, WindowType type = WindowType.App)
    {
        // Each window gets a rigidbody, a box collider, the "Window" tag and the "Window" layer.
        var gameObject = Make(name, workspace.gameObject, position, typeof(Rigidbody), typeof(BoxCollider), typeof(WindowEntity));
        gameObject.tag = "Window";
        gameObject.layer = LayerMask.NameToLayer("Window");
        var window = gameObject.GetComponent<WindowEntity>();
        window.windowType = type;
        // The id is read before the window is added to the list, which makes ids 1-based.
        window.id = windows.Count + 1;
        windows.Add(window);
        workspace.windowEntities.Add(window);
        window.canvas = Make("Canvas", gameObject, Vector3.zero, typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
        // The canvas is scaled 1.6 by 0.9, a 16:9 shape.
        window.canvas.transform.localScale = new Vector3(1.6f, 0.9f, 1);

        // The header sits 0.55 above the window's centre, and the control bar 0.55 below it.
        var header = Make("Header", gameObject, new Vector3(0, 0.55f, 0), typeof(Image), typeof(BoxCollider), typeof(HeaderEntity), typeof(HeaderUi));
        window.headerEntity = header.GetComponent<HeaderEntity>();
        window.headerEntity.headerImage = header.GetComponent<Image>();
        window.headerEntity.title = Make<TMP_InputField>("Title", header);
        window.headerEntity.title.text = title;
        window.headerCollider = header.GetComponent<BoxCollider>();
        header.GetComponent<HeaderUi>().headerEntity = window.headerEntity;

        var bar = Make("ControlBar", gameObject, new Vector3(0, -0.55f, 0), typeof(BoxCollider), typeof(ControlWindowUi), typeof(ControlWindow));
        bar.layer = LayerMask.NameToLayer("ControlWindow");
        bar.transform.localScale = new Vector3(0.8f, 0.1f, 0.1f);
        var controlWindowUi = bar.GetComponent<ControlWindowUi>();
        // One child button is made per ActionButton name in enum order. The hovered and selected
        // icon lists follow the same order, so index i belongs to ActionButton i.
        var buttonNames = Enum.GetNames<ActionButton>();
        controlWindowUi.defaultIcon = Icon("icon-default");
        controlWindowUi.hoveredIcons = buttonNames.Select(buttonName => Icon(buttonName + "-hovered")).ToList();
        controlWindowUi.selectedIcons = buttonNames.Select(buttonName => Icon(buttonName + "-selected")).ToList();
        foreach (var buttonName in buttonNames)
        {
            Make(buttonName, bar, Vector3.zero, typeof(Image), typeof(Button)).GetComponent<Image>().sprite = controlWindowUi.defaultIcon;
        }
        window.controlWindow = bar.GetComponent<ControlWindow>();
        window.controlWindow.windowEntity = window;
        window.headerEntity.controlWindow = window.controlWindow;

        var borders = Make("Borders", gameObject, Vector3.zero);
        // The four borders are stored in the order Top, Bottom, Left, Right.
        window.borders = new[] { "Top", "Bottom", "Left", "Right" }.Select(border => Make(border, borders, Vector3.zero)).ToArray();
        window.bodyPanel = Make("Body", gameObject, Vector3.zero);
        // Only App windows get a web view; portal windows have none.
        if (type == WindowType.App)
        {
            window.webviewController = Make("WebView", gameObject, Vector3.zero, typeof(WebViewPrefab), typeof(WebviewController)).GetComponent<WebviewController>();
            window.webviewController.webViewPrefab = window.webviewController.GetComponent<WebViewPrefab>();
            window.webviewController.blurOverlay = Make("Blur", window.webviewController.gameObject, Vector3.zero);
            window.webviewController.blurOverlay.SetActive(false);
        }
        return window;
    }

    /// <summary>
    /// A portal window holding a nested workspace; the main workspace lists every portal.
    /// </summary>
    private static WindowEntity Portal(string name, WorkspaceEntity workspace, Vector3 position, string nestedWorkspaceId, WorkspaceEntity main)
    {
        // A portal window uses its object name as its title. Its nested workspace sits at local x
        // 100.
        var window = Window(name, workspace, position, name, WindowType.Portal);
        window.portalEntity = window.gameObject.AddComponent<PortalEntity>();
        window.portalEntity.windowEntity = window;
        window.portalEntity.workspaceEntity = Make("Workspace", window.gameObject, new Vector3(100, 0, 0), typeof(WorkspaceEntity)).GetComponent<WorkspaceEntity>();
        window.portalEntity.workspaceEntity.workspaceId = nestedWorkspaceId;
        workspace.portalEntities.Add(window.portalEntity);
        // A portal placed directly in main is already in main's list from the line above, so it is
        // not added twice.
        if (workspace != main)
        {
            main.portalEntities.Add(window.portalEntity);
        }
        return window;
    }

    private static void TutorialPanel(GameObject window)
    {
        var panel = Make<TutorialPanelController>("Panel", window);
        // Index 0 is the default icon and index 1 the selected icon. The category panel and both
        // page panels share the same array.
        var status = new[] { Icon("button-default"), Icon("button-selected") };
        var categories = Make<CategoryPanelController>("Categories", panel.gameObject);
        categories.buttonStatus = status;
        panel.categoryPanelController = categories;
        var pages = new[] { new[] { "PanZoom", "Rotate", "Select" }, new[] { "Move", "Resize" } };
        // One category button is made per page group. Each click handler captures its own i, so
        // Category1 calls SetButtonStatus(1).
        categories.categoryButtons = pages.Select((_, i) => Button($"Category{i}", categories.gameObject, () => categories.SetButtonStatus(i))).ToArray();
        var gif = Make<Image>("Gif", panel.gameObject);
        var trackpadImage = Make<Image>("TrackpadImage", panel.gameObject);
        var trackpadRawImage = Make<RawImage>("TrackpadRawImage", panel.gameObject);
        var windowVideo = Make<VideoPlayer>("WindowVideo", panel.gameObject);
        var trackpadVideo = Make<VideoPlayer>("TrackpadVideo", panel.gameObject);
        trackpadVideo.targetTexture = new RenderTexture { name = "TrackpadTexture" };
        trackpadRawImage.texture = trackpadVideo.targetTexture;
        // Both page panels point to the same gif, trackpad image and video players made above.
        // Only their button lists, gifs and video entries differ.
        panel.pagePanelController = pages.Select((names, i) =>
        {
            var pagePanel = Make<PagePanelController>($"Pages{i}", panel.gameObject);
            pagePanel.buttonStatus = status;
            // Button j of a page panel calls SetButtonStatus(j), for example Resize calls
            // SetButtonStatus(1).
            pagePanel.xyzButtons = names.Select((page, j) => Button(page, pagePanel.gameObject, () => pagePanel.SetButtonStatus(j))).ToArray();
            pagePanel.gifs = names.Select(page => Icon(page + ".gif")).ToArray();
            // The Resize page has no trackpad video, so it shows the static image.
            pagePanel.videos = names.Select(page => new PagePanelController.VideoEntry { windowVideoFile = page + ".mp4", trackpadVideoFile = page == "Resize" ? "" : page + "-T.mp4" }).ToArray();
            (pagePanel.gif, pagePanel.trackpadImage, pagePanel.trackpadRawImage) = (gif, trackpadImage, trackpadRawImage);
            (pagePanel.windowVideoPlayer, pagePanel.trackpadVideoPlayer) = (windowVideo, trackpadVideo);
            return pagePanel;
        }).ToArray();
    }
}
