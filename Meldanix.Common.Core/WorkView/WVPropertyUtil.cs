namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// Names of the properties every WorkView component has, as written in its configuration.
    /// </summary>
    public static class WVPropertyUtil {
        public const string CSSClassPropertyName = "class";
    }
}
