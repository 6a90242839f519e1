/// <summary>
/// Parsing helpers for the config texts.
/// </summary>
public class GameDataUtils
{
    /// <summary>
    /// Reads an integer, ignoring surrounding spaces; an empty or bad value gives 0.
    /// </summary>
    public static int ReadInt(string str)
    {
        int value;
        if (str != null && int.TryParse(str.Trim(), out value))
        {
            return value;
        }
        return 0;
    }
}
