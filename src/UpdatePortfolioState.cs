/// <summary>
/// The JSON-RPC message that tells a portfolio page about an action window's button.
/// </summary>
public class UpdatePortfolioState
{
    public string jsonrpc { get; set; }
    public string method { get; set; }
    public string id { get; set; }
    public Params @params { get; set; }
}
