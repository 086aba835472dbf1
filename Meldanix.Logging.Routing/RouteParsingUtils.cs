/*
 * Turns flat key/value logging settings into routes. Configuration keys under a section are
 * grouped by route name, and each route's settings are parsed into RouteOptions: level bounds,
 * profile filters, an IP masking flag, and Serilog configuration pairs. Shortcut keys such as
 * Console, Http, File, Splunk, DurableHttp and EventLog expand into "using:" and "write-to:"
 * entries that name sinks and their arguments. Any other key passes through only when
 * AllowUnknownKeys is present. Helpers also compute the lowest minimum level across routes and
 * build a readable startup summary.
 */
using Meldanix.Logging.Configuration;
using Meldanix.Logging.Core;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Serilog;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;


namespace Meldanix.Logging.Routing
{
	public static class RouteParsingUtils
	{
		/// <summary>
		/// Resolves to the three-argument overload with no event log source and the default
		/// truncation length of 2048.
		/// </summary>
		public static List<IRoute> CreateRoutesFromConfig(Dictionary<string, Dictionary<string, string>> config)
		{
			return CreateRoutesFromConfig(config, null);
		}

		public static List<IRoute> CreateRoutesFromConfig(Dictionary<string, Dictionary<string, string>> config, string defaultEventLogSource = null, int truncateLogValues = 2048)
		{
			var routes = new List<IRoute>();
			// Each dictionary key becomes a route name, and every route gets the same truncation
			// length, set after parsing.
			foreach (var routeConfig in config)
			{
				RouteOptions options = ParseConfig(routeConfig.Value, defaultEventLogSource);
				options.TruncateLogValues = truncateLogValues;
				routes.Add(new Route(routeConfig.Key, options));
			}

			return routes;
		}

		/// <summary>
		/// Extracts the route configurations from the app configuration file.
		/// </summary>
		/// <param name="appConfiguration">The app configuration to parse: ex) Startup.Configuration</param>
		/// <param name="sectionName">The Meldanix configuration section name to parse: ex) Meldanix.Logging:Routes</param>
		public static Dictionary<string, Dictionary<string, string>> GetRouteDictionaryFromConfig(this IConfiguration appConfiguration, string sectionName)
		{
			IEnumerable<KeyValuePair<string, string>> section = appConfiguration.GetSection(sectionName).AsEnumerable();

			var config = new Dictionary<string, Dictionary<string, string>>();
			if (section == null) return config;
			foreach (KeyValuePair<string, string> itemPair in section)
			{
				// AsEnumerable also yields entries for the sections themselves, which carry null
				// values; skipping these leaves only actual settings.
				if (itemPair.Value == null) continue;

				// A full key looks like "Meldanix.Logging:Routes:Main:minimum-level". Splitting
				// into at most four parts gives route "Main" and setting "minimum-level", and
				// keeps any further colons inside the setting name. This assumes sectionName has
				// exactly one colon.
				var items = itemPair.Key.Split(s_separator, 4);
				// Keys with fewer than four parts, or with an empty setting name, are ignored.
				if (items.Length == 4 && !string.IsNullOrEmpty(items[3]))
				{
					if (!config.ContainsKey(items[2]))
					{
						config.Add(items[2], new Dictionary<string, string>());
					}
					// Add throws if the same setting name appears twice for one route.
					config[items[2]].Add(items[3], itemPair.Value);
				}
			}
			return config;
		}

		/// <summary>
		/// Splits a comma list, trims each entry, and strips a trailing "-profile" suffix
		/// (case-sensitive), adding non-empty names to the caller's set. For example, "dev-profile,
		/// prod," adds "dev" and "prod". Null or empty input adds nothing.
		/// </summary>
		public static void ExtractProfileList(string source, HashSet<string> profiles)
		{
			if (string.IsNullOrEmpty(source))
			{
				return;
			}
			foreach (string profileString in source.Split(new char[] { ',' }))
			{
				string profile = profileString.Trim();
				if (profile.EndsWith("-profile"))
				{
					profile = profile.Substring(0, profile.Length - "-profile".Length);
				}
				if (!string.IsNullOrEmpty(profile))
				{
					profiles.Add(profile);
				}
			}
		}

		public static LogLevel ParseLevel(string levelString, LogLevel defaultLevel)
		{
			if (!string.IsNullOrEmpty(levelString))
			{
				// Enum.TryParse is case-sensitive, so the text is lowercased and then title-cased
				// first: "WARNING" becomes "Warning". If no LogLevel name matches, Serilog level
				// names are tried and the number is cast. So "verbose" (0) becomes Trace, and
				// "fatal" (5) becomes Critical.
				if (Enum.TryParse(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(levelString.ToLower()), out LogLevel level))
				{
					return level;
				}
				if(Enum.TryParse(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(levelString.ToLower()), out global::Serilog.Events.LogEventLevel Serilevel))
				{
					return (LogLevel)Serilevel;
				}

			}
			// Null, empty or unrecognised text leaves the caller's default.
			return defaultLevel;
		}

		/// <summary>
		/// With no default event log source, an EventLog shortcut that has no value of its own gets
		/// a null source.
		/// </summary>
		public static RouteOptions ParseConfig(IEnumerable<KeyValuePair<string, string>> routeConfig)
		{
			return ParseConfig(routeConfig, null);
		}

		public static RouteOptions ParseConfig(IEnumerable<KeyValuePair<string, string>> routeConfig,
		  string defaultEventLogSource)
		{
			// These defaults apply when the route gives no level: Information up to Critical.
			LogLevel minimumLevel = LogLevel.Information;
			LogLevel maximumLevel = LogLevel.Critical;
			var includedProfiles = new HashSet<string>();
			var excludedProfiles = new HashSet<string>();

			bool disableIPAddressMasking = false;

			var serilogPairs = new Dictionary<string, string>();
			var skippedPairs = new Dictionary<string, string>();

			// The format and the AllowUnknownKeys flag are read from the whole route before the
			// loop, so those keys take effect wherever they sit among the others.
			string format = GetFormatForRoute(routeConfig);

			bool allowUnknownKeys = AllowUnknownKeys(routeConfig);

			foreach (KeyValuePair<string, string> pair in routeConfig)
			{
				// Options
				if (string.Equals("minimum-level", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					// An unparsable level keeps the current value instead of failing.
					minimumLevel = ParseLevel(pair.Value, minimumLevel);
				}
				else if (string.Equals("maximum-level", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					maximumLevel = ParseLevel(pair.Value, maximumLevel);
				}
				else if (string.Equals("include-profiles", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					ExtractProfileList(pair.Value, includedProfiles);
				}
				else if (string.Equals("exclude-profiles", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					ExtractProfileList(pair.Value, excludedProfiles);
				}
				else if (string.Equals("DisableIPAddressMasking", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					// Boolean.Parse throws for anything but "true" or "false", so an invalid value
					// stops parsing of the whole route.
					disableIPAddressMasking = Boolean.Parse(pair.Value);
				}
				// Console Shortcut
				else if (string.Equals("Console", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					// The Console value itself is ignored. A formatter is set only for the Text or
					// JSON formats; "default" and Minimal (null) leave the console sink's own
					// output.
					serilogPairs["using:Console"] = "Serilog.Sinks.Console";
					serilogPairs["write-to:Console"] = "value";
					if (!string.IsNullOrEmpty(format) && !string.Equals(format, DEFAULT, StringComparison.Ordinal))
					{
						serilogPairs["write-to:Console.formatter"] = format;
					}
				}
				// HTTP Shortcut
				else if (string.Equals("Http", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					serilogPairs["using:Http"] = "Serilog.Sinks.Http";
					// %NAME% tokens in the URI are replaced from the process environment.
					// Formatters are named as "FullName, AssemblyName" type references.
					serilogPairs["write-to:Http.requestUri"] = Environment.ExpandEnvironmentVariables(pair.Value);
					serilogPairs["write-to:Http.textFormatter"] = typeof(MeldanixCompactJsonFormatter).GetNameAndAssembly();
					serilogPairs["write-to:Http.batchFormatter"] = typeof(UnlimitedDefaultBatchFormatter).GetNameAndAssembly();
				}
				// EventLog Shortcut
				else if (string.Equals("MeldanixLog", pair.Key, StringComparison.OrdinalIgnoreCase) || string.Equals("EventLog", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					serilogPairs["using:MeldanixEventLogger"] = typeof(MeldanixEventLogger).GetAssemblyName();
					// MeldanixLog and EventLog write the same entries, so the later key wins. An
					// empty value or the literal "value" falls back to the default source, which
					// may be null.
					serilogPairs["write-to:MeldanixEventLogger.source"] = string.IsNullOrEmpty(pair.Value) || string.Equals(pair.Value, "value", StringComparison.OrdinalIgnoreCase) ? defaultEventLogSource : pair.Value;
				}
				else if (!string.Equals("OutputFormat", pair.Key, StringComparison.OrdinalIgnoreCase) &&
								 !string.Equals("NoHttpSizeLimit", pair.Key, StringComparison.OrdinalIgnoreCase) &&
								 !string.Equals("CompactHttpFormat", pair.Key, StringComparison.OrdinalIgnoreCase) &&
								 !HandleSplunkKeys(pair, serilogPairs) &&
								 !HandleFileKeys(pair, serilogPairs, format) &&
								 !HandleDurableHttpKeys(pair, serilogPairs, routeConfig) &&
						      !string.Equals("AllowUnknownKeys", pair.Key, StringComparison.OrdinalIgnoreCase))
				{
					// This branch is reached only when no handler claimed the key. OutputFormat,
					// NoHttpSizeLimit, CompactHttpFormat and AllowUnknownKeys are consumed
					// silently. The Splunk, File and DurableHttp helpers add their entries as a
					// side effect and return true when they recognise the key.
					if (allowUnknownKeys)
					{
						serilogPairs[pair.Key] = pair.Value;
					}
					else
					{
						skippedPairs[pair.Key] = pair.Value;
					}
				}
			}

			// Skipped keys are reported once through SelfLog and are also returned in
			// SkippedPairs.
			if (skippedPairs.Any())
			{
				var skippedKeys = string.Join(", ", skippedPairs.Select(kvp => kvp.Key));
				SelfLogUtility.Write("The following keys were found but not used due to not enabling AllowUnknownKeys: " + skippedKeys);
			}

			return new RouteOptions()
			{
				MinimumLevel = minimumLevel,
				MaximumLevel = maximumLevel,
				IncludedProfiles = includedProfiles,
				ExcludedProfiles = excludedProfiles,
				DisableIPAddressMasking = disableIPAddressMasking,
				SerilogPairs = serilogPairs,
				SkippedPairs = skippedPairs
			};
		}

		/// <summary>
		/// Claims the DurableHttp, DurableBufferPath and DurableBufferRollingInterval keys. The
		/// interval key adds nothing itself, because ParseBufferPathFormat reads it from the whole
		/// route when the path key is handled. Returns false for any other key so the caller tries
		/// the next handler.
		/// </summary>
		private static bool HandleDurableHttpKeys(KeyValuePair<string, string> pair, Dictionary<string, string> pairs, IEnumerable<KeyValuePair<string, string>> routeConfig)
		{

			//Handle DurableHttpUsingTimeRolledBuffers Sink
			if (string.Equals("DurableHttp", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["using:DurableHttpUsingTimeRolledBuffers"] = "Serilog.Sinks.Http";
				pairs["write-to:DurableHttpUsingTimeRolledBuffers.requestUri"] = Environment.ExpandEnvironmentVariables(pair.Value);
				pairs["write-to:DurableHttpUsingTimeRolledBuffers.textFormatter"] = typeof(MeldanixCompactJsonFormatter).GetNameAndAssembly();
				pairs["write-to:DurableHttpUsingTimeRolledBuffers.batchFormatter"] = typeof(UnlimitedDefaultBatchFormatter).GetNameAndAssembly();
			}
			else if (string.Equals("DurableBufferPath", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["write-to:DurableHttpUsingTimeRolledBuffers.bufferPathFormat"] = ParseBufferPathFormat(pair.Value, routeConfig);
			}
			else if (!string.Equals("DurableBufferRollingInterval", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			return true;
		}

		private static string ParseBufferPathFormat(string path, IEnumerable<KeyValuePair<string, string>> routeConfig)
		{

			// When the key is absent, FirstOrDefault gives a default pair whose Value is null,
			// hence the fallback to Date.
			string interval = routeConfig.FirstOrDefault(kvp =>
				kvp.Key.Equals("DurableBufferRollingInterval", StringComparison.OrdinalIgnoreCase)).Value ?? "Date";

			// The interval must exactly match Date, Hour or HalfHour, including case; anything
			// else becomes Date.
			interval = rollOverIntervalList.Any(s => s.Equals(interval)) ? interval : "Date";

			var pathArray = path.Split('.');
			// Inserts the interval token before the last extension: with Hour, "logs/buffer.json"
			// becomes "logs/buffer{Hour}.json".
			path = string.Join(".", pathArray, 0, pathArray.Length - 1) + "{" + interval + "}." + pathArray.LastOrDefault();

			return path;
		}

		/// <summary>
		/// Maps each Splunk key to one EventCollector argument. Only the Splunk key adds the
		/// "using:" entry naming the assembly of the EventCollector extension. Splunk supplies the
		/// collector URL, while SplunkHost overrides the events' host field.
		/// </summary>
		public static bool HandleSplunkKeys(KeyValuePair<string, string> pair, Dictionary<string, string> pairs)
		{
			//Handle Splunk Sink
			if (string.Equals("Splunk", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["using:EventCollector"] = typeof(global::Serilog.MeldanixSplunkLoggingConfigurationExtensions).GetAssemblyName();
				pairs["write-to:EventCollector.splunkHost"] = pair.Value;
			}
			else if (string.Equals("SplunkToken", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["write-to:EventCollector.eventCollectorToken"] = pair.Value;
			}
			else if (string.Equals("SplunkHost", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["write-to:EventCollector.host"] = pair.Value;
			}
			else if (string.Equals("SplunkSourceType", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["write-to:EventCollector.sourceType"] = pair.Value;
			}
			else if (string.Equals("SplunkIndex", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["write-to:EventCollector.index"] = pair.Value;
			}
			else if (string.Equals("SplunkSource", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["write-to:EventCollector.source"] = pair.Value;
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Claims the File keys and returns false for others. Here a "default" format becomes the
		/// compact JSON formatter, unlike the console shortcut, while Minimal (null) writes no
		/// formatter entry.
		/// </summary>
		public static bool HandleFileKeys(KeyValuePair<string, string> pair, Dictionary<string, string> pairs, string formatter)
		{

			if (string.Equals(formatter, DEFAULT, StringComparison.Ordinal))
			{
				formatter = typeof(Meldanix.Logging.Serilog.MeldanixCompactJsonFormatter).GetNameAndAssembly();
			}

			// File Shortcut
			if (string.Equals("File", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["using:File"] = "Serilog.Sinks.File";
				pairs["write-to:File.path"] = Environment.ExpandEnvironmentVariables(pair.Value);
				if (!string.IsNullOrEmpty(formatter))
				{
					pairs["write-to:File.formatter"] = formatter;
				}
				// Every File shortcut opens the file in shared mode.
				pairs["write-to:File.shared"] = "true";
			}
			// File Shortcut Daily Roll Over
			else if (string.Equals("FileRollInterval", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				pairs["write-to:File.rollingInterval"] = pair.Value;
			}
			// File Shortcut Multiple Roll Over via File Size
			else if (string.Equals("FileRollOnSize", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				// Only "false", in any case, disables size-based rolling; any other value,
				// including empty, enables it.
				if (string.Equals(pair.Value, "false", StringComparison.OrdinalIgnoreCase))
				{
					pairs["write-to:File.rollOnFileSizeLimit"] = "false";
				}
				else
				{
					pairs["write-to:File.rollOnFileSizeLimit"] = "true";
				}
			}
			// File Shortcut Number of Files
			else if (string.Equals("FileCountLimit", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				string fileCountLimit = null;
				// Empty, whitespace, or the exact text "value" stores a null argument, so the key
				// is still present but has no value.
				if (!string.IsNullOrWhiteSpace(pair.Value) && !string.Equals(pair.Value, "value")
				  )
				{
					fileCountLimit = pair.Value;
				}
				pairs["write-to:File.retainedFileCountLimit"] = fileCountLimit;
			}
			// File Shortcut Number of Bytes per File
			else if (string.Equals("FileByteLimit", pair.Key, StringComparison.OrdinalIgnoreCase))
			{
				string fileByteLimit = null;
				// Uses the same rule as FileCountLimit.
				if (!string.IsNullOrWhiteSpace(pair.Value) && !string.Equals(pair.Value, "value")
				  )
				{
					fileByteLimit = pair.Value;
				}
				pairs["write-to:File.fileSizeLimitBytes"] = fileByteLimit;
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Resolves OutputFormat from the first matching key. Text and JSON give formatter type
		/// references, Minimal gives null, and a missing key or any other value gives "default",
		/// which each sink handler interprets for itself.
		/// </summary>
		public static string GetFormatForRoute(IEnumerable<KeyValuePair<string, string>> routeConfig)
		{
			var format = routeConfig.FirstOrDefault(kvp => string.Equals("OutputFormat", kvp.Key, StringComparison.OrdinalIgnoreCase));
			// When no key matches, the default pair has a null Key, which sends the method to the
			// "default" result.
			if (!string.IsNullOrEmpty(format.Key))
			{
				if (string.Equals("Text", format.Value, StringComparison.OrdinalIgnoreCase))
				{
					return typeof(MeldanixKeyValuePairFormatter).GetNameAndAssembly();
				}
				else if (string.Equals("Minimal", format.Value, StringComparison.OrdinalIgnoreCase))
				{
					return null;
				}
				else if (string.Equals("JSON", format.Value, StringComparison.OrdinalIgnoreCase))
				{
					return typeof(MeldanixCompactJsonFormatter).GetNameAndAssembly();
				}
			}
			return DEFAULT;
		}

		public static bool AllowUnknownKeys(IEnumerable<KeyValuePair<string, string>> routeConfig)
		{
			// Only the key's presence matters; its value is never read, so AllowUnknownKeys set to
			// false still allows unknown keys.
			return routeConfig.Any(kvp => string.Equals(kvp.Key, "AllowUnknownKeys", StringComparison.OrdinalIgnoreCase));
		}

		public static LogLevel GetMinimumLevel(IEnumerable<IRoute> routes)
		{
			// Starts from None, the highest LogLevel value, and keeps the lowest route minimum.
			// For routes at Warning and Debug the result is Debug; with null or no routes it stays
			// None.
			var minimumLevel = LogLevel.None;

			if (routes != null)
			{
				foreach (IRoute route in routes)
				{
					if (route.MinimumLevel < minimumLevel)
					{
						minimumLevel = route.MinimumLevel;
					}
				}
			}
			return minimumLevel;
		}

		/// <summary>
		/// Gives the same lowest-minimum result as the overload above, but computes it straight
		/// from the configuration.
		/// </summary>
		public static LogLevel GetMinimumLevel(this IConfiguration config)
		{
			var minimumLevel = LogLevel.None;
			// Reads the fixed section "Meldanix.Logging:Routes" without an event log source.
			// Parsing again also repeats any skipped-key SelfLog message.
			var routes = GetRouteDictionaryFromConfig(config, "Meldanix.Logging:Routes");
			foreach (var routeKVP in routes)
			{
				RouteOptions routeOptions = ParseConfig(routeKVP.Value);
				if (routeOptions.MinimumLevel < minimumLevel)
				{
					minimumLevel = routeOptions.MinimumLevel;
				}
			}
			return minimumLevel;
		}

		/// <summary>
		/// Builds the summary from the raw settings rather than parsed options, so level text is
		/// echoed as written and missing levels are shown as Information and Critical.
		/// </summary>
		public static string CreateStartMessage(Dictionary<string, Dictionary<string, string>> loggerConfig, bool isAudit = false)
		{
			StringBuilder StartupMessage = new StringBuilder();
			// Reads the informational version of the assembly running this code; if that attribute
			// is absent, the version text is empty.
			string version = (System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyInformationalVersionAttribute)) as System.Reflection.AssemblyInformationalVersionAttribute)?.InformationalVersion;
			StartupMessage.AppendLine("Meldanix.Logging Version " + version);
			foreach (KeyValuePair<string, Dictionary<string, string>> routeConfig in loggerConfig)
			{
				string loggingType = isAudit ? "Audit" : "Logging";
				StartupMessage.AppendLine("Preparing " + loggingType + " Route '" + routeConfig.Key + "' with the following settings:");
				routeConfig.Value.TryGetValue("minimum-level", out string minLevel);
				routeConfig.Value.TryGetValue("maximum-level", out string maxLevel);

				string minLevelString = string.IsNullOrEmpty(minLevel) ? "Information" : minLevel;
				string maxLevelString = string.IsNullOrEmpty(maxLevel) ? "Critical" : maxLevel;
				StartupMessage.AppendLine("Minimum LogLevel: " + minLevelString);
				StartupMessage.AppendLine("Maximum LogLevel: " + maxLevelString);

				// When both lists are present, only the include list is reported.
				if (routeConfig.Value.TryGetValue("include-profiles", out var profiles) && !string.IsNullOrWhiteSpace(profiles))
				{
					StartupMessage.AppendLine("Including profiles: " + profiles);
				}
				else if (routeConfig.Value.TryGetValue("exclude-profiles", out var excludedProfiles) && !string.IsNullOrWhiteSpace(excludedProfiles))
				{
					StartupMessage.AppendLine("Excluding profiles: " + excludedProfiles);
				}
				else
				{
					StartupMessage.AppendLine("No profile restrictions.");
				}

				// The HTTPS warning appears if any Http, DurableHttp or Splunk value fails a
				// case-sensitive "https" prefix check.
				if (routeConfig.Value.TryGetValue("Http", out var httpPath) && !httpPath.StartsWith("https") ||
					  routeConfig.Value.TryGetValue("DurableHttp", out var durablePath) && !durablePath.StartsWith("https") ||
						routeConfig.Value.TryGetValue("Splunk", out var splunkPath) && !splunkPath.StartsWith("https"))
				{
					StartupMessage.AppendLine("WARNING! HTTPS is not enabled. Messages will be sent unencrypted.");
				}

				// TryParse is used here, so an invalid value just leaves out the warning rather
				// than throwing as ParseConfig does.
				if (routeConfig.Value.TryGetValue("DisableIPAddressMasking", out var disableIPMasking) && Boolean.TryParse(disableIPMasking, out var ipMaskingDisabled) && ipMaskingDisabled)
				{
					StartupMessage.AppendLine("WARNING! Source IP addresses are not being masked.");
				}

				StartupMessage.AppendLine();
			}

			return StartupMessage.ToString();
		}

		/// <summary>
		/// Produces a type reference without a version, such as "Namespace.Type, AssemblyName", the
		/// form the Serilog pairs use for formatter arguments.
		/// </summary>
		public static string GetNameAndAssembly(this Type type)
		{
			return type.FullName + ", " + type.Assembly.GetName().Name;
		}

		public static string GetAssemblyName(this Type type)
		{
			// Returns just the simple assembly name, used in "using:" entries that point Serilog
			// at the assembly holding a sink extension.
			return type.Assembly.GetName().Name;
		}

		// Type Name constants
		private const string DEFAULT = "default";

		private static readonly char[] s_separator = new char[] { ':' };

		/// <summary>
		/// These are the allowed rolling intervals for durable buffer paths, matched
		/// case-sensitively by ParseBufferPathFormat.
		/// </summary>
		private static readonly IList<string> rollOverIntervalList = new ReadOnlyCollection<string>(new List<string>()
		{
			"Date",
			"Hour",
			"HalfHour",
		});
  }
}
