// Stand-in for the workspace backend, in memory: keeps what is put under its path (a put object's
// properties are merged into what is there), answers the workspaces list, deletes a path and what lies
// under it, and relays each websocket text message to the other open sockets. It prints what it takes.
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

public static class BackendServer
{
    public static void Main(string[] args)
    {
        Build(args.Length > 0 ? args[0] : "http://localhost:5080").Run();
    }

    public static WebApplication Build(string url)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add(url);
        var store = new ConcurrentDictionary<string, JsonObject>();
        var sockets = new ConcurrentDictionary<WebSocket, bool>();
        app.UseWebSockets();
        app.Use(async (context, next) =>
        {
            Console.WriteLine($"{context.Request.Method} {context.Request.Path}");
            await next();
        });
        app.MapGet("/workspaces", () => store.Where(entry => entry.Key.Split('/').Length == 2 && entry.Key.StartsWith("workspaces/")).Select(entry => entry.Value).ToList());
        app.MapGet("/{**path}", (string path) => store.TryGetValue(path, out var value) ? Results.Json(value) : Results.NotFound());
        app.MapPut("/{**path}", async (string path, HttpRequest request) =>
        {
            var body = (JsonObject)await JsonNode.ParseAsync(request.Body);
            Console.WriteLine(body.ToJsonString());
            var stored = store.GetOrAdd(path, _ => new JsonObject());
            foreach (var property in body.ToList())
            {
                body.Remove(property.Key);
                stored[property.Key] = property.Value;
            }
        });
        app.MapDelete("/{**path}", (string path) =>
        {
            foreach (var key in store.Keys.Where(key => key == path || key.StartsWith(path + "/")))
            {
                store.TryRemove(key, out _);
            }
        });
        app.Map("/ws", async context =>
        {
            using var socket = await context.WebSockets.AcceptWebSocketAsync();
            sockets[socket] = true;
            var buffer = new byte[1 << 16];
            try
            {
                for (var result = await socket.ReceiveAsync(buffer, default); result.MessageType == WebSocketMessageType.Text; result = await socket.ReceiveAsync(buffer, default))
                {
                    Console.WriteLine("websocket: " + Encoding.UTF8.GetString(buffer, 0, result.Count));
                    foreach (var other in sockets.Keys.Where(other => other != socket))
                    {
                        await other.SendAsync(buffer.AsMemory(0, result.Count), WebSocketMessageType.Text, true, default);
                    }
                }
            }
            catch (WebSocketException)
            {
                // The other side went away without closing.
            }
            sockets.TryRemove(socket, out _);
        });
        return app;
    }
}
