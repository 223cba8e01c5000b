/// <summary>
/// A component name, an id and an active flag, as settable properties.
/// </summary>
public class Params
{
    public string component { get; set; }
    public string id { get; set; }
    public bool active { get; set; }
}
