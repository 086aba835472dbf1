using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Meldanix.Core.ERS.Data;

using Meldanix.Logging;

namespace Meldanix.Core.ERS
{
  /// <summary>
  /// Configuration information on how the event relay service needs to operate
  /// </summary>
  public class ERSConfig
  {
    /// <summary>
    /// Maps each mode to its service display name and plugin assembly file name; every
    /// ERSServerMode value used must have an entry or the lookups throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<ERSServerMode, Tuple<string, string>> _map;

    public const int DocumentsPerDocumentQuery = 50;

    static ERSConfig()
    {
      _map = new Dictionary<ERSServerMode, Tuple<string, string>>()
      {
        { ERSServerMode.Default, Tuple.Create("Meldanix Event Relay Server (Default)", "Meldanix.Core.ERS.dll") },
        { ERSServerMode.Idol, Tuple.Create("Meldanix Event Relay Server (IDOL)", "Meldanix.Core.FullText.IDOL.dll") },
        { ERSServerMode.ThirdPartyEcm, Tuple.Create("Meldanix Event Relay Server (ThirdPartyECM)", "Meldanix.Integrations.TPE.dll") }
      };
    }

    /// <summary>
    /// Unparseable mode strings fall back to the Default display name instead of failing, unlike
    /// loadFromNvc which rejects them.
    /// </summary>
    public static string GetServiceDisplayNameFromMode(string mode)
    {
      ERSServerMode ersMode;
      if(!Enum.TryParse(mode, out ersMode))
      {
        ErrorViewerWriter.Write(-1, string.Format("Invalid mode, '{0}', specified in configuraiton. falling back to Default.", mode), Microsoft.Extensions.Logging.LogLevel.Error);
        return _map[ERSServerMode.Default].Item1;
      }

      return _map[ersMode].Item1;
    }

    /// <summary>
    /// The servers that will receive events
    /// </summary>
    public IList<ERSServerInfo> ServerInfo { get; set; }

    /// <summary>
    /// The ERS operating mode.
    /// </summary>
    public ERSServerMode Mode { get; set; }

    /// <summary>
    /// The datasource to connect to.
    /// </summary>
    public string DataSource { get; set; }

    /// <summary>
    /// The user account to run events as.
    /// </summary>
    public string ServiceUser { get; set; }

    /// <summary>
    /// The password of the user account.
    /// </summary>
    public string ServicePassword { get; set; }

    /// <summary>
    /// Number of seconds between polls.
    /// </summary>
    public virtual int PollingInterval { get; set; }
    /// <summary>
    /// Number of minutes between history cleanups.
    /// </summary>
    public int CleanupSchedule { get; set; }

    /// <summary>
    /// Get the name of the service.
    /// </summary>
    public string ServiceName
    {
      get {return _map[Mode].Item1; }
    }

    /// <summary>
    /// The plugin is expected in the same directory as this assembly.
    /// </summary>
    public string PluginAssembly
    {
      get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + _map[Mode].Item2; }
    }
    /// <summary>
    /// Service concurrency
    /// </summary>
    public int Concurrency { get; set; }
    /// <summary>
    /// decides whether or not to use C data blocks.
    /// </summary>
    public bool UseCDataBlocks { get; set; }
  }
}
