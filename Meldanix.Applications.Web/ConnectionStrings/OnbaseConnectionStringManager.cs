/*
 * Opens a web.config file at an absolute path and edits its connectionStrings section, keeping a
 * parallel list of OnbaseConnectionString objects. TryGetConnectionStrings fills that list once
 * from the section; AddConnectionString, RemoveConnectionString and UpdateConnectionString change
 * the section and the list together; SaveToFile writes the list back and saves the file. The
 * config object and section are opened in the constructor and shared by every later call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace Meldanix.Applications.Web.ConnectionStrings
{
	public class OnbaseConnectionStringManager
	{
		private System.Configuration.Configuration config;
		private ConnectionStringsSection connStringsSection;
		private List<OnbaseConnectionString> connectionStrings;

		/// <param name="webConfigPath">Web Config Absolute File Path</param>
		/// <exception cref="ConfigurationErrorsException">Thrown when specified absolute file path is not found </exception>
		public OnbaseConnectionStringManager(string webConfigPath)
		{

			connectionStrings = new List<OnbaseConnectionString>();
			if (File.Exists(webConfigPath))
			{
				FileInfo file = new FileInfo(webConfigPath);

				// Maps the file's folder as the application root and uses the file's own name as
				// the config base name, so the file need not be called web.config.
				System.Web.Configuration.VirtualDirectoryMapping vdm = new System.Web.Configuration.VirtualDirectoryMapping(file.DirectoryName, true, file.Name);
				System.Web.Configuration.WebConfigurationFileMap wcf = new System.Web.Configuration.WebConfigurationFileMap();
				wcf.VirtualDirectories.Add("/", vdm);

				config = System.Web.Configuration.WebConfigurationManager.OpenMappedWebConfiguration(wcf, "/");
				connStringsSection = config.ConnectionStrings;
			}
			else
			{
				throw new ConfigurationErrorsException("An error occurred when trying to open configuration file at the specified path");
			}
		}

		public bool TryGetConnectionStrings(out List<OnbaseConnectionString> connStrings)
		{
			// True means every entry parsed; it turns false once any entry fails with a key,
			// format or argument error.
			bool invalidsFound = true;
			// Loads only while the list is empty, so later calls return the cached list, including
			// entries added through this class.
			if (connectionStrings.Count == 0)
			{
				// Copies to an array first because template entries are removed from the
				// collection inside the loop.
				ConnectionStringSettings[] settings = new ConnectionStringSettings[connStringsSection.ConnectionStrings.Count];
				connStringsSection.ConnectionStrings.CopyTo(settings, 0);
				foreach (ConnectionStringSettings setting in settings)
				{
					bool isConnectionStringTemplate = setting.Name.CompareTo("[DataSourceName]") == 0 && setting.ProviderName.CompareTo("[providerName]") == 0;
					if (isConnectionStringTemplate)
					{
						connStringsSection.ConnectionStrings.Remove(setting);
					}
					if ( 
						setting.Name.CompareTo("LocalSqlServer") != 0 && 
						setting.Name.CompareTo("OraAspNetConString") != 0 && 
						!isConnectionStringTemplate
					   )
					{
						try
						{
							// No TNS flag is passed, so Oracle entries are parsed by the plain
							// Oracle builder.
							OnbaseConnectionStringBuilder connectionString = OnbaseConnectionStringFactory.GetConnectionString(setting.Name, setting.ProviderName);
							connectionStrings.Add(connectionString.CreateConnectionString(setting.ConnectionString));
						}
						catch (Exception ex)
						{
							if (ex is KeyNotFoundException || ex is FormatException || ex is ArgumentException)
							{
								// The failing entry is left out of the list and the scan goes on.
								invalidsFound = false;
								continue;
							}
							else
							{
								throw ex;
							}
						}
					}
				}
			}
			connStrings = connectionStrings;
			return invalidsFound;
		}

		public bool AddConnectionString(OnbaseConnectionString connString)
		{
			bool ret = true;
			try
			{
				// The section is changed first; if it throws a configuration error, the list is
				// left as it was.
				connStringsSection.ConnectionStrings.Add(connString.Settings);
				connectionStrings.Add(connString);
			}
			catch (ConfigurationErrorsException)
			{
				ret = false;
			}
			return ret;
		}

		public void RemoveConnectionString(OnbaseConnectionString toRemove)
		{
			connStringsSection.ConnectionStrings.Remove(toRemove.Settings);
			connectionStrings.Remove(toRemove);
		}

		public bool UpdateConnectionString(OnbaseConnectionString original, OnbaseConnectionString modifiedConnection)
		{
			bool ret = true;
			try
			{
				connStringsSection.ConnectionStrings.Remove(original.Settings);
				connStringsSection.ConnectionStrings.Add(modifiedConnection.Settings);
				connectionStrings.Remove(original);
				connectionStrings.Add(modifiedConnection);
			}
			catch (ConfigurationException)
			{
				ret = false;
			}
			return ret;
		}

		public bool SaveToFile(bool encrypt)
		{
			bool ret = true;
			// Unprotects before editing; when encrypt is false, a section that was protected is
			// saved unprotected.
			if (IsEncrypted())
			{
				connStringsSection.SectionInformation.UnprotectSection();
			}

			foreach (OnbaseConnectionString connectionString in connectionStrings)
			{
				try
				{
					// Errors for single entries are ignored so the rest are still added and the
					// file still saved.
					connStringsSection.ConnectionStrings.Add(connectionString.Settings);
				}
				catch (ConfigurationErrorsException)
				{

				}
			}

			if (encrypt)
			{
				connStringsSection.SectionInformation.ProtectSection("DpapiProvider");
			}
			try
			{
				config.Save(ConfigurationSaveMode.Modified);
			}
			catch (ConfigurationErrorsException)
			{
				ret = false;
			}
			return ret;
		}

		public bool IsEncrypted()
		{
			return connStringsSection.SectionInformation.IsProtected;
		}
	}
}
