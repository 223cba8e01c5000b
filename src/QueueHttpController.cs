using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Sends the backend requests one after another, in the order they are queued.
/// </summary>
public class QueueHttpController : MonoBehaviour
{
    public static readonly JsonSerializerOptions jsonOptions = new() { PropertyNamingPolicy = new LowercaseNamingPolicy(), IncludeFields = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };
    public SensitivityController sensitivityController;
    private Task queue = Task.CompletedTask;
    private GameManager gameManager;

    void Awake()
    {
        gameManager = GetComponent<GameManager>();
    }

    /// <summary>
    /// Stores the window's settings and, with saveWorkspace, the windows of its workspace. An empty
    /// workspaceId means the window's own workspace, a windowId of -1 the window's own id.
    /// </summary>
    public Task QueueSaveRequest(WindowEntity windowEntity, bool saveWindow, bool saveWorkspace, string workspaceId, int windowId)
    {
        var workspace = workspaceId == "" ? windowEntity.workspaceEntity.workspaceId : workspaceId;
        var id = windowId == -1 ? windowEntity.id : windowId;
        if (saveWindow)
        {
            Queue(HttpMethod.Put, $"/workspaces/{workspace}/windows/{id}", windowEntity.windowSettings);
        }

        if (saveWorkspace)
        {
            var windows = windowEntity.workspaceEntity.windowEntities.Select(window => window.windowSettings).ToList();
            Queue(HttpMethod.Put, $"/workspaces/{workspace}", new { id = workspace, windows });
        }

        return queue;
    }

    /// <summary>
    /// Deletes the workspace nested in the portal.
    /// </summary>
    public Task QueueDeleteWorkspaceRequest(WindowEntity windowEntity)
    {
        return Queue(HttpMethod.Delete, $"/workspaces/{windowEntity.windowSettings.portalWorkspaceId}", null);
    }

    /// <summary>
    /// Stores the current workspace's settings, the sensitivity among them, and its windows with
    /// saveWindows.
    /// </summary>
    public Task QueueUpdateWorkspace(bool saveWindows)
    {
        var current = gameManager.workspaceController.currentWorkspace;
        var invert = sensitivityController.invertXYZ;
        var sensitivity = sensitivityController.sensitivity;
        var workspace = new
        {
            id = current.workspaceId,
            invertxyz = new[] { invert.Item1, invert.Item2, invert.Item3 },
            sensitivity = new[] { sensitivity.Item1, sensitivity.Item2, sensitivity.Item3 },
            windows = saveWindows ? current.windowEntities.Select(window => window.windowSettings).ToList() : null
        };
        return Queue(HttpMethod.Put, $"/workspaces/{current.workspaceId}", workspace);
    }

    private Task Queue(HttpMethod method, string path, object body)
    {
        queue = Send(queue, method, path, body);
        return queue;
    }

    private async Task Send(Task previous, HttpMethod method, string path, object body)
    {
        try
        {
            await previous;
        }
        catch
        {
            // The earlier request's failure went to its own caller.
        }

        var request = new HttpRequestMessage(method, gameManager.initHttp.address + path);
        if (body != null)
        {
            request.Content = JsonContent.Create(body, body.GetType(), options: jsonOptions);
        }

        (await InitHttp.httpClient.SendAsync(request)).EnsureSuccessStatusCode();
    }
}
