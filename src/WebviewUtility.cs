/*
 * For each action window in the current workspace, waits briefly for its parent portfolio's
 * webview. It then sends a JSON-RPC 2.0 broadcast over the shared websocket client that marks that
 * window's component and property id active.
 */
using System;
using UnityEngine;
using System.Text.Json;
using System.Threading.Tasks;

public class WebviewUtility : MonoBehaviour
{
    private GameManager gameManager;

    private void Awake()
    {
        gameManager = GetComponent<GameManager>();
    }

    public async Task SetPortfolioActionWindowButton()
    {
        foreach (WindowEntity window in gameManager.workspaceController.currentWorkspace.windowEntities)
        {
            if (window.isActionWindow)
            {
                while (!window.parentPortfolio.isWebviewInitialized)
                {
                    await Task.Delay(250);
                    break;
                }
                // If the portfolio's webview is still not initialized after the wait, this window
                // is skipped and nothing is sent for it.
                if (window.parentPortfolio.isWebviewInitialized)
                {
                    // Example: a title of "Action Window" becomes "action_window"; only spaces are
                    // replaced.
                    string component = window.windowSettings.title.Replace(" ", "_").ToLower();

                    UpdatePortfolioState jsonRpc = new()
                    {
                        jsonrpc = "2.0",
                        method = "broadcast",
                        id = Guid.NewGuid().ToString(),
                        @params = new Params
                        {
                            component = component,
                            id = window.windowSettings.propertyId,
                            active = true
                        }
                    };

                    Debug.Log("Sending portfolio action window button: " + JsonSerializer.Serialize(jsonRpc));

                    // Sends are awaited one by one, in workspace order.
                    await window.gameManager.initHttp._webSocketClient.SendMessageAsync(JsonSerializer.Serialize(jsonRpc));
                }
            }
        }
    }
}
