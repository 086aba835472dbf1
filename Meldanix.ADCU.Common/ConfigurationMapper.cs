/*
 * Reads values from a Microsoft.Extensions.Configuration source and writes them onto the creation,
 * upgrade, re-upgrade and comparison configuration objects. Every Map overload first resolves the
 * data source connection through processConnectionConfig. Only the creation overload goes on to
 * map user passwords and then tablespace settings. Each step reads keys built by the target's own
 * Keys object and throws ArgumentException when a required value is missing or cannot be parsed,
 * so a failed Map can leave the target partly filled. The injected logging adapter is the only
 * state kept between calls.
 */
using Meldanix.ADCU.Comparison;
using Meldanix.ADCU.ReUpgrade;
using Meldanix.ADCU.Upgrade;
using Microsoft.Extensions.Configuration;
using System;
using System.Configuration;
using System.Globalization;

namespace Meldanix.ADCU.Common
{
	internal class ConfigurationMapper
	{
		/// <summary>
		/// Shared by every Map call for trace, information and warning output; the constructor
		/// checks it is non-null.
		/// </summary>
		private readonly LoggingAdapter _loggingAdapter;

		public ConfigurationMapper(LoggingAdapter loggingAdapter)
		{
			Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));

			_loggingAdapter = loggingAdapter;
		}

		internal void Map(CreationConfiguration createConfig, IConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(createConfig, nameof(createConfig));

			_loggingAdapter.LogTrace(LoggingEvents.Creation, "Mapping configuration values");

			processConnectionConfig(createConfig, createConfig.Keys, configuration);
			processUserConfig(createConfig, configuration);
			processTablespaceInfoConfig(createConfig, configuration);

			_loggingAdapter.LogTrace(LoggingEvents.Creation, "Configuration value mapping complete");
		}

		/// <summary>
		/// Upgrade, re-upgrade and comparison configurations need only the connection settings.
		/// </summary>
		internal void Map(UpgradeConfiguration upgradeConfig, IConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(upgradeConfig, nameof(upgradeConfig));

			_loggingAdapter.LogTrace(LoggingEvents.Upgrade, "Mapping configuration values");

			processConnectionConfig(upgradeConfig, upgradeConfig.Keys, configuration);

			_loggingAdapter.LogTrace(LoggingEvents.Upgrade, "Configuration value mapping complete");
		}

		internal void Map(ReUpgradeConfiguration reUpgradeConfig, IConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(reUpgradeConfig, nameof(reUpgradeConfig));

			_loggingAdapter.LogTrace(LoggingEvents.ReUpgrade, "Mapping configuration values");
			processConnectionConfig(reUpgradeConfig, reUpgradeConfig.Keys, configuration);

			_loggingAdapter.LogTrace(LoggingEvents.ReUpgrade, "Configuration value mapping complete");
		}

		internal void Map(ComparisonConfiguration comparisonConfig, IConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(comparisonConfig, nameof(comparisonConfig));

			_loggingAdapter.LogTrace(LoggingEvents.ReUpgrade, "Mapping configuration values");
			processConnectionConfig(comparisonConfig, comparisonConfig.Keys, configuration);

			_loggingAdapter.LogTrace(LoggingEvents.ReUpgrade, "Configuration value mapping complete");
		}

		// Creation config settings
		private void processUserConfig(CreationConfiguration createConfig, IConfiguration configuration)
		{
			// A missing key yields null and leaves bypass off. Any present value that
			// bool.TryParse rejects throws, including an empty string or "yes". "True" and "false"
			// parse in any letter case.
			string byPassUserCreation = configuration.GetValue<string>(createConfig.Keys.ByPassUserCreation());

			bool bypassUserInstallation = false;
			if (byPassUserCreation != null && !bool.TryParse(byPassUserCreation, out bypassUserInstallation))
			{
				throw new System.ArgumentException("The value for '" + createConfig.Keys.ByPassUserCreation() + "' could not be parsed.");
			}

			createConfig.ByPassUserCreation = bypassUserInstallation;

			if (createConfig.ByPassUserCreation)
			{
				_loggingAdapter.LogInformation(LoggingEvents.Creation, "User creation will be bypassed. It is expected that all database users exist on the database");
			}
			else
			{
				// Passwords are looked up per user name, and a blank or absent password is skipped
				// without calling SetUserPassword for that user.
				foreach (string schemaName in createConfig.GetUserNames())
				{
					string userPassword = configuration.GetValue<string>(createConfig.Keys.UserPassword(schemaName));
					if (!string.IsNullOrWhiteSpace(userPassword))
					{
						createConfig.SetUserPassword(schemaName, userPassword);
						_loggingAdapter.LogTrace(LoggingEvents.Creation, "Password for user " + schemaName + " mapped.");
					}
				}
			}
		}

		private void processTablespaceInfoConfig(CreationConfiguration createConfig, IConfiguration configuration)
		{
			string tablespaceOptionStr = configuration.GetValue<string>(createConfig.Keys.TablespaceOption());
			TablespaceOptions tablespaceOption = TablespaceOptions.Default;
			// A blank or missing option keeps Default. Otherwise the name is parsed
			// case-insensitively, so "custom" selects Custom, and an unrecognised name throws.
			if (!string.IsNullOrWhiteSpace(tablespaceOptionStr) && !Enum.TryParse(tablespaceOptionStr, true, out tablespaceOption))
			{
				throw new System.ArgumentException("The value for '" + createConfig.Keys.TablespaceOption() + "' could not be parsed.");
			}

			// Only Custom reads per-tablespace settings. None clears the tablespaces, and Default
			// changes nothing but is still logged below.
			if (tablespaceOption == TablespaceOptions.Custom)
			{
				foreach (string tablespaceName in createConfig.GetTablespaceNames())
				{
					// Under Custom, size and growth are mandatory for every tablespace name. A
					// missing value fails int.TryParse and throws the "could not be parsed" error,
					// while 0 or a negative number throws the positive-integer error.
					string tablespaceSizeStr = configuration.GetValue<string>(createConfig.Keys.TablespaceSize(tablespaceName));
					string tablespaceGrowthStr = configuration.GetValue<string>(createConfig.Keys.TablespaceGrowth(tablespaceName));
					string tablespacePath = configuration.GetValue<string>(createConfig.Keys.TablespacePath(tablespaceName));
					int tablespaceSize;

					// Validate the Size config has a valid value.
					if (int.TryParse(tablespaceSizeStr, out tablespaceSize))
					{
						if (tablespaceSize <= 0)
						{
							throw new System.ArgumentException("The tablespace size for " + tablespaceName + " must be a positive integer.");
						}
					}
					else
					{
						throw new System.ArgumentException("The tablespace size argument for " + tablespaceName + " could not be parsed.");
					}

					int tablespaceGrowth;

					// Validate the Growth config has a valid value.
					if (int.TryParse(tablespaceGrowthStr, out tablespaceGrowth))
					{
						if (tablespaceGrowth <= 0)
						{
							throw new System.ArgumentException("The tablespace growth for " + tablespaceName + " must be a positive integer.");
						}
					}
					else
					{
						throw new System.ArgumentException("The tablespace growth argument for " + tablespaceName + " could not be parsed.");
					}

					// Validate the path config.
					if (!string.IsNullOrWhiteSpace(tablespacePath))
					{
						// A non-blank path is first given a trailing separator and then used to
						// create the tablespace. A blank path creates the tablespace without a
						// path.
						string directorySeparatedPath = GetPathWithDirectorySeperator(tablespacePath);
						createConfig.CreateTablespace(tablespaceName, tablespaceSize, tablespaceGrowth, directorySeparatedPath);
						_loggingAdapter.LogTrace(LoggingEvents.Creation, $"Tablespace Information for {tablespaceName}: Size={tablespaceSize} Growth={tablespaceGrowth} Path={directorySeparatedPath}");
					}
					else
					{
						createConfig.CreateTablespaceNoPath(tablespaceName, tablespaceSize, tablespaceGrowth);
						_loggingAdapter.LogTrace(LoggingEvents.Creation, $"Tablespace Information for {tablespaceName}: Size={tablespaceSize} Growth={tablespaceGrowth}");
					}
				}
			}
			else if (tablespaceOption == TablespaceOptions.None)
			{
				createConfig.ClearTablespaces();
			}

			_loggingAdapter.LogInformation(LoggingEvents.Creation, "Tablespace Option: " + tablespaceOption.ToString());
		}

		/// <summary>
		/// Appends a trailing separator that matches the style already in the path: "C:\data"
		/// becomes "C:\data\", "/u01/data" becomes "/u01/data/", and "data" becomes "data/".
		/// Trailing whitespace is trimmed only when a separator is appended. A path that already
		/// ends in a separator is returned unchanged, with a warning if it mixes both slash kinds.
		/// </summary>
		internal string GetPathWithDirectorySeperator(string path)
		{
			const string FORWARDSLASH = "/";
			const string BACKSLASH = @"\";
			bool endsWithDirectorySeperator = path.EndsWith(FORWARDSLASH, StringComparison.Ordinal) || path.EndsWith(BACKSLASH, StringComparison.Ordinal);
			bool containsForwardSlash = path.Contains(FORWARDSLASH);
			bool containsBackslash = path.Contains(BACKSLASH);
			if (!endsWithDirectorySeperator)
			{
				// When both slash kinds appear and neither ends the path, the forward slash is
				// appended because it is tested first.
				if (containsForwardSlash)
				{
					path = path.TrimEnd() + FORWARDSLASH;
				}
				else if (containsBackslash)
				{
					path = path.TrimEnd() + BACKSLASH;
				}
				else
				{
					path = path.TrimEnd() + FORWARDSLASH;
				}
			}
			else if (containsForwardSlash & containsBackslash)
			{
				_loggingAdapter.LogWarning(LoggingEvents.Creation, "Unable to validate a path containing both forward and back slashes.");
			}

			return path;
		}

		// Any database configuration class that uses this need to have the values for the keys added to the configuration class.
		private void processConnectionConfig(DatabaseConfiguration createConfig, ConfigurationKeys keys, IConfiguration configuration)
		{
			// The data source name is read and checked first because it forms part of the other
			// two keys. For example, datasource=Main leads to
			// ConnectionStrings:Main:ConnectionString and ConnectionStrings:Main:providername.
			string DatasourceName = configuration.GetValue<string>(keys.DataSourceName());

			if (string.IsNullOrWhiteSpace(DatasourceName))
			{
				throw new System.ArgumentException("No data source name found. Please specify a data source name.");
			}

			string connectionString = configuration.GetValue<string>(keys.ConnectionString(DatasourceName));
			string providerName = configuration.GetValue<string>(keys.ProviderName(DatasourceName));

			// Whitespace-only values count as missing. The connection string is checked before the
			// provider name, so when both are absent only the connection-string error is reported.
			if (string.IsNullOrWhiteSpace(connectionString))
			{
				throw new System.ArgumentException("Connection String not found for data source: " + DatasourceName + ".");
			}

			if (string.IsNullOrWhiteSpace(providerName))
			{
				throw new System.ArgumentException("Provider name not found for data source: " + DatasourceName + ".");
			}

			// The configuration is changed only after all three values pass their checks, and the
			// data source name becomes the settings' Name.
			createConfig.ConnectionStringSettings = new ConnectionStringSettings(DatasourceName, connectionString, providerName);
			_loggingAdapter.LogInformation(LoggingEvents.Creation, string.Format(CultureInfo.InvariantCulture, "Data source name: {0}", DatasourceName));
		}
	}
}
