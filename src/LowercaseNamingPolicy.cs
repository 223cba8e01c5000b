/*
 * Lowercases each JSON name whole, so "WorkspaceId" becomes "workspaceid" with no separator.
 */
using System.Text.Json;

public class LowercaseNamingPolicy : JsonNamingPolicy
{
    public override string ConvertName(string name)
    {
        return name.ToLower();
    }
}
