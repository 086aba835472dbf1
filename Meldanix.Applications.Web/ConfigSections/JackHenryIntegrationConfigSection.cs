/*
 * Defines the Jack Henry connection section with two optional credential pairs, OB and JH, each a
 * username and a password string. A static accessor reads the section from the application
 * configuration.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class JackHenryIntegrationConfigSection : CustomConfigSection
  {
    /// <summary>
    /// Unlike the other sections here, the type and section name lack the Meldanix prefix, so the
    /// config file must declare the section as "JackHenry.ConnectionInformation".
    /// </summary>
    public JackHenryIntegrationConfigSection()
    {
      handler = "Meldanix.Applications.Web.ConfigSections.JackHenryIntegrationConfigSection, Meldanix.Applications.Web";
      tabName = "JackHenryIntegration";
      parent = "";
      checkboxName = "protectedencryptJackHenryIntegration";
      type = "JackHenry.ConnectionInformation";
    }

    #region Properties

    /// <summary>
    /// The OB pair is separate from the JH pair below. Each value is read through its own
    /// attribute, and neither pair falls back to the other.
    /// </summary>
    [ConfigurationProperty("OBUserName", IsRequired = false)]
    public CustomStringValueElement OBUserName
    {
      get
      {
        return this["OBUserName"] as CustomStringValueElement;
      }
    }

    [ConfigurationProperty("OBPassword", IsRequired = false)]
    public CustomStringValueElement OBPassword
    {
      get
      {
        return this["OBPassword"] as CustomStringValueElement;
      }
    }

    /// <summary>
    /// The username for connecting to Jack Henry
    /// </summary>
    [ConfigurationProperty("JHUserName", IsRequired = false)]
    public CustomStringValueElement JHUserName
    {
      get
      {
        return this["JHUserName"] as CustomStringValueElement;
      }
    }

    /// <summary>
    /// The password for connecting to Jack Henry
    /// </summary>
    [ConfigurationProperty("JHPassword", IsRequired = false)]
    public CustomStringValueElement JHPassword
    {
      get
      {
        return this["JHPassword"] as CustomStringValueElement;
      }
    }

    #endregion

    /// <summary>
    /// Get the Jack Henry Integration Section
    /// </summary>
    /// <returns></returns>
    public static JackHenryIntegrationConfigSection GetJackHenryIntegrationSettings()
    {
      // Returns null when the section is missing or is declared with another handler type.
      return System.Configuration.ConfigurationManager.GetSection("JackHenry.ConnectionInformation") as JackHenryIntegrationConfigSection;
    }
  }
}
