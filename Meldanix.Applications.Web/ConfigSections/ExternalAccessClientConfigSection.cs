/*
 * Defines the ExternalAccess section, fetched through GetEACSettings. It holds optional username
 * and password strings, plus minimum and maximum pool sizes read as long values.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class ExternalAccessClientConfigSection : CustomConfigSection
  {
    /// <summary>
    /// Parent is not set, so it keeps the base class's empty default and this tab has no parent
    /// tab.
    /// </summary>
    public ExternalAccessClientConfigSection()
    {
      handler = "Meldanix.Applications.Web.ConfigSections.ExternalAccessClientConfigSection, Meldanix.Applications.Web";
      tabName = "ExternalAccess";
      checkboxName = "protectedencryptExternalAccess";
      type = "Meldanix.Applications.Portals.ExternalAccess";
    }

    #region Properties

    [ConfigurationProperty("username", IsRequired = false)]
    public CustomStringValueElement Username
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

    /// <summary>
    /// Read through CustomLongValueElement, so the attribute text is converted with
    /// Convert.ToInt64, and the same holds for maxPoolSize.
    /// </summary>
    [ConfigurationProperty("minPoolSize", IsRequired = false)]
    public CustomLongValueElement MinPoolSize
    {
      get
      {
        return this["minPoolSize"] as CustomLongValueElement;
      }
    }

    [ConfigurationProperty("maxPoolSize", IsRequired = false)]
    public CustomLongValueElement MaxPoolSize
    {
      get
      {
        return this["maxPoolSize"] as CustomLongValueElement;
      }
    }

    #endregion

    /// <summary>
    /// Returns null when "Meldanix.Applications.Portals.ExternalAccess" is not declared or its
    /// handler is another type.
    /// </summary>
    public static ExternalAccessClientConfigSection GetEACSettings()
    {
      return ConfigurationManager.GetSection("Meldanix.Applications.Portals.ExternalAccess") as ExternalAccessClientConfigSection;
    }
  }
}
