using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  /// <summary>
  /// Settings for the application server pop integration, shown under the Integrations tab.
  /// </summary>
  public class AppServerPopConfigSection : CustomConfigSection
  {
    public AppServerPopConfigSection()
    {
      handler = "Meldanix.Applications.Web.ConfigSections.AppServerPopConfigSection, Meldanix.Applications.Web";
      tabName = "AppServerPopIntegration";
      parent = "Integrations";
      // Names the option on the configuration page that controls encryption of this section.
      checkboxName = "protectedencryptPopConfiguration";
      type = "Meldanix.Web.AppServerPop";
    }

    #region Properties

    /// <summary>
    /// Enables or disables the Checksum functionality
    /// true = enabled
    /// false = disabled
    /// </summary>
    [ConfigurationProperty("EnableChecksum", IsRequired = false)]
    public CustomBoolValueElement EnableChecksum
    {
      get
      {
        // Returns null when the element is omitted. Callers must check for null before reading
        // Value.
        return this["EnableChecksum"] as CustomBoolValueElement;
      }
    }

    /// <summary>
    /// This is the key used in the Checksum functionality
    /// </summary>
    [ConfigurationProperty("ChecksumKey", IsRequired = false)]
    public CustomStringValueElement ChecksumKey
    {
      get
      {
        return this["ChecksumKey"] as CustomStringValueElement;
      }
    }

    /// <summary>
    /// Optional flag. A missing element gives null, not false.
    /// </summary>
    [ConfigurationProperty("EnableLegacyChecksumCreation", IsRequired = false)]
    public CustomBoolValueElement EnableLegacyChecksumCreation
    {
      get
      {
        return this["EnableLegacyChecksumCreation"] as CustomBoolValueElement;
      }
    }

    #endregion

    /// <summary>
    /// Returns null if the section is not registered under "Meldanix.Web.AppServerPop".
    /// </summary>
    public static AppServerPopConfigSection GetAppServerPopConfigSectionSettings()
    {
      return ConfigurationManager.GetSection("Meldanix.Web.AppServerPop") as AppServerPopConfigSection;
    }
  }
}
