using System.Configuration;
using System.Web.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  /// <summary>
  /// Base class carrying the metadata for the configuration page tabs. Subclasses set these fields
  /// in their constructors.
  /// </summary>
  public class CustomConfigSection: ConfigurationSection
  {
    #region Properties

    protected string handler = string.Empty;

    protected string tabName = string.Empty;

    /// <summary>
    /// Defines the parent tab to this SubTab
    /// </summary>
    protected string parent = string.Empty;

    /// <summary>
    /// this is the option name that will appear on the configuration page
    /// </summary>
    protected string checkboxName = string.Empty;

    /// <summary>
    /// The section name used with GetSection. It must match the name registered in the
    /// configuration file.
    /// </summary>
    protected string type = string.Empty;

    public string Handler
    {
      get
      {
        return handler;
      }
    }

    public string TabName
    {
      get
      {
        return tabName;
      }
    }

    public string Parent
    {
      get
      {
        return parent;
      }
    }

    public string CheckboxName
    {
      get
      {
        return checkboxName;
      }
    }

    public string Type
    {
      get
      {
        return type;
      }
    }

    #endregion
  }
}
