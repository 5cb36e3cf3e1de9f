// Plain stand-in of the UniPasteBoard plugin (the device clipboard) for this project's scripts, written
// from their callers. It keeps the string.
public static class UniPasteBoard
{
    private static string __text = string.Empty;

    public static void SetClipBoardString(string text)
    {
        __text = text ?? string.Empty;
    }

    public static string GetClipBoardString()
    {
        return __text;
    }
}
