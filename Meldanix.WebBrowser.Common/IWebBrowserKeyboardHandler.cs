namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Handles keyboard pressed events
    /// </summary>
    public interface IWebBrowserKeyboardHandler
    {
        /// <summary>
        /// Called after the renderer and Javascript engine has had a change to handle the event
        /// </summary>
        /// <param name="type">One of <see cref="KeyType"/></param>
        /// <param name="modifiers">bit flags describing any pressed modifiers</param>
        /// <param name="windowsKeyCode">the Windows/GTK key code for the event</param>
        /// <param name="nativeKeyCode">the platform key code for the event</param>
        /// <param name="isSystemKey">whether the event is considered a "system key" event; see http://msdn.microsoft.com/en-us/library/ms646286(VS.85).aspx for details(Windows only)</param>
        /// <returns>Return true if the event was handled or suppressed or false for default handling.</returns>
        bool OnKeyEvent(KeyType type, WebBrowserModifiers modifiers, int windowsKeyCode, int nativeKeyCode, bool isSystemKey);

        /// <summary>
        /// Called after the renderer and Javascript engine has had a change to handle the event.
        /// </summary>
        /// <param name="type">One of <see cref="KeyType"/></param>
        /// <param name="modifiers">bit flags describing any pressed modifiers</param>
        /// <param name="windowsKeyCode">the Windows/GTK key code for the event</param>
        /// <param name="nativeKeyCode">the platform key code for the event</param>
        /// <param name="isSystemKey">whether the event is considered a "system key" event; see http://msdn.microsoft.com/en-us/library/ms646286(VS.85).aspx for details(Windows only)</param>
        /// <param name="isKeyboardShortcut">members should set to true if the event was produced by a keyboard shortcut</param>
        /// <returns></returns>
        bool OnPreKeyEvent(KeyType type, WebBrowserModifiers modifiers, int windowsKeyCode, int nativeKeyCode, bool isSystemKey, ref bool isKeyboardShortcut);
    }
}
