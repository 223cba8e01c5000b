/*
 * Holds one ClientWebSocket to the backend. ConnectAsync must complete before SendMessageAsync,
 * which sends each string as one complete UTF-8 text message, with no cancellation.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The websocket to the backend.
/// </summary>
public class WebSocketClient
{
    private readonly ClientWebSocket socket = new();

    public Task ConnectAsync(Uri uri)
    {
        return socket.ConnectAsync(uri, CancellationToken.None);
    }

    public Task SendMessageAsync(string message)
    {
        return socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
    }
}
