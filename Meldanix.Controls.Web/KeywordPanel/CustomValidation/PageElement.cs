/*
 * Describes one 'page' entry: a required location that PageCollection uses, upper-cased, as its
 * key, a required script location, and a keyword list in the same shape as the application-level
 * one.
 */
using System.Configuration;

namespace Meldanix.Controls.Web.KeywordPanel.CustomValidation
{
    /// <summary>
    /// Defines the Web.Config XML section named 'page'.
    /// </summary>
    internal class PageElement : ConfigurationElement
    {
        #region XML Configuration File Properties

        /// <summary>
        /// Upper-casing happens only in PageCollection; this returns the text as written in the
        /// configuration.
        /// </summary>
        [ConfigurationProperty("location", IsRequired = true)]
        public string Location
        {
            get
            {
                return base["location"] as string;
            }
        }

        [ConfigurationProperty("scriptLocation", IsRequired = true)]
        public string ScriptLocation
        {
            get
            {
                return base["scriptLocation"] as string;
            }
        }

        [ConfigurationProperty("keywords")]
        public KeywordCollection Keywords
        {
            get
            {
                return base["keywords"] as KeywordCollection;
            }
        }
        #endregion
    }
}
