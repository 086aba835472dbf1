/*
 * Root of the CustomValidation configuration section, joining one ApplicationElement with a
 * PageCollection; GetCustomValidationSettings is the entry point that loads it from the
 * application's configuration.
 */
using System.Configuration;

namespace Meldanix.Controls.Web.KeywordPanel.CustomValidation
{
    /// <summary>
    /// Defines the Web.Config XML section named 'CustomValidation'.
    /// </summary>
    internal class CustomValidationHandler : ConfigurationSection
    {
        #region Static Methods
        /// <summary>
        /// ConfigurationManager.GetSection returns null when no CustomValidation section is
        /// declared, and the as cast also yields null for a section of another type, so callers
        /// must check for null.
        /// </summary>
        public static CustomValidationHandler GetCustomValidationSettings()
        {
            return ConfigurationManager.GetSection("CustomValidation") as CustomValidationHandler;
        }
        #endregion

        #region XML Configuration File Properties
        [ConfigurationProperty("application")]
        public ApplicationElement ApplicationSettings
        {
            get
            {
                return base["application"] as ApplicationElement;
            }
        }

        [ConfigurationProperty("pages")]
        public PageCollection Pages
        {
            get
            {
                return base["pages"] as PageCollection;
            }
        }
        #endregion
    }
}
