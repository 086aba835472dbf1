/*
 * Pairs a ConnectionStringSettings entry (name, provider, connection string) with a separate
 * display text and the extra options text, all fixed at construction.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConnectionStrings
{
  public class OnbaseConnectionString
  {
    #region Properties
    public ConnectionStringSettings Settings { get; private set; }
    public string AdditionalOptions { get; private set; }
    /// <summary>
    /// Kept apart from the connection string; the builders here store a copy with the password
    /// replaced by asterisks.
    /// </summary>
    public string DisplayString { get; private set; }
    #endregion

    public OnbaseConnectionString(string name, string provider, string connectionString, string displayString)
    {
      Settings = new ConnectionStringSettings();
      Settings.Name = name;
      Settings.ProviderName = provider;
      Settings.ConnectionString = connectionString;
      DisplayString = displayString;
      AdditionalOptions = string.Empty;
    }

    public OnbaseConnectionString(string name, string provider, string connectionString, string displayString, string options)
      : this(name, provider, connectionString, displayString)
    {
      AdditionalOptions = options;
    }

    public override string ToString()
    {
      // Returns only the entry name, so the connection string and its password stay out of
      // ToString text.
      return Settings.Name;
    }
  }
}
