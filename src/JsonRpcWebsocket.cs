/*
 * Shape of a JSON-RPC subscription notification read with System.Text.Json: a method name, plus
 * params that hold a numeric subscription id and an AppResult under result.
 */
using System.Text.Json.Serialization;

public class JsonRpcWebsocketResponse
{
    [JsonPropertyName("jsonrpc")]
    public string JsonRpc { get; set; }
    [JsonPropertyName("method")]
    public string Method { get; set; }
    [JsonPropertyName("params")]
    public JsonRpcWebsocketParams Params { get; set; }
}

public class JsonRpcWebsocketParams
{
    [JsonPropertyName("subscription")]
    public long Subscription { get; set; }
    [JsonPropertyName("result")]
    public AppResult Result { get; set; }
}
