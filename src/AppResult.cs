/// <summary>
/// The result inside a websocket notification; nothing reads a member of it.
/// </summary>
public class AppResult
{
}
