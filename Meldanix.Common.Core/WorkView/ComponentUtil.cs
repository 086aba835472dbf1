/*
 * Keeps each property key in one constant, so code that reads and code that writes a component's
 * configuration spell it alike; changing a value stops it matching configuration written under the
 * old key.
 */
namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// Names of the WorkView component properties, as written in the component's configuration.
    /// </summary>
    public static class ComponentUtil {
        public const string LabelPropertyName = "label";
        public const string AllowAddToListPropertyName = "allow-addtolist";
        public const string AllowDetachPropertyName = "allow-detach";
        /// <summary>
        /// The key is allow-overrides; the word "user" appears only in the constant's name.
        /// </summary>
        public const string AllowUserOverridesPropertyName = "allow-overrides";
        /// <summary>
        /// Stored as allow-filtering, without the "toggle" that the constant's name carries.
        /// </summary>
        public const string AllowToggleFilteringPropertyName = "allow-filtering";
        public const string AllowRetrieveAllResultsPropertyName = "allow-retrieveall";
        public const string AllowRefreshPropertyName = "allow-refresh";
        public const string AllowPrintPropertyName = "allow-print";
        /// <summary>
        /// Hyphenated as allow-new-window, unlike one-word keys such as allow-fullscreen.
        /// </summary>
        public const string AllowOpenInNewWindowPropertyName = "allow-new-window";
        public const string AllowFullScreenPropertyName = "allow-fullscreen";
        /// <summary>
        /// Stored as allow-export; "Excel" is not part of the key.
        /// </summary>
        public const string AllowExportToExcelPropertyName = "allow-export";
        public const string AllowEditPropertyName = "allow-edit";
        public const string AllowDeletePropertyName = "allow-delete";
        public const string AllowCreatePropertyName = "allow-create";
        public const string ShowLabelPropertyName = "show-label";
    }
}
