/*
 * Holds a window's scene references and saved WindowSettings. Awake links it to the tagged
 * GameManager, its rigidbody and collider, and the player camera. Start finds its workspace in the
 * parent and, for tutorial objects, hides the border container and later the webview.
 * SetWindowSettings rebuilds a given window's settings from its transform, header title and
 * arguments.
 */
using UnityEngine.Experimental.Rendering;
using UnityEngine.XR;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using WindowManager;
using Vuplex.WebView;
using System;

using System.Threading.Tasks;

public class WindowEntity : MonoBehaviour
{
    public GameManager gameManager;

    public WindowType windowType = WindowType.App;
    public WebviewController webviewController;
    public HeaderEntity headerEntity;
    public GameObject bodyPanel;
    public BoxCollider headerCollider;
    public GameObject[] borders;
    public Rigidbody rb;
    public BoxCollider boxCollider;
    public Vector3 targetPosition;
    public WorkspaceEntity workspaceEntity;
    public ControlWindow controlWindow;
    public Canvas canvas;

    // Action Windows
    public bool isPortfolio;
    public List<WindowEntity> actionWindows = new();
    public PortalEntity portalEntity;
    /// <summary>
    /// Action windows point to their portfolio here; WebviewUtility checks this portfolio's
    /// isWebviewInitialized before broadcasting.
    /// </summary>
    public WindowEntity parentPortfolio;

    public int id;
    public string websocketId;

    public bool isActionWindow;
    public bool isWebviewInitialized;
    public bool isWebviewRendering = true;
    /// <summary>
    /// This starts non-null so that SetWindowSettings can read the previous values on its first
    /// call.
    /// </summary>
    public WindowSettings windowSettings = new();


    private void Awake()
    {
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        rb = GetComponent<Rigidbody>();
        boxCollider = GetComponent<BoxCollider>();
        targetPosition = rb.position;
        canvas.worldCamera = GameObject.FindWithTag("Player").GetComponent<CameraController>().mainCamera;
    }

    private void Start()
    {
        workspaceEntity = transform.parent.gameObject.GetComponent<WorkspaceEntity>();

        // Disable unused webview
        if (name.Contains("Tutorial"))
        {
            borders[0].transform.parent.gameObject.SetActive(false);
            DisableWebview();
        }
    }

    /// <summary>
    /// Acts on the windowEntity argument, not necessarily this one, and replaces its settings
    /// object. portalWorkspaceId and appId keep a non-empty old value. guid, propertyId and url
    /// take a non-empty argument, else keep the old value. workspaceId is always overwritten, and a
    /// null resolution becomes 1920 by 1080. Example: an old appId "a" with argument "b" stays "a";
    /// an old url "x" with argument "y" becomes "y".
    /// </summary>
    public void SetWindowSettings(WindowEntity windowEntity, string portalWorkspaceId = "", string workspaceId = "", string appId = "", string id = "", string propertyId = "", int[] contentResolution = null, string url = "", bool isLoaded = false)
    {
        float[] portalWorkspacePosition = windowEntity.windowType == WindowType.Portal ? new float[] { windowEntity.portalEntity.workspaceEntity.transform.position.x, windowEntity.portalEntity.workspaceEntity.transform.position.y, windowEntity.portalEntity.workspaceEntity.transform.position.z } : new float[] { 0, 0, 0 };

        // While this window is the full-screen one, position and scale are copied from the stored
        // settings instead of the transform, so the enlarged layout is not saved.
        float[] windowPosition = gameManager.controlHeaderState.isFullScreen && gameManager.controlHeaderState.currentWindowEntity == windowEntity
            ? new float[] { windowEntity.windowSettings.position[0], windowEntity.windowSettings.position[1], windowEntity.windowSettings.position[2] }
            : new float[] { windowEntity.transform.position.x, windowEntity.transform.position.y, windowEntity.transform.position.z };

        float[] scale = gameManager.controlHeaderState.isFullScreen && gameManager.controlHeaderState.currentWindowEntity == windowEntity
            ? new float[] { windowEntity.windowSettings.scale[0], windowEntity.windowSettings.scale[1], windowEntity.windowSettings.scale[2] }
            : new float[] { windowEntity.transform.localScale.x, windowEntity.transform.localScale.y, windowEntity.transform.localScale.z };

        windowEntity.windowSettings = new WindowSettings
        {
            portalWorkspaceId = windowEntity.windowSettings.portalWorkspaceId == "" ? portalWorkspaceId : windowEntity.windowSettings.portalWorkspaceId,
            workspaceId = workspaceId,
            appId = windowEntity.windowSettings.appId == "" ? appId : windowEntity.windowSettings.appId,
            guid = id == "" ? windowEntity.windowSettings.guid : id,
            propertyId = propertyId == "" ? windowEntity.windowSettings.propertyId : propertyId,
            position = windowPosition,
            portalWorkspacePosition = portalWorkspacePosition,
            scale = scale,
            contentResolution = contentResolution ?? new int[] { 1920, 1080 },
            url = url == "" ? windowEntity.windowSettings.url : url,
            title = windowEntity.headerEntity.title.text,
        };
    }

    /// <summary>
    /// Fire-and-forget: Start returns at once, and the webview object is deactivated about one
    /// second later.
    /// </summary>
    private async void DisableWebview()
    {
        await Task.Delay(1000);
        webviewController.gameObject.SetActive(false);
    }
}
