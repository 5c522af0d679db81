// Stands in for the UniPasteBoard plug-in (the device clipboard): keeps the string set.
public static class UniPasteBoard
{
    private static string clipboard = string.Empty;

    public static void SetClipBoardString(string text) { clipboard = text ?? string.Empty; }

    public static string GetClipBoardString() { return clipboard; }
}
