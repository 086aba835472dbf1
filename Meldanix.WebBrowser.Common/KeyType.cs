namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Defines the different types of keyboard input
    /// </summary>
    public enum KeyType
    {
        /// <summary>
        /// RawKeyDown and KeyDown are distinct presses; Char carries the typed character.
        /// </summary>
        RawKeyDown,
        KeyDown,
        KeyUp,
        Char
    }
}
