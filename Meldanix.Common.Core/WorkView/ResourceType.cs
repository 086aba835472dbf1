namespace Meldanix.Common.Core.WorkView {
    public enum ResourceType {
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        Stylesheet = 1,
        ScriptLibrary = 2,
        Text = 3,
        URL = 4,
        JavaScriptExtensibility = 5,
        rtExtendedTemplate = 6,
        // Image resources, which ResourceContentType maps from file extensions and content types.
        Jpeg = 7,
        Gif = 8,
        Png = 9,
        Bmp = 10,
        Tiff = 11,
        Icon = 12,
    }
}
