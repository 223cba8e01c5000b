/// <summary>
/// Button i of a control bar is ActionButton i and is named after it.
/// </summary>
public enum ActionButton
{
    Navigation,
    FullScreen,
    Close,
    Minimize
}
