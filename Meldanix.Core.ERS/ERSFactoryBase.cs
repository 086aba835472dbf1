/*
 * Builds the service configuration from app settings and creates the plugin factory for the
 * configured mode. GetFactory parses the settings through loadFromNvc, derives a plugin name from
 * the mode's assembly file, creates the matching subclass and only then attaches the config.
 * Subclasses supply the message generator, data access, clients and an optional hosting step.
 * Failures are logged and rethrown, so a bad configuration stops startup.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.Messaging;

using Meldanix.Logging;

namespace Meldanix.Core.ERS
{
  public abstract class ERSFactoryBase
  {
    /// <summary>
    /// Assigned after Activator builds the subclass, so it is still null inside a subclass
    /// constructor.
    /// </summary>
    public ERSConfig Config
    {
      get; 
      private set;
    }

    public static ERSFactoryBase GetFactory(NameValueCollection appSettings)
    {
      ERSFactoryBase factory = null;
      try
      {
        ERSConfig config = loadFromNvc(appSettings);
        // Single throws if the plugin exports none or more than one direct subclass; the subclass
        // needs a public parameterless constructor for Activator.
        // Every plugin is built into this one assembly: the plugin's factory is the subclass in the
        // namespace that the plugin assembly is named after, among the assembly's types that load.
        string plugin = System.IO.Path.GetFileNameWithoutExtension(config.PluginAssembly.Replace('\\', '/'));
        // Example: in Default mode the file Meldanix.Core.ERS.dll gives the name
        // Meldanix.Core.ERS, and DefaultFactory's namespace Meldanix.Core.ERS.MessageGenerator
        // starts with it. Backslashes are turned into slashes so the file name is extracted with
        // either separator style.
        factory = (ERSFactoryBase)Activator.CreateInstance(Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes(typeof(ERSFactoryBase).Assembly).Single(t => t.BaseType == typeof(ERSFactoryBase) && t.Namespace.StartsWith(plugin)));
        factory.Config = config;

      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
        throw;
      }
      return factory;
    }

    public abstract IMessageGenerator GetGenerator(ERSConfig config);
    public abstract ERSDataAccessBase GetDataAccess(string dsname);
    public abstract IList<IERSClient> GetClients(ERSConfig config);
    /// <summary>
    /// Called once from EventRelayService.Start, after the producer starts and before polling
    /// begins; the base version does nothing.
    /// </summary>
    public virtual void HostService(ERSConfig config) { }

    /// <summary>
    /// A missing key reads as null, which every TryParse here rejects, so mode, pollingInterval,
    /// cleanupSchedule, concurrency and useCDataBlocks are required. The user, password and data
    /// source may be absent and then stay null. ServerInfo is left unset.
    /// </summary>
    private static ERSConfig loadFromNvc(NameValueCollection appSettings)
    {
      try
      {
        string serviceUser = appSettings["serviceUser"];
        string servicePassword = appSettings["servicePassword"];
        string datasource = appSettings["dataSource"];

        ERSServerMode mode;
        // Names match case-sensitively, so Idol parses but idol does not.
        if (!Enum.TryParse(appSettings["mode"], out mode))
        {
          throw new ConfigurationErrorsException("The mode '" + appSettings["mode"] + "' is not supported. Please check your configuration and restart the Event Relay Server.");
        }
        

        int pollingInterval;
        if (!int.TryParse(appSettings["pollingInterval"], out pollingInterval))
        {
          throw new ApplicationException("Invalid polling interval specified in application configuration file.");
        }

        int cleanupSchedule;
        if (!int.TryParse(appSettings["cleanupSchedule"], out cleanupSchedule))
        {
          throw new ApplicationException("Invalid cleanup schedule specified in application configuration file.");
        }

        int concurrency;
        if (!int.TryParse(appSettings["concurrency"], out concurrency))
        {
          throw new ApplicationException("Invalid concurrency count specified in application configuration file.");
        }

        bool useCDataBlocks;
        // Accepts true or false in any letter case; values such as 1 or yes fail.
        if (!bool.TryParse(appSettings["useCDataBlocks"], out useCDataBlocks))
        {
          throw new ApplicationException("Use CData Blocks setting cannot be read from application configuration file.");
        }

        return new ERSConfig
        {
          CleanupSchedule = cleanupSchedule,
          Mode = mode,
          ServicePassword = servicePassword,
          ServiceUser = serviceUser,
          DataSource = datasource,          
          Concurrency = concurrency,
          PollingInterval = pollingInterval,
          UseCDataBlocks = useCDataBlocks
        };
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(-1, "Failed to start due to an unrecoverable error.", Microsoft.Extensions.Logging.LogLevel.Error);
        ErrorViewerWriter.Write(e);
        throw;
      }
    }
  }
}
