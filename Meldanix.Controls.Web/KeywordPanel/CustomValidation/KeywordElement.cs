/*
 * One 'keyword' entry: a required numeric id paired with a required validator name.
 */
using System;
using System.Configuration;

namespace Meldanix.Controls.Web.KeywordPanel.CustomValidation
{
    /// <summary>
    /// Defines the Web.Config XML section named 'keyword'.
    /// </summary>
    internal class KeywordElement : ConfigurationElement
    {
        #region XML Configuration File Properties

        [ConfigurationProperty("id", IsRequired = true)]
        public long ID
        {
            // Convert.ToInt64 turns the stored value into a long; this value is the key
            // KeywordCollection uses.
            get
            {
                return Convert.ToInt64(base["id"]);
            }
        }

        [ConfigurationProperty("validator", IsRequired = true)]
        public string Validator
        {
            get
            {
                return base["validator"] as string;
            }
        }
        #endregion
    }
}
