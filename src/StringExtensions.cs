/// <summary>
/// Returns the string with its first character uppercased under the current culture, so "home"
/// gives "Home"; null and empty come back unchanged.
/// </summary>
public static class StringExtensions
{
    public static string UppercaseFirst(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        return char.ToUpper(value[0]) + value.Substring(1);
    }
}
