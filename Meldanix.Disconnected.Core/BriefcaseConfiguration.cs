using System.Configuration;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Overrides of the synchronization optimizations, read from the application's configuration
    /// file (appSettings). A setting that is absent or not a boolean gives null: no override.
    /// </summary>
    internal static class BriefcaseConfiguration
    {
        /// <summary>appSettings key "AutoAcceptAllUpdatedItems".</summary>
        public static bool? AutoAcceptAllUpdatedItemsOverride
        {
            get { return ReadOverride("AutoAcceptAllUpdatedItems"); }
        }

        /// <summary>appSettings key "AutoAcceptDeletedDocuments".</summary>
        public static bool? AutoAcceptDeletedDocumentsOverride
        {
            get { return ReadOverride("AutoAcceptDeletedDocuments"); }
        }

        private static bool? ReadOverride(string name)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[name], out value) ? value : (bool?)null;
        }
    }
}
