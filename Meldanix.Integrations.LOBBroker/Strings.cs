/*
 * Looks up localized text through a GetString method that reflection finds in a localization
 * assembly beside the executing assembly. When that method could not be loaded, it returns the key
 * itself.
 */
using Microsoft.Extensions.Logging;
using System.IO;
using System.Reflection;

namespace Meldanix.Integrations.LOBBroker
{
	/// <summary>
	/// Methods for getting resources similar to other assemblies loaded dynamically
	/// </summary>
	static public class Strings
	{
		public const string LocalizationDLLName = "Meldanix.Localization.dll";
		public const string LocalizationAPIType = "Meldanix.Localization.Strings";
		public const string LocalizationMethodName = "GetString";

		private static MethodInfo _localizationGetStringMethodInfo = null;

		/// <summary>
		/// Runs once per application domain before first use, so a failed load is not retried.
		/// </summary>
		static Strings()
		{
			if (_localizationGetStringMethodInfo == null)
			{
				_localizationGetStringMethodInfo = loadLocalizationType();
			}
		}

		public static string GetString(string key, params object[] formatValues)
		{
			// Wraps key and formatValues in a two-element array, so Invoke matches the (string,
			// object[]) signature instead of spreading the params values.
			object[] args = new object[] { key, formatValues };
			if (_localizationGetStringMethodInfo != null)
			{
				return _localizationGetStringMethodInfo.Invoke(null, args) as string;
			}
			else
			{
				// Without the method, the key comes back unformatted, so GetString("STR_X", "a")
				// returns "STR_X".
				return key;
			}
		}
		
		/// <summary>
		/// Returns null on any failure, including an exception from LoadFrom. Errors go to
		/// LOBBrokerLogger.Instance, which drops them if no ILogger has been set yet.
		/// </summary>
		private static MethodInfo loadLocalizationType()
		{
			string basePath = Utilities.GetExecutingAssemblyBasePath();
			MethodInfo getString = null;
			try
			{
				Assembly assembly = Assembly.LoadFrom(Path.Combine(basePath, LocalizationDLLName));
				if (assembly == null)
				{
					LOBBrokerLogger.Instance.LogError(string.Format("Failed to load the assembly '{0}", LocalizationDLLName));
					return null;
				}
				System.Type type = assembly.GetType(LocalizationAPIType);
				if (type == null)
				{
					LOBBrokerLogger.Instance.LogError(string.Format("Failed to create type '{0}", LocalizationAPIType));
					return null;
				}
				
				getString = type.GetMethod(LocalizationMethodName, new System.Type[] { typeof(string), typeof(object[]) });
				if(getString == null)
				{
					LOBBrokerLogger.Instance.LogError(string.Format("Failed to get the {0} methodInfo from type '{1}", LocalizationMethodName, LocalizationAPIType));
					return null;
				}
			}
			catch (System.Exception e)
			{
				LOBBrokerLogger.Instance.LogError(e.Message, e);
			}
			return getString;
		}
	}


}
