/*
 * Maps the 'application' element of the CustomValidation section: a required script location plus
 * a list of keyword entries, each read through the base indexer by its attribute name.
 */
using System.Configuration;

namespace Meldanix.Controls.Web.KeywordPanel.CustomValidation
{
    /// <summary>
    /// Defines the Web.Config XML section named 'application'.
    /// </summary>
    internal class ApplicationElement : ConfigurationElement
    {
        #region XML Configuration File Properties
        [ConfigurationProperty("scriptLocation", IsRequired = true)]
        public string ScriptLocation
        {
            get
            {
                return base["scriptLocation"] as string;
            }
        }

        /// <summary>
        /// Same KeywordCollection type that PageElement exposes for its per-page keyword list.
        /// </summary>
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
