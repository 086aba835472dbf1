using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Utility;
using Microsoft.Win32;

namespace Meldanix.Authentication.Legacy;

/// <summary>
/// Defines the interface for OnBase's Custom Authentication integration
/// </summary>
[Guid("8138BE65-1295-48fa-AB02-745E5DF8F4D7")]
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class AuthenticationManager
{
	private const string EVENT_SOURCE = "Meldanix.Authentication";
	/// <summary>
	/// Created eagerly; the static constructor below runs first and may fail type loading.
	/// </summary>
	private static readonly AuthenticationManager _instance = new AuthenticationManager();

	private ActivityLog _log;
	private static readonly TraceSwitch _traceSwitch = new TraceSwitch("Meldanix.Authentication.TraceSwitch", "Meldanix.Authentication.TraceSwitch");

	private static IAuthenticationProvider _provider = null;
	private static object _lockObject = new object();

	// The public key of the trusted certificate used to sign official provider assemblies
	private static readonly byte[] _trustedPublicKey = new byte[]
		{
			0x00
		};

	private static CustomAuthenticationConfiguration _config = null;

	static AuthenticationManager()
	{
		// Get the Meldanix.Authentication config section.  If it can't
		// be read, this type will fail to load with a TypeInitializationException.
		try
		{
			// GetConfig returns null when the section is absent, which is not an error;
			// ProviderExists then reports false.
			_config = GetConfig();
		}
		catch (Exception ex)
		{
			publishException(ex);
			// Rethrowing makes the type unusable for the process lifetime via
			// TypeInitializationException.
			throw;
		}
	}

	/// <summary>
	/// Gets a value indicating if configuration exists and the provider can be loaded as configued
	/// </summary>
	public static bool ProviderExists
	{
		get
		{
			if (_config == null)
			{
				return false;
			}

			// Double-checked load: the outer check skips locking once loaded, the inner one stops
			// two threads loading twice.
			if (_provider == null)
			{
				// First check without lock
				lock (_lockObject)
				{
					// Second check with lock 
					if (_provider == null)
					{
						// loadProvider throws on bad configuration or failed signature checks; the
						// exception escapes ProviderExists to the caller.
						_provider = loadProvider(_config);
					}
				}
			}

			// Reaching here means a provider was loaded, since a failed load throws rather than
			// leaving null.
			return true;
		}
	}
	/// <summary>
	/// Returns the ActivityLog for the class.
	/// </summary>
	private ActivityLog log
	{
		get
		{
			if (_log == null)
			{
				_log = new ActivityLog(EVENT_SOURCE);
			}
			return _log;
		}
	}

	/// <summary>
	/// Does the work of trying to authenticate the user.
	/// </summary>
	/// <param name="userName">The username of the authenticated user.</param>
	/// <returns>A value indicating the results of the authentication.</returns>
	public SingleSignOnStatus AuthenticateUser(out string userName)
	{
		SingleSignOnStatus retVal;

		try
		{
			if (ProviderExists)
			{
				retVal = _provider.AuthenticateUser(out userName);
				// A null name from the provider is normalised to empty so COM callers never
				// receive null.
				if (userName == null)
				{
					log.Write("AuthenticationManager::AuthenticateUser() returned user is null");
					userName = string.Empty;
				}
				else
				{
					log.Write("AuthenticationManager::AuthenticateUser() returned user '" + userName + "'");
				}
			}
			else
			{
				log.Write("AuthenticationManager::AuthenticateUser() returning string.Empty because configuration couldn't be found or loaded");
				userName = string.Empty;
				retVal = SingleSignOnStatus.Failure;
			}
		}
		catch (Exception ex)
		{
			publishException(ex);
			throw;
		}

		return retVal;
	}

	/// <summary>
	/// Gets the authentication method (or SingleSignOn if unknown)
	/// </summary>
	/// <returns>A value indicating the authentication method</returns>
	public AuthenticationMethod GetMethod()
	{
		// _provider is null until ProviderExists has run, so this reports SingleSignOn before the
		// first authentication.
		IAuthenticationMethodSpecifier methodSpecifier = _provider as IAuthenticationMethodSpecifier;

		if (methodSpecifier != null)
		{
			return methodSpecifier.AuthenticationMethod;
		}

		return AuthenticationMethod.SingleSignOn;
	}

	/// <summary>
	/// Retrieves authentication properties about the logged in user.
	/// </summary>
	/// <param name="propertyName">The name of the requested property.</param>
	/// <returns>The value of the requested property.</returns>
	public object GetProperty(string propertyName)
	{
		try
		{
			if (ProviderExists)
			{
				object retVal = _provider.GetProperty(propertyName);
				log.Write("AuthenticationManager::GetProperty(" + propertyName + ") returned " + ((retVal != null) ? "'" + retVal.ToString() + "'" : "null"));
				return retVal;
			}
			else
			{
				log.Write("AuthenticationManager::GetProperty(" + propertyName + ") returning string.Empty because configuration couldn't be found or loaded");
				return string.Empty;
			}
		}
		catch (Exception ex)
		{
			publishException(ex);
			throw;
		}
	}

	/// <summary>
	/// This method retrieves the custom authentication configuration from the application config file
	/// </summary>
	/// <returns>The custom authentication configuration (or null if it doesn't exist)</returns>
	public static CustomAuthenticationConfiguration GetConfig()
	{
		return ConfigurationManager.GetSection(EVENT_SOURCE) as CustomAuthenticationConfiguration;
	}

	private static void publishException(Exception e)
	{
		string eventString = "AuthenticationManager::AuthenticateUser() error" + "\n" + e.ToString();
		// Tracing happens first; event log writing below may fail for lack of rights to create a
		// source.
		Trace.WriteLineIf(_traceSwitch.Level != TraceLevel.Off, eventString);

		// An exception wasn't thrown from calling WriteLine so let's 
		// write to the event log to give the admin a good chance of finding out about a problem
		try
		{
			string source = EVENT_SOURCE;
			try
			{
				if (!System.Diagnostics.EventLog.SourceExists(source))
				{
					System.Diagnostics.EventLog.CreateEventSource(source, "Application");
				}
			}
			catch { source = "Application"; }
			System.Diagnostics.EventLog.WriteEntry(source, eventString, EventLogEntryType.Error);
		}
		catch
		{
		}
	}

	private static IAuthenticationProvider loadProvider(CustomAuthenticationConfiguration config)
	{
		if (config == null)
		{
			throw new ApplicationException("Could not load configuration for OnBase/CustomAuthentication in .config");
		}

		if (config.Type != null && config.Type.Length > 0)
		{
			// Expected form is "TypeName, AssemblyName", e.g. "My.Provider, MyAssembly"; a leading
			// comma gives index 0 and is rejected.
			int index = config.Type.IndexOf(",");
			if (index <= 0)
			{
				// Type must include both the assembly and type separated by a comma
				throw new ArgumentException("Type must include both the assembly and type separated by a comma");
			}
			else
			{
				string typeName = config.Type.Substring(0, index).Trim();
				string assembly = config.Type.Substring(index + 1).Trim();

				new ActivityLog(EVENT_SOURCE).Write("AuthenticationManager::loadProvider() using " + typeName + " in assembly " + assembly);

				// Create and return the CLR class
				Assembly providerAssembly = Assembly.Load(assembly);
				// The signature is checked before any instance is created, so no provider
				// constructor runs for an untrusted assembly.
				validateProvider(providerAssembly.Location);
				IAuthenticationProvider provider = (IAuthenticationProvider)Activator.CreateInstance(providerAssembly.GetType(typeName, true));
				return (IAuthenticationProvider)provider;
			}
		}
		else if (config.ProgId != null && config.ProgId.Length > 0)
		{
			Type type = Type.GetTypeFromProgID(config.ProgId);

			// For COM the server DLL is checked before the object is created, using its registered
			// InprocServer32 path.
			validateCOMProvider(type.GUID);

			// Create and return the COM class
			object COMObj = Activator.CreateInstance(type);
			IAuthenticationProvider provider = COMObj as IAuthenticationProvider;

			if (provider == null)
			{
				// The COMProviderProxy can call the provider through its IDispatch interface with late binding
				provider = new COMProviderProxy(type, COMObj);
			}

			return provider;
		}
		else
		{
			throw new ArgumentException("Either ProgId or Type must be specified for in the .config for CustomAuthentication");
		}
	}

	private static void validateProvider(string location)
	{
		if (!CodeVerificationHelper.VerifyFile(location, _trustedPublicKey))
		{
			throw new ApplicationException("Configured assembly was not signed using trusted certificate");
		}
	}

	private static void validateCOMProvider(Guid guid)
	{
		string location = String.Empty;

		using (RegistryKey InprocServer = Registry.ClassesRoot.OpenSubKey(@"CLSID\{" + guid + @"}\InprocServer32"))
		{
			if (InprocServer == null)
			{
				throw new ApplicationException("Could not open key for " + guid);
			}

			// The default value of InprocServer32 holds the server's file path.
			location = (string)InprocServer.GetValue(null);
		}

		validateProvider(location);
	}
}
