namespace Meldanix.Localization
{
    /// <summary>
    /// String resource keys that callers name through nameof, so that a key's spelling is checked
    /// by the compiler. Each constant's value is its own name.
    /// </summary>
    public static class Keys
    {
        public const string STR_RC_SUCCESSFULLYASSIGNEDTOLIFECYCLE = "STR_RC_SUCCESSFULLYASSIGNEDTOLIFECYCLE";

        public const string STR_RC_ERRORADDINGDOCUMENTTOWF = "STR_RC_ERRORADDINGDOCUMENTTOWF";
    }
}
