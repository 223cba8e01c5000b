/*
 * Talks to the backend at address through one shared HttpClient. Awake caches the GameManager on
 * the same object. Start then loads the workspace list, and when the current workspace has both
 * invert flags and sensitivity, it copies the first three values of each into the
 * SensitivityController and refreshes its UI. Last, it opens the websocket.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using UnityEngine;

public class InitHttp : MonoBehaviour
{
    public static readonly HttpClient httpClient = new();
    /// <summary>
    /// The backend's address.
    /// </summary>
    public string address = "http://localhost:5080";
    public List<Workspace> workspaces;
    public WebSocketClient _webSocketClient = new();
    public SensitivityController sensitivityController;
    private GameManager gameManager;

    void Awake()
    {
        gameManager = GetComponent<GameManager>();
    }

    /// <summary>
    /// Loads the workspaces, restores the current one's saved sensitivity and connects the websocket.
    /// </summary>
    async void Start()
    {
        workspaces = await httpClient.GetFromJsonAsync<List<Workspace>>(address + "/workspaces", QueueHttpController.jsonOptions);
        var workspace = GetWorkspaceEntity.GetWorkspace(gameManager.workspaceController.currentWorkspace.workspaceId, workspaces);
        if (workspace?.InvertXYZ != null && workspace.Sensitivity != null)
        {
            sensitivityController.invertXYZ = new Tuple<bool, bool, bool>(workspace.InvertXYZ[0], workspace.InvertXYZ[1], workspace.InvertXYZ[2]);
            sensitivityController.sensitivity = new Tuple<float, float, float>(workspace.Sensitivity[0], workspace.Sensitivity[1], workspace.Sensitivity[2]);
            sensitivityController.SetUiLoadedValues();
        }

        await _webSocketClient.ConnectAsync(new Uri(new Uri(address.Replace("http", "ws")), "/ws"));
    }
}
