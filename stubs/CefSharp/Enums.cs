// Stand-in for CefSharp's enums that parts 031/053 name (values as CefSharp numbers them).
namespace CefSharp
{
    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
        InternetDisconnected = -106
    }

    public enum CefReturnValue
    {
        Cancel = 0,
        Continue = 1,
        ContinueAsync = 2
    }

    public enum CefTerminationStatus
    {
        AbnormalTermination,
        ProcessWasKilled,
        ProcessCrashed,
        OutOfMemory
    }

    public enum UrlRequestStatus
    {
        Unknown = 0,
        Success,
        IoPending,
        Canceled,
        Failed
    }

    public enum WindowOpenDisposition
    {
        Unknown,
        CurrentTab,
        SingletonTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow
    }

    public enum CefPdfPrintMarginType
    {
        Default = 0,
        None,
        Custom
    }

    public enum CefState
    {
        Default = 0,
        Enabled,
        Disabled
    }

    public enum TransitionType
    {
        LinkClicked = 0,
        Explicit = 1,
        FormSubmit = 7
    }

    public enum ResourceType
    {
        MainFrame = 0,
        SubFrame,
        Stylesheet,
        Script,
        Image,
        FontResource
    }

    [System.Flags]
    public enum UrlRequestFlags
    {
        None = 0,
        SkipCache = 1 << 0,
        OnlyFromCache = 1 << 1,
        DisableCache = 1 << 2
    }

    /// <summary>
    /// Only None is defined here; CefSharp's flags also name modifier keys and mouse buttons.
    /// </summary>
    [System.Flags]
    public enum CefEventFlags : uint
    {
        None = 0
    }

    public enum KeyType
    {
        RawKeyDown = 0,
        KeyDown,
        KeyUp,
        Char
    }

    public enum CefJsDialogType
    {
        Alert = 0,
        Confirm,
        Prompt
    }
}

namespace CefSharp.Enums
{
    public enum CookieSameSite
    {
        Unspecified = 0,
        NoRestriction,
        LaxMode,
        StrictMode
    }
}
