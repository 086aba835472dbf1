namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// The style names the WorkView components store their styles under (lower case, as the
    /// components keep them): CSS properties, and custom properties for the filter's data presenter.
    /// </summary>
    public static class StyleNames {
        public const string Width = "width";
        public const string Height = "height";
        public const string BackgroundColor = "background-color";
        public const string DataPresenterHeaderFontWeight = "--data-presenter-header-font-weight";
        public const string DataPresenterHeaderBackgroundColor = "--data-presenter-header-background-color";
        public const string DataPresenterHeaderFontColor = "--data-presenter-header-font-color";
        public const string DataPresenterHeaderFontSize = "--data-presenter-header-font-size";
        public const string DataPresenterHeaderFontFamily = "--data-presenter-header-font-family";
    }
}
