using Meldanix.Logging;
using Meldanix.Logging.Core;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Meldanix.Logging.Configuration
{
	/// <summary>
	/// Represents the internal settings based on the XML Configuration file
	/// </summary>
	public class ClientConfigurationSettings : ICloneable
	{
		private static ClientConfigurationSettings _settings;
		private static ClientConfigurationSettings _defaultSettings;

		private const string _debugFileName = "Meldanix_Logging_Debug";

		/// <summary>
		/// Parse a given registration <paramref name="config"/>, building up a settings object
		/// </summary>
		/// <param name="config">Settings to build the settings from</param>
		public static void SetFromConfigurationSection(ClientConfigurationHandler config)
		{
			var internalSettings = new ClientConfigurationSettings();
			try
			{
				// If we don't have configuration settings then create a default object to get the
				// default values set
				if (config == null)
				{
					// A missing section yields the ConfigurationElement defaults, for example
					// MinCheck 20, MaxSize 10 and MaxFiles 10.
					config = new ClientConfigurationHandler();
				}

				internalSettings.TruncateLogValues = config.TruncateLogValues;

				// Note - SelfDebug goes first
				internalSettings.SelfDebug = config.SelfDebug;
				// A new settings object never has SelfLogPath set at this point, so this branch
				// runs whenever SelfDebug is true.
				if (internalSettings.SelfDebug && string.IsNullOrEmpty(internalSettings.SelfLogPath))
				{
					SetSelfDebug(internalSettings);
				}

				SelfLogUtility.Write("Configuring Routes");
				internalSettings.Routes = ExtractRoutes(config.Routes);
				internalSettings.AuditRoutes = ExtractRoutes(config.AuditRoutes);

				SelfLogUtility.Write("Extracting EventLog settings");
				internalSettings.MeldanixEventLogSettings =
					ExtractEventLogSettings(config.MeldanixEventLog);
				internalSettings.EventLogSource = config.WindowsEventLogging.Source;

				// The current settings are published before the default copy. If anything earlier
				// in the try block throws, the previous settings stay in place, and a null
				// _settings makes the next Settings read try loading again.
				Interlocked.Exchange(ref _settings, internalSettings);
				// Save a copy of the settings as a default instance in case we need to reset back
				// to the default
				Interlocked.Exchange(ref _defaultSettings, internalSettings.Clone() as ClientConfigurationSettings);
			}
			catch (Exception e)
			{
				// The failure goes to both the self log and the Windows event log before being
				// rethrown to the caller.
				string msg = "Exception while initializing Meldanix.Logging configuration section." +
					Environment.NewLine + e.ToString();
				SelfLogUtility.Write(msg);
				EventLogWriter.WriteEntry(msg, EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// The current settings.  When not yet set they are loaded from the
		/// configuration file.
		/// </summary>
		public static ClientConfigurationSettings Settings
		{
			get
			{
				// Two threads can both find null here and both load the section. Each swap is
				// atomic, and the last load wins.
				if (_settings == null)
				{
					// GetSection returns null when the section is absent, and "as" gives null for
					// a section of another type. Both cases fall back to defaults.
					var section = ConfigurationManager.GetSection("Meldanix.Logging") as ClientConfigurationHandler;
					SetFromConfigurationSection(section);
				}

				return _settings;
			}
		}

		/// <summary>
		/// The default settings as loaded from the configuration file.  When not
		/// yet set they are loaded from the configuration file.
		/// </summary>
		public static ClientConfigurationSettings DefaultSettings
		{
			get
			{
				// When the default is missing, this reloads the whole section and also replaces
				// the current settings, discarding any runtime changes.
				if (_defaultSettings == null)
				{
					var section = ConfigurationManager.GetSection("Meldanix.Logging") as ClientConfigurationHandler;
					SetFromConfigurationSection(section);
				}

				return _defaultSettings;
			}
		}

		/// <summary>
		/// The source name to use for any event log entries.
		/// </summary>
		public string EventLogSource { get; set; }

		/// <summary>
		/// The maximum length of a string value to log.
		/// Will truncate any values longer than this
		/// </summary>
		public int TruncateLogValues { get; set; }

		/// <summary>
		/// SelfDebug flag - if true all 'self' logging messages (debug for
		/// logging infrastructure) will be written to a file in the temp
		/// directory.
		/// </summary>
		public bool SelfDebug { get; set; }

		/// <summary>
		/// Stores the path where self debug log messages are written.
		/// </summary>
		public string SelfLogPath { get; set; }

		/// <summary>
		/// The collection of route definitions.
		/// </summary>
		/// <remarks>
		/// The first key is the route name or provider.  The second key is the
		/// the property name.  The value is the property value.
		/// </remarks>
		public Dictionary<string, Dictionary<string, string>> Routes { get; set; }

		/// <summary>
		/// The collection of audit route definitions.
		/// </summary>
		/// <remarks>
		/// The first key is the route name or provider.  The second key is the
		/// the property name.  The value is the property value.
		/// </remarks>
		public Dictionary<string, Dictionary<string, string>> AuditRoutes { get; set; }

		public MeldanixEventLogSettings MeldanixEventLogSettings { get; set; }

		/// <summary>
		/// Converts a collection of configuration file route definitions into
		/// a simple object model to use for route analysis.
		/// </summary>
		/// <param name="routes">
		/// The configuration file representation of the route settings.
		/// </param>
		private static Dictionary<string, Dictionary<string, string>> ExtractRoutes(RoutesCollection routes)
		{
			var result = new Dictionary<string, Dictionary<string, string>>();

			foreach (RouteDefinition route in routes)
			{
				var props = new Dictionary<string, string>();

				foreach (KeyValueConfigurationElement prop in route)
				{
					props.Add(prop.Key, prop.Value);
				}

				// Dictionary.Add throws on a repeated route name or property key. Keys use the
				// default case-sensitive comparer.
				result.Add(route.Name, props);
			}
			return result;
		}

		/// <summary>
		/// This mirrors MeldanixEventLogSettings.CreateFromConfigElement. A new property must be
		/// added to both methods.
		/// </summary>
		private static MeldanixEventLogSettings ExtractEventLogSettings(MeldanixEventLogElement element)
		{
			return new MeldanixEventLogSettings
			{
				Override = element.Override,
				Location = element.Location,
				MinCheck = element.MinCheck,
				MaxSize = element.MaxSize,
				MaxFiles = element.MaxFiles
			};
		}

		/// <summary>
		/// Reset the Settings back to the original settings.
		/// </summary>
		/// <remarks>
		/// This is done by setting a copy of the default settings as the current
		/// settings.  When the default settings are not set they're loaded using
		/// the configuration file.
		/// </remarks>
		public static void ResetToDefault()
		{
			SelfLogUtility.Write("Resetting Settings to the default settings.");
			// Create a copy of the default and set it as the current and restore it
			Interlocked.Exchange(ref _settings, DefaultSettings.Clone() as ClientConfigurationSettings);
		}

		/// <summary>
		/// Creates a copy of the settings.
		/// </summary>
		public object Clone()
		{
			SelfLogUtility.Write("Cloning Settings Object");
			// This is a deep copy of the route dictionaries and the event log settings, so
			// changing a clone never changes the stored default. It requires Routes, AuditRoutes
			// and MeldanixEventLogSettings to be non-null, which SetFromConfigurationSection always
			// ensures. A new property must be copied here too.
			var newConfig = new ClientConfigurationSettings
			{
				AuditRoutes = new Dictionary<string, Dictionary<string, string>>(),
				Routes = new Dictionary<string, Dictionary<string, string>>(),
				EventLogSource = this.EventLogSource,
				MeldanixEventLogSettings = new MeldanixEventLogSettings
				{
					Location = this.MeldanixEventLogSettings.Location,
					MaxFiles = this.MeldanixEventLogSettings.MaxFiles,
					MaxSize = this.MeldanixEventLogSettings.MaxSize,
					MinCheck = this.MeldanixEventLogSettings.MinCheck,
					Override = this.MeldanixEventLogSettings.Override
				},
				TruncateLogValues = this.TruncateLogValues,
				SelfDebug = this.SelfDebug,
				SelfLogPath = this.SelfLogPath
			};

			foreach (var kvp in this.AuditRoutes)
			{
				newConfig.AuditRoutes[kvp.Key] = new Dictionary<string, string>(kvp.Value);
			}

			foreach (var kvp in this.Routes)
			{
				newConfig.Routes[kvp.Key] = new Dictionary<string, string>(kvp.Value);
			}

			return newConfig;
		}

		/// <summary>
		/// Configures Serilog's SelfLog to output to a file in the temp directory
		/// </summary>
		private static void SetSelfDebug(ClientConfigurationSettings settings)
		{
			string appname = GetApplicationName();

			// Failures while creating the debug file are ignored.
			try
			{
				// Set the selflog location and enable
				settings.SelfLogPath = Path.Combine(LoggingUtils.GetTempDirectory(string.Empty), _debugFileName + "_" + DateTime.UtcNow.ToString("yyyy_MM_dd_HH_mm_ss_ffff", CultureInfo.InvariantCulture)) + "_" + appname + ".txt";

				// The writer is wrapped as synchronized so SelfLog can be written from several
				// threads. If CreateText fails, SelfLogPath keeps the path but SelfLog is not
				// enabled here.
				global::Serilog.Debugging.SelfLog.Enable(TextWriter.Synchronized(File.CreateText(settings.SelfLogPath)));
				SelfLogUtility.Write("Serilog SelfLog enabled.");
			}
			catch { }
		}

		/// <summary>
		/// Attempts to read the application name from the environment and then
		/// the assembly.
		/// </summary>
		private static string GetApplicationName()
		{
			#region Get Appname

			string appname = string.Empty;

			try
			{
				// first priority: environment -- works within w3wp
				appname = Environment.GetEnvironmentVariable("APP_POOL_ID", EnvironmentVariableTarget.Process);
			}
			catch { }

			// second level: try executable
			if (string.IsNullOrEmpty(appname))
			{
				// second priority: AppDomain.CurrentDomain -- works on client
				try
				{
					if (!string.IsNullOrEmpty(AppDomain.CurrentDomain.FriendlyName))
					{
						appname = AppDomain.CurrentDomain.FriendlyName;
					}
				}
				catch { }

				// third priority: ASM
				if (string.IsNullOrEmpty(appname))
				{
					// GetExecutingAssembly is the assembly holding this code, not the host
					// application.
					appname = Assembly.GetExecutingAssembly().GetName().Name;
				}
			}
			#endregion

			return appname;
		}
	}

	/// <summary>
	/// Represents the XML configuration elements for the EventLog target when
	/// using Meldanix.Logging with Windows.
	/// </summary>
	public class MeldanixEventLogElement : ConfigurationElement
	{
		/// <summary>
		/// Determines if the targets are enabled and defined via code (runtime), not via config file.
		/// </summary>
		[ConfigurationProperty("override", DefaultValue = false)]
		public bool Override
		{
			get
			{
				return (bool)this["override"];
			}
		}

		/// <summary>
		/// The location of the Windows Event Log that is configured within Event Viewer (Windows).
		/// </summary>
		[ConfigurationProperty("location")]
		public string Location
		{
			get
			{
				return (string)this["location"];
			}
		}

		/// <summary>
		/// The amount of messages in the Buffer to be logged before the messages are logged to the configured Event Log
		/// </summary>
		[ConfigurationProperty("minCheck", DefaultValue = 20)]
		public int MinCheck
		{
			get
			{
				return (int)this["minCheck"];
			}
		}

		/// <summary>
		/// The maximum amount of bytes the choosen Event Log is allowed to use (in Megabytes). After this size is reached, a new log file will be created if maxFiles hasn't been reached.
		/// </summary>
		[ConfigurationProperty("maxSize", DefaultValue = 10L)]
		public long MaxSize
		{
			get
			{
				return (long)this["maxSize"];
			}
		}

		/// <summary>
		/// The maximum amount of Event Logs that can be created. After this limit is reached, the last Event Log will be overwritten with log messages.
		/// </summary>
		[ConfigurationProperty("maxFiles", DefaultValue = 10L)]
		public long MaxFiles
		{
			get
			{
				return (long)this["maxFiles"];
			}
		}
	}

	/// <summary>
	/// Represents the settings for buffering messages and configuring the location of the log files when using MeldanixLog
	/// </summary>
	public class MeldanixEventLogSettings
	{
		/// <summary>
		/// Determines if the targets are enabled and defined via code (runtime), not via config file.
		/// </summary>
		public bool Override { get; set; }

		/// <summary>
		/// The location of the Windows Event Log that is configured within Event Viewer (Windows).
		/// </summary>
		public string Location { get; set; }

		/// <summary>
		/// The amount of messages in the Buffer to be logged before the messages are logged to the configured Event Log
		/// </summary>
		public int MinCheck { get; set; }

		/// <summary>
		/// The maximum amount of bytes the choosen Event Log is allowed to use (in Megabytes). After this size is reached, a new log file will be created if maxFiles hasn't been reached.
		/// </summary>
		public long MaxSize { get; set; }

		/// <summary>
		/// The maximum amount of Event Logs that can be created. After this limit is reached, the last Event Log will be overwritten with log messages.
		/// </summary>
		public long MaxFiles { get; set; }

		/// <summary>
		/// Creates a <see cref="MeldanixEventLogSettings"/> from a configuration element
		/// </summary>
		public static MeldanixEventLogSettings CreateFromConfigElement(MeldanixEventLogElement element)
		{
			return new MeldanixEventLogSettings
			{
				Override = element.Override,
				Location = element.Location,
				MinCheck = element.MinCheck,
				MaxSize = element.MaxSize,
				MaxFiles = element.MaxFiles
			};
		}
	}

	/// <summary>
	/// Represents a logging route definition.
	/// </summary>
	/// <remarks>
	/// The name of the route is the route definition's name, while all
	/// sub-elements are the key name and value of the key.
	/// </remarks>
	public class RouteDefinition : ConfigurationElementCollection
	{
		/// <summary>
		/// The name of the element in the configuration file.
		/// </summary>
		[ConfigurationProperty("name", IsRequired = true)]
		public string Name
		{
			get
			{
				return (string)this["name"];
			}
		}

		/// <summary>
		/// Create a new configuration element
		/// </summary>
		protected override ConfigurationElement CreateNewElement()
		{
			// The config reader overwrites this placeholder key and value with the attributes of
			// each element.
			return new KeyValueConfigurationElement("key", string.Empty);
		}

		/// <summary>
		/// Retrieve the key of a configuration element
		/// </summary>
		/// <param name="element">The element that needs the key</param>
		/// <returns>The key for the element</returns>
		protected override object GetElementKey(ConfigurationElement element)
		{
			// Property entries inside a route are keyed by their Key, so the collection treats two
			// entries with the same key as one.
			return ((KeyValueConfigurationElement)element).Key;
		}
	}

	/// <summary>
	/// Represents multiple routes collection from the configuration file.
	/// </summary>
	public class RoutesCollection : ConfigurationElementCollection
	{
		/// <summary>
		/// Creates a new configuration element within the collection.
		/// </summary>
		/// <returns>A new configuration element</returns>
		protected override ConfigurationElement CreateNewElement()
		{
			return new RouteDefinition();
		}

		/// <summary>
		/// Retrieves the key (name) from a configuration element.
		/// </summary>
		/// <param name="element">The element that needs the key.</param>
		/// <returns>The key for the element.</returns>
		protected override object GetElementKey(ConfigurationElement element)
		{
			// Routes are keyed by name, matching the outer key of Routes and AuditRoutes.
			return ((RouteDefinition)element).Name;
		}
	}

	/// <summary>
	/// Represents the XML configuration elements for writing to the Windows
	/// Event Log.
	/// </summary>
	public class WindowsEventLoggingElement : ConfigurationElement
	{
		/// <summary>
		/// The source name to use for event log entries
		/// </summary>
		[ConfigurationProperty("sourcename", IsRequired = true)]
		public string Source
		{
			get
			{
				// The "as" cast yields null instead of throwing when the value is not a string.
				return this["sourcename"] as string;
			}
		}
	}
}
