using Meldanix.Logging;
using Microsoft.Web.Administration;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Web.Hosting;

namespace Meldanix.Server
{
	/// <summary>
	/// Provides Server information
	/// </summary>
	public static class ServerInfo
	{
		/// <summary>
		/// These caches are static and unsynchronised, so concurrent first reads may each compute
		/// and write the same value.
		/// </summary>
		private static string _appPoolName = string.Empty;
		private static string _version = string.Empty;
		private static string _siteName = string.Empty;
		private static string _virtualPath = string.Empty;
		private static bool? _enable32BitApps = null;
		private static ProcessModelIdentityType? _identityType = null;
		private static int? _processID = null;
		private static int _maxProcesses;

		/// <summary>
		/// Gets the process id.
		/// </summary>
		/// <value>The process id.</value>
		public static int ProcessID
		{
			get
			{
				if (_processID == null)
				{
					_processID = Process.GetCurrentProcess().Id;
				}
				// Cached after the first read because the process id cannot change for the life of
				// the process.
				return _processID.GetValueOrDefault();
			}
		}

		/// <summary>
		/// Gets the name of the app pool.
		/// </summary>
		/// <value>The name of the app pool.</value>
		public static string AppPoolName
		{
			get
			{
				// An empty result is not cached, so every read retries the lookup until a name is
				// found.
				if (string.IsNullOrEmpty(_appPoolName))
				{
					try
					{
						using (ServerManager sm = new ServerManager())
						{
							// The application is found by matching its virtual path inside the
							// hosting site; the lookup is skipped outside a hosted environment
							// where the site name is empty.
							if (!string.IsNullOrEmpty(SiteName))
							{
								var site = sm.Sites[SiteName];
								if (site != null)
								{
									foreach (var app in site.Applications)
									{
										if (string.Equals(app.Path, VirtualPath, StringComparison.OrdinalIgnoreCase))
										{
											_appPoolName = app.ApplicationPoolName;
											break;
										}
									}
								}
							}
						}
					}
					catch (UnauthorizedAccessException)
					{
						// Reading server configuration needs administrative rights; without them
						// the environment variable below is the only source.
						TraceLogWriter.Write("Could not identify Application Pool using ServerManager. Insufficient permissions.");
						_appPoolName = string.Empty;
					}
					catch (Exception ex)
					{
                        ErrorViewerWriter.Write(ex);
						_appPoolName = string.Empty;
					}

					// Fallback for when the configuration lookup failed or matched nothing.
					if (string.IsNullOrEmpty(_appPoolName))
					{
						try
						{
							// http://msdn.microsoft.com/en-us/library/system.web.hosting.hostingenvironment.applicationid.aspx
							_appPoolName = Environment.GetEnvironmentVariable("APP_POOL_ID", EnvironmentVariableTarget.Process);
						}
						catch(Exception ex)
						{
                            ErrorViewerWriter.Write(ex);
							_appPoolName = string.Empty;
						}
					}
				}
				return _appPoolName;
			}
		}
        
		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>The version.</value>
		public static string Version
		{
			get
			{
				if (string.IsNullOrEmpty(_version))
				{
					// Need to format the version string
					_version = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace('.', ',');
				}
				return _version;
			}
		}

		/// <summary>
		/// Gets the name of the site.
		/// </summary>
		/// <value>The name of the site.</value>
		public static string SiteName
		{
			get
			{
				if (string.IsNullOrEmpty(_siteName))
				{
					_siteName = HostingEnvironment.SiteName;
				}
				return _siteName;
			}
		}

		/// <summary>
		/// Gets the virtual path.
		/// </summary>
		/// <value>The virtual path.</value>
		public static string VirtualPath
		{
			get
			{
				if (string.IsNullOrEmpty(_virtualPath))
				{
					_virtualPath = HostingEnvironment.ApplicationVirtualPath;
				}
				return _virtualPath;
			}
		}

		/// <summary>
		/// Gets the enable32 bit apps.
		/// </summary>
		/// <value>The enable32 bit apps.</value>
		public static bool? Enable32BitApps
		{
			get
			{
				if (_enable32BitApps == null)
				{
					Update32BitAppAndIdentityTypeValues();
				}
				return _enable32BitApps;
			}
			private set
			{
				_enable32BitApps = value;
			}
		}

		/// <summary>
		/// Gets the type of the identity.
		/// </summary>
		/// <value>The type of the identity.</value>
		public static ProcessModelIdentityType? IdentityType
		{
			get
			{
				if (_identityType == null)
				{
					Update32BitAppAndIdentityTypeValues();
				}
				return _identityType;
			}
			private set
			{
				_identityType = value;
			}
		}

		/// <summary>
		/// Gets the max processes.
		/// </summary>
		/// <value>The max processes.</value>
		public static int MaxProcesses
		{
			get
			{
				// Stays 0 until CheckAppPoolSettingValues has read maxProcesses, and keeps the
				// last value read afterwards.
				return _maxProcesses;
			}
		}

		/// <summary>
		/// Produces a formatted string version of the data for Logging
		/// </summary>
		/// <param name="eventName"></param>
		/// <param name="role"></param>
		/// <returns></returns>
		public static string FormattedString(string eventName, string role)
		{
			// This calls the Property GET methods to populate all but the
			// event and role. Those have to be passed in since this state
			// information doesn't have access to those.
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("Event: ").Append(eventName).AppendLine();
			stringBuilder.Append("Role: ").Append(role).AppendLine();
			stringBuilder.Append("Application Pool: ").Append(AppPoolName).AppendLine();
			stringBuilder.Append("Version: ").Append(Version).AppendLine();
			stringBuilder.Append("Process ID: ").Append(ProcessID).AppendLine();
			stringBuilder.Append("32bit Enabled: ").Append(Enable32BitApps).AppendLine();
			stringBuilder.Append("Identity Type: ").Append(IdentityType).AppendLine();

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Clears the data.
		/// </summary>
		public static void ClearData()
		{
			// The virtual path, 32-bit flag, identity type and max processes are not reset here
			// and keep their cached values.
			_processID = null;
			_appPoolName = string.Empty;
			_version = string.Empty;
			_siteName = string.Empty;
		}

		/// <summary>
		/// Checks the app pool setting values.
		/// </summary>
		/// <returns></returns>
		public static string CheckAppPoolSettingValues()
		{
			bool isGood = true;
			StringBuilder builder = new StringBuilder();

			// The header is written before the name check, so an unidentified pool is reported
			// with empty quotes.
			builder.AppendFormat("The following settings for application pool '{0}' were not set to the expected value or could not be checked: ", AppPoolName).AppendLine();
			if (string.IsNullOrEmpty(AppPoolName))
			{
				builder.AppendLine("Could not identify app pool.");
				return builder.ToString();
			}

			try
			{
				using (ServerManager sm = new ServerManager())
				{
					// Access the applicationHost.config file
					Microsoft.Web.Administration.Configuration config = sm.GetApplicationHostConfiguration();
					ConfigurationElement appPoolElement = GetAppPoolElement(config);

					if (appPoolElement == null)
					{
						isGood = false;
						builder.AppendLine("Could not access app pool config.");
						return builder.ToString(); // Can't check anymore
					}

					ConfigurationElement processModelElement = appPoolElement.GetChildElement("processModel");

					// Check important attributes if we have the app pool config element to work with
					string invalidString = string.Empty;
					// Each failing setting adds one line and clears isGood; all checks run so the
					// report lists every mismatch, not just the first.
					if ((invalidString = checkExpectedValue<int>(appPoolElement, "startMode", (int)StartMode.AlwaysRunning)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					if ((invalidString = checkExpectedValue<bool>(appPoolElement, "autoStart", true)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					if ((invalidString = checkExpectedValue<string>(appPoolElement, "managedRuntimeVersion", "v4.0")) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					if ((invalidString = checkExpectedValue<ManagedPipelineMode>(appPoolElement, "managedPipelineMode", ManagedPipelineMode.Integrated)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					// 65535 is the expected request queue length for the pool.
					if ((invalidString = checkExpectedValue<long>(appPoolElement, "queueLength", 65535)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					// Due to having different types we have to use the current version within each ConfigurationElement. Casting to xxxVersions causes an exception.
					if ((invalidString = checkExpectedValue<TimeSpan>(appPoolElement.GetChildElement("cpu"), "resetInterval", TimeSpan.Zero)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					if ((invalidString = checkExpectedValue<TimeSpan>(processModelElement, "idleTimeout", TimeSpan.Zero)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					if ((invalidString = checkExpectedValue<bool>(processModelElement, "pingingEnabled", false)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					object returnedMaxProcessesValue = processModelElement.GetAttributeValue("maxProcesses");
					if (returnedMaxProcessesValue != null)
					{
						// A value that does not parse sets _maxProcesses to 0.
						int.TryParse(returnedMaxProcessesValue.ToString(), out _maxProcesses);
					}

					if ((invalidString = checkExpectedValue<bool>(appPoolElement.GetChildElement("failure"), "rapidFailProtection", false)) != null)
					{
						builder.AppendLine(invalidString);
						isGood = false;
					}

					// Get the application section, attribute preloadEnabled
					// system.applicationHost/sites/site[@name='Default Web Site']/application[@path='/']/@preloadEnabled
					ConfigurationElement application = null;
					try
					{
						// preloadEnabled lives on the application element under the site, not on
						// the pool, so the site and path are searched separately here.
						if (string.IsNullOrEmpty(SiteName) || string.IsNullOrEmpty(VirtualPath))
						{
							builder.AppendLine("Could not identify application.");
						}
						else
						{
							var appElement = (ConfigurationElement)config.GetSection("system.applicationHost/sites");

							foreach (ConfigurationElement site in appElement.GetCollection())
							{
								if (string.Equals(site.GetAttributeValue("name")?.ToString(), SiteName, StringComparison.OrdinalIgnoreCase))
								{
									foreach (ConfigurationElement possibleVDir in site.GetCollection())
									{
										if (string.Equals(possibleVDir.GetAttributeValue("path")?.ToString(), VirtualPath, StringComparison.OrdinalIgnoreCase))
										{
											application = possibleVDir;
											break;
										}
									}
									if (application != null)
									{
										break; // VDir found
									}
								}
							}
						}
					}
					catch(Exception ex)
					{
                        // A failure finding the application is logged but does not stop the pool
                        // results already gathered from being returned.
                        ErrorViewerWriter.Write(ex);
					}

					if (application != null)
					{
						if ((invalidString = checkExpectedValue<bool>(application, "preloadEnabled", true)) != null)
						{
							builder.AppendLine();
							builder.AppendFormat("The following settings for application '{0}' were not set to the expected value or could not be checked: ", application.GetAttributeValue("path")).AppendLine();
							builder.AppendLine(invalidString);
							isGood = false;
						}
					}
				}
			}
			catch (Exception ex)
			{
                ErrorViewerWriter.Write(ex);
				builder.AppendLine("An exception occurred while reading ApplicationHost.config file.");
				return builder.ToString();
			}

			if (!isGood)
			{
				return builder.ToString();
			}
			// Null means every checked setting matched; any non-null string is a report for
			// display or logging.
			return null;
		}

		/// <summary>
		/// Updates the 32 bit app and identity type values.
		/// </summary>
		/// <returns></returns>
		public static bool Update32BitAppAndIdentityTypeValues()
		{
			// Returns true only when the configuration was read; on false both cached values stay
			// null, so the next property read tries again.
			if (string.IsNullOrEmpty(AppPoolName))
			{
				return false;
			}

			try
			{
				using (ServerManager sm = new ServerManager())
				{
					// The applicationHost.config file
					Microsoft.Web.Administration.Configuration config = sm.GetApplicationHostConfiguration();
					ConfigurationElement appPoolElement = GetAppPoolElement(config);

					if (appPoolElement == null)
					{
						return false;
					}

					// The processModel properties
					ConfigurationElement processModelElement = appPoolElement.GetChildElement("processModel");

					// Call the Setter in order to get around the 64-bit null issue
					Enable32BitApps = appPoolElement.GetAttributeValue("enable32BitAppOnWin64") as bool?; // Default value = false

					long identityType;
						// Throws if identityType is absent; the general catch below logs that and
						// returns false.
						if (long.TryParse(processModelElement.GetAttributeValue("identityType").ToString(), out identityType))
					{
						IdentityType = (ProcessModelIdentityType) identityType;
					}
					else
					{
						IdentityType = null;
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				TraceLogWriter.Write("Could not identify 'Identity Type' or 'Enable 32bit Apps'. Insufficient permissions.");
				return false;
			}
			catch (Exception ex)
			{
                ErrorViewerWriter.Write(ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the app pool element.
		/// </summary>
		/// <param name="config">The config.</param>
		/// <returns></returns>
		private static ConfigurationElement GetAppPoolElement(Microsoft.Web.Administration.Configuration config)
		{
			ConfigurationElement result = null;
			try
			{
				var appPoolsSection = (ConfigurationElement)config.GetSection("system.applicationHost/applicationPools");

				foreach (ConfigurationElement possibleAppPool in appPoolsSection.GetCollection())
				{
					// Pool names are compared ignoring case; the first match is used.
					if (string.Equals(possibleAppPool.GetAttributeValue("name")?.ToString(), AppPoolName, StringComparison.OrdinalIgnoreCase))
					{
						result = possibleAppPool;
						break;
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				TraceLogWriter.Write("Cannot get applicationPools element from applicationHost.config. Insufficient permissions.");
			}
			catch (Exception ex)
			{
                ErrorViewerWriter.Write(ex);
			}
			return result;
		}

		/// <summary>
		/// Checks that the given value is equal to the value found for the given setting name on the given element.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="element">The config element with the property attributes.</param>
		/// <param name="settingName">The name of the property</param>
		/// <param name="expectedValue">The value expected.</param>
		/// <returns></returns>
		private static string checkExpectedValue<T>(ConfigurationElement element, string settingName, T expectedValue)
		{
			// A null element or empty name counts as passing, so a missing child element such as
			// cpu produces no report line.
			if (element == null || string.IsNullOrEmpty(settingName))
			{
				return null;
			}

			// Returned when the attribute is missing or reading it fails, so such settings are
			// reported rather than silently passed.
			string invalidResult = string.Format(CultureInfo.InvariantCulture, "Could not check '{0}'", settingName);

			try
			{
				bool isGood = true;
				object retValue = null;

				foreach (ConfigurationAttribute attribute in element.Attributes)
				{
					if (string.Equals(attribute.Name, settingName, StringComparison.OrdinalIgnoreCase))
					{
						retValue = attribute.Value;
						break;
					}
				}
				if (retValue == null)
				{
					return invalidResult;
				}
				else if (retValue is T)
				{
					// Equals from the boxed value is used so value types compare by value rather
					// than by reference.
					isGood = ((T)retValue).Equals(expectedValue);
				}
				else
				{
					// Enum processing, Ex: A CPU.Action returns "Throttle" but expected value is of type ProcessorAction. Need to convert to Type
					long numValue;
					if (typeof(T).IsEnum && long.TryParse(retValue.ToString(), out numValue))
					{
						// For enums stored as numbers, the report shows the enum name rather than
						// the raw number, and the numbers are compared directly.
						retValue = typeof(T).GetEnumName(numValue);
						isGood = numValue.Equals(Convert.ToInt64(expectedValue));
					}
					else
					{
						isGood = false;
					}
				}

				if (!isGood)
				{
					return string.Format(CultureInfo.InvariantCulture, "{0}: found {1}, expected {2}", settingName, retValue, expectedValue);
				}
				// If no issues return null
				return null;
			}
			catch (COMException)
			{
				TraceLogWriter.Write(string.Format(CultureInfo.InvariantCulture, "COMException while checking '{0}'", settingName));
				return invalidResult;
			}
			catch (Exception ex)
			{
                ErrorViewerWriter.Write(ex);
				return invalidResult;
			}
		}
	}
}
