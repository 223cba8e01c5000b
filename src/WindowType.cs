/// <summary>
/// The two window kinds; content resizing skips Portal windows.
/// </summary>
public enum WindowType
{
    App,
    Portal
}
