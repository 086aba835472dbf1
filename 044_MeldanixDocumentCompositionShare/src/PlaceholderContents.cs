namespace Meldanix.DocumentComposition.Shared
{
    /// <summary>
    /// Explicit values, so the numbers stay fixed if members are reordered.
    /// </summary>
    public enum PlaceholderContents
    {
        PlainText = 0,
        FormattedText = 1,
        PlaceholderList = 2
    }
}
