using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  /// <summary>
  /// Settings for the document pop integration, built on the shared pop section.
  /// </summary>
  public class DocPopConfigSection : PopConfigSection
  {
    public DocPopConfigSection()
    {
      handler = "Meldanix.Applications.Web.ConfigSections.DocPopConfigSection, Meldanix.Applications.Web";
      tabName = "DocPop";
      parent = "Integrations";
      checkboxName = "protectedencryptDocPop";
      type = "Meldanix.Web.DocPop";
    }

    #region Properties

    /// <summary>
    /// Optional element. It is null when omitted, and Value is false when the value attribute is
    /// missing.
    /// </summary>
    [ConfigurationProperty("disableContextMenu", IsRequired = false)]
    public CustomBoolValueElement DisableContextMenu
    {
      get
      {
        return this["disableContextMenu"] as CustomBoolValueElement;
      }
    }

    /// <summary>
    /// Enables auto-display when a DocPop call returns only 1 document
    /// true = Auto open first (and only) document returned by query
    /// false = Do not auto open first (and only) document returned by query
    /// </summary>
    [ConfigurationProperty("AutoDisplayOneDocument", IsRequired = false)]
    public CustomBoolValueElement AutoDisplayOneDocument
    {
      get
      {
        return this["AutoDisplayOneDocument"] as CustomBoolValueElement;
      }
    }

  #endregion

    /// <summary>
    /// Returns null unless "Meldanix.Web.DocPop" is registered with this type.
    /// </summary>
    public static DocPopConfigSection GetDocPopSettings()
    {
      return ConfigurationManager.GetSection("Meldanix.Web.DocPop") as DocPopConfigSection;
    }
  }
}
