namespace Meldanix.Core.AdvancedAdmin.Common
{
	using Meldanix.Common;
	using System.Collections.Generic;
	using System.Configuration;
	using System.IO;
	using System.Linq;

	/// <summary>Class: all Connection String Data Source info</summary>
	public class AllDataSources
	{
		#region Private Data

		private static      AllDataSources _instance = null;
		private static        object _lock = new object();
		/// <summary>
		/// Keys are lower-cased connection string names; when two entries differ only by case, only
		/// the first one kept by reload is reachable.
		/// </summary>
		private Dictionary<string, ConnectionStringSettings> _dataSources = new Dictionary<string, ConnectionStringSettings>();
		/// <summary>
		/// Never null once the constructor returns, because a null result throws; the null checks
		/// against it below therefore never take the application-settings branch.
		/// </summary>
		private readonly Configuration _config = null;

		/// <summary>Standard Microsoft Protected Configuration provider</summary>
		private const string protectedConfigProvider = "RsaProtectedConfigurationProvider";

		/// <summary>Not normally used</summary>
		private const string localSqlServer = "LocalSqlServer";

		#endregion Private Data

		//=====[ Constructor(s) ] ==========================================

		/// <summary>Private Constructor</summary>
		/// <param name="connectionstringsconfigfilepath">NULL if using application-supplied connection strings</param>
		private AllDataSources(string connectionstringsconfigfilepath)
		{
			lock (_lock)
			{
				// An empty, missing or unreadable path falls back to the executable's own
				// configuration instead of failing, so a bad path only shows up as a logged
				// warning.
				_config = setConnectionStringsConfig(connectionstringsconfigfilepath);
				if(_config == null)
					throw new Exceptions.DeployerException(Enumerations.DeployerMessageCode.ConfigFileItem, Enumerations.DeployerMessageSubCode.Invalid, "Invalid Connection Strings Configuration \"" + connectionstringsconfigfilepath + "\"");
			}

			// build dictionary of data source settings
			reload();
		}

		//=====[ Public Methods ] ==========================================

		/// <summary>Gets the All connection strings.</summary>
		/// <value>All connection strings.</value>
		public IEnumerable<string> Names
		{
			get
			{
				return _dataSources.Keys;
			}
		}

		/// <summary>Gets the connection strings from the app data source OR the currently-active connection string configuration [which is the default if no 'connectionstringsconfigfilepath' is passed into the initialize method].</summary>
		/// <value>connection strings.</value>
		public ConnectionStringSettingsCollection ConnectionStrings
		{
			get
			{
				// ConnectionStrings == null faults the property to the app's connection strings
				return (_config == null) ? ConfigurationManager.ConnectionStrings : _config.ConnectionStrings.ConnectionStrings;
			}
		}

		/// <summary>Gets a connection string with the specified name.</summary>
		/// <param name="key">The case-insensitive name of the connection string.</param>
		/// <value>The connection string, or null if the datasource was not found.</value>
		public ConnectionStringSettings this[string key]
		{
			get
			{
				ConnectionStringSettings result = null;
				// Lower-cases the key the same way reload does; a blank key returns null rather
				// than throwing.
				return (!string.IsNullOrWhiteSpace(key) && _dataSources.TryGetValue(key.ToLower(), out result)) ? result : null;
			}
		}

		/// <summary>Gets an instance of All Data Sources, creating the singleton if the class has not been initialized for the application.</summary>
		/// <value>instance</value>
		public static AllDataSources Instance
		{
			get
			{
				// Unlocked first check keeps the common path cheap; the second check under the
				// lock stops two threads from both constructing.
				if (_instance == null)
				{
					lock (_lock)
					{
						// Must check again now it has the lock
						// in case the thread waited while another thread did the load
						if (_instance == null)
						{
							// Uses the default configuration, so any later Initialize call with a
							// file path returns this instance and ignores its path.
							_instance = new AllDataSources(null);
						}
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Initialize the static AllDataSources with a connectionstring file path. 
		/// </summary>
		/// <param name="connectionstringsfilepath">File path to a config-style connection string file. NULL to use current connection string configuratio</param>
		/// <returns>singleton</returns>
		public static AllDataSources Initialize(string connectionstringsfilepath)
		{
			// Only the first call, whether here or through Instance, decides which file is used;
			// later paths are silently ignored.
			if (_instance == null)
			{
				lock (_lock)
				{
					// Must check again now it has the lock in case the thread waited while another thread did the load
					if (_instance == null)
					{
						_instance = new AllDataSources(connectionstringsfilepath);
					}
				}
			}
			return _instance;
		}

		/// <summary>
		/// Determines if a datasource exists with the specified name.
		/// </summary>
		/// <param name="datasourcename">case-insensitive name of the datasource</param>
		/// <returns>true if exists, otherwise false</returns>
		public bool Contains(string datasourcename)
		{
			Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));

			// force to lower case
			return _dataSources.Keys.Contains(datasourcename.ToLower());
		}

		/// <summary>Adds a connection string</summary>
		/// <param name="connectionstring">connection string to add</param>
		/// <returns>true if successful</returns>
		public bool Add(ConnectionStringSettings connectionstring)
		{
			Guard.VerifyArgumentNotNull(connectionstring, nameof(connectionstring));

			var result = false;

			// Add (IF config but NOT app data sources in effect)
			if (ConnectionStrings != null)
			{
				ConnectionStringSettings d = null;
				// Duplicate check is case-insensitive, matching how the dictionary is keyed.
				if (_dataSources.TryGetValue(connectionstring.Name.ToLower(), out d))
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Can't add Connection String for data source \"" + connectionstring.Name + "\": connection string already exists");
				}
				else
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Add Connection String for data source \"" + connectionstring.Name + "\"");
					ConnectionStrings.Add(connectionstring);
					// Save must come before reload so the dictionary is rebuilt from the written
					// state; Modified writes only changed settings.
					_config.Save(ConfigurationSaveMode.Modified);
					reload();
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Updates a Connection String with the specified name with new settings.
		/// </summary>
		/// <param name="connectionstring">Full connection string info to UPDATE in config file (ignore previous version the the connection string)</param>
		/// <returns>true if successful</returns>
		/// <remarks>"LocalSqlServer" datasource can't be updated therefore a delete then add of new conenction string is the only approach</remarks>
		public bool Update(ConnectionStringSettings connectionstring)
		{
			Guard.VerifyArgumentNotNull(connectionstring, nameof(connectionstring));

			var result = false;

			// Add (IF config but NOT app data sources in effect)
			if (ConnectionStrings != null)
			{
				ConnectionStringSettings d = null;
				if (!_dataSources.TryGetValue(connectionstring.Name.ToLower(), out d))
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Can't Update Connection String for data source \"" + connectionstring.Name + "\": connection string does not exist");
				}
				else if (string.Compare(connectionstring.Name, localSqlServer, true) == 0)
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, "Can't Update Connection String for data source \"" + connectionstring.Name + "\": System-created data source");
				}
				else
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Update Connection String for data source \"" + connectionstring.Name + "\"");
					// Remove then Add replaces the whole entry; the name in the new settings may
					// differ in case from the stored one.
					ConnectionStrings.Remove(d);
					ConnectionStrings.Add(connectionstring);
					_config.Save(ConfigurationSaveMode.Modified);
					reload();
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Removes Connection String with the specified name.
		/// </summary>
		/// <param name="datasourcename">case-insensitive name of a connection string to delete</param>
		/// <returns>true if successful</returns>
		public bool Delete(string datasourcename)
		{
			Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));

			var result = false;

			// Remove (IF config but NOT app data sources in effect)
			if (ConnectionStrings != null)
			{
				ConnectionStringSettings d = null;
				if (!_dataSources.TryGetValue(datasourcename.ToLower(), out d))
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Can't Delete Connection String for data source \"" + datasourcename + "\": connection string does not exist");
				}
				else if (string.Compare(datasourcename, localSqlServer, true) == 0)
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, "Can't Delete Connection String for data source \"" + datasourcename + "\": System-created data source");
				}
				else
				{
					Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Delete Connection String for data source \"" + datasourcename + "\"");
					ConnectionStrings.Remove(d);
					_config.Save(ConfigurationSaveMode.Modified);
					reload();
					result = true;
				}
			}
			return result;
		}

		/// <summary>Toggle Protection (encryption) of Connection Strings</summary>
		/// <param name="protectionstatus">true for protection on</param>
		/// <returns>true if protection was changed</returns>
		public bool SetConnectionStringsProtection(bool protectionstatus)
		{
			var result = false;

			// Uses _config directly, unlike the CRUD methods that go through ConnectionStrings.
			var base2 = _config.ConnectionStrings;

			if (base2 == null)
			{
				Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, "Can't find Config Section 'connectionStrings'");
			}
			else if (protectionstatus == base2.SectionInformation.IsProtected)
			{
				Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, string.Format("Config Section '{0}' Protection already {1}", base2.SectionInformation.Name, protectionstatus));
				result = true;
			}
			else if (base2.ElementInformation.IsLocked)
			{
				Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, "Config Section '" + base2.SectionInformation.Name + "' is Locked");
			}
			else
			{
				if (protectionstatus)
				{
					base2.SectionInformation.ProtectSection(protectedConfigProvider);
				}
				else
				{
					base2.SectionInformation.UnprotectSection();
				}
				// ForceSave plus Full mode make the section be rewritten even though no setting
				// value changed, so the encrypted or decrypted form reaches disk.
				base2.SectionInformation.ForceSave = true;
				_config.Save(ConfigurationSaveMode.Full);
				Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, string.Format("Config Section '{0}' Protection = {1}", base2.SectionInformation.Name, protectionstatus));
				result = true;
			}
			return result;
		}

		#region Supporting .NET ConnectionString(s) methods

		/// <summary>
		/// reload lookup dictionary
		/// </summary>
		private void reload()
		{
			lock (_lock)
			{
				// Cleared and refilled under the shared lock, but readers such as the indexer and
				// Names do not take the lock.
				_dataSources.Clear();

				// fill dictionary (excludes any datasources with empty names)
				if (ConnectionStrings != null)
				{
					foreach (ConnectionStringSettings item in ConnectionStrings)
					{
						var key = item.Name.ToLower();
						// Empty names are skipped and, for names equal ignoring case, the first in
						// collection order wins.
						if (!string.IsNullOrWhiteSpace(key) && !_dataSources.ContainsKey(key))
						{
							_dataSources.Add(key, item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Get connection strings from the "current" config file. 
		/// </summary>
		/// <returns>ConnectionStringsList or null if it didn't gerenate an entry</returns>
		private ConnectionStringSettingsCollection setConnectionStrings()
		{
			// ConnectionStrings == null faults the property to the app's connection strings
			return (_config == null) ? ConfigurationManager.ConnectionStrings : _config.ConnectionStrings.ConnectionStrings;
		}

		/// <summary>
		/// Set connection strings config file to the requested one or the default for the executable if connectionstringsconfigfilepath string is null or whitespace.
		/// </summary>
		/// <param name="connectionstringsconfigfilepath">file path or null for the application default connection strings</param>
		/// <returns>configuration</returns>
		private Configuration setConnectionStringsConfig(string connectionstringsconfigfilepath)
		{
			Configuration result = null;
			var usedefault = false;

			// empty path --> use application default
			if (string.IsNullOrWhiteSpace(connectionstringsconfigfilepath))
			{
				usedefault = true;

				// non-empty path --> verify file existence
			}
			else if (!File.Exists(connectionstringsconfigfilepath))
			{
				Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, "Connection Strings File: \"" + connectionstringsconfigfilepath + "\" not found");
				usedefault = true;

				// non-empty path, verify file format
			}
			else
			{
				var config_file_map = new ExeConfigurationFileMap { ExeConfigFilename = connectionstringsconfigfilepath };

				try
				{
					// Any exception from opening the mapped file is reported and turns into the
					// default fallback rather than propagating.
					result = ConfigurationManager.OpenMappedExeConfiguration(config_file_map, ConfigurationUserLevel.None);
				}
				catch (System.Exception e)
				{
					Utilities.ReportConfigurationFileException(null, e, true, false, "Error retrieving connection strings from \"" + connectionstringsconfigfilepath + "\"");
					usedefault = true;
				}
			}

			// select config default
			if (usedefault || result == null)
			{
				// Reached for a blank path, a missing file, an open failure or a null result, so
				// the method never returns null from the shown paths.
				result = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			}

			return result;
		}

		#endregion

	}
}
