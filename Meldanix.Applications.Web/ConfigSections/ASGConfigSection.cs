/*
 * Describes the configuration section registered as
 * "Meldanix.Applications.ApplicationServerGateway". It exposes optional username and password
 * child elements, along with the tab metadata that the base class publishes.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class ASGConfigSection : CustomConfigSection
  {
    /// <summary>
    /// The type string doubles as the section name that GetASGSettings reads. An empty parent means
    /// this tab has no parent tab.
    /// </summary>
    public ASGConfigSection()
    {
      handler = "Meldanix.Applications.Web.ConfigSections.ASGConfigSection, Meldanix.Applications.Web";
      tabName = "ASG";
      parent = string.Empty;
      checkboxName = "protectedencryptASG";
      type = "Meldanix.Applications.ApplicationServerGateway";
    }

    #region Properties

    [ConfigurationProperty("username", IsRequired = false)]
    public CustomStringValueElement UserName
    {
      get
      {
        return this["username"] as CustomStringValueElement;
      }
    }

    [ConfigurationProperty("password", IsRequired = false)]
    public CustomStringValueElement Password
    {
      get
      {
        return this["password"] as CustomStringValueElement;
      }
    }

    #endregion

    /// <summary>
    /// Returns null when the section is absent or is registered with a different handler type,
    /// because of the as cast.
    /// </summary>
    public static ASGConfigSection GetASGSettings()
    {
      return ConfigurationManager.GetSection("Meldanix.Applications.ApplicationServerGateway") as ASGConfigSection;
    }
  }
}
