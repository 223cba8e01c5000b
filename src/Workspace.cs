/// <summary>
/// A workspace as the backend keeps it.
/// </summary>
public class Workspace
{
    public string Id { get; set; }
    public bool[] InvertXYZ { get; set; }
    public float[] Sensitivity { get; set; }
}
