/*
 * Holds the HealthcarePop settings: a checksum on/off flag, the checksum key and a legacy fallback
 * flag. They are read through GetHealthcarePopConfigSectionSettings from the
 * "Meldanix.Web.HealthcarePop" section.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class HealthcarePopConfigSection : CustomConfigSection
    {
        /// <summary>
        /// No parent is set, so the tab keeps the base class's empty default. The checkbox name is
        /// the option the base class describes as appearing on the configuration page.
        /// </summary>
        public HealthcarePopConfigSection()
        {
            handler = "Meldanix.Applications.Web.ConfigSections.HealthcarePopConfigSection, Meldanix.Applications.Web";
            tabName = "HealthcarePopIntegration";
            checkboxName = "protectedencryptHCPCredentials";
            type = "Meldanix.Web.HealthcarePop";
        }

        #region Properties

        [ConfigurationProperty("EnableChecksum", IsRequired = false)]
        public CustomBoolValueElement EnableChecksum
        {
            get
            {
                return this["EnableChecksum"] as CustomBoolValueElement;
            }
        }

        [ConfigurationProperty("ChecksumKey", IsRequired = false)]
        public CustomStringValueElement ChecksumKey
        {
            get
            {
                return this["ChecksumKey"] as CustomStringValueElement;
            }
        }

        /// <summary>
        /// Named differently from AppServerPop's EnableLegacyChecksumCreation; each section reads
        /// only its own attribute.
        /// </summary>
        [ConfigurationProperty("EnableLegacyChecksumFallback", IsRequired = false)]
        public CustomBoolValueElement EnableLegacyChecksumFallback
        {
            get
            {
                return this["EnableLegacyChecksumFallback"] as CustomBoolValueElement;
            }
        }

        #endregion

        /// <summary>
        /// Gets HealthcarePopConfigSection
        /// </summary>
        /// <returns></returns>
        public static HealthcarePopConfigSection GetHealthcarePopConfigSectionSettings()
        {
            // The as cast yields null if the section is missing or is handled by another type.
            return ConfigurationManager.GetSection("Meldanix.Web.HealthcarePop") as HealthcarePopConfigSection;
        }
    }
}
