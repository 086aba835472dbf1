/*
 * Looks up a key in the embedded string resources of a given assembly, and returns null when the
 * assembly has no matching resource, the key is absent, or any step throws. GetString asks
 * getResourceManager, which builds one ResourceManager per assembly on first use through
 * resourceManagerFactory and then reuses it from a shared concurrent cache.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Meldanix.Localization
{
	internal class CallingAssemblyStrings
	{
		public static string GetString(string key, CultureInfo info, Assembly callingAssembly)
		{
			string temp = null;

			try
			{
				var resourceManager = getResourceManager(callingAssembly);
				if (resourceManager != null)
				{
					temp = resourceManager.GetString(key, info);
				}
			}
			catch
			{
			}

			return temp;
		}

		private static ResourceManager getResourceManager(Assembly callingAssembly)
		{
			ResourceManager result = null;

			try
			{
				// A null returned by the factory is cached as well, so an assembly without
				// matching resources is scanned only once.
				result = _resourceManagers.GetOrAdd(callingAssembly, resourceManagerFactory);
			}
			catch
			{
			}

			return result;
		}

		private static ResourceManager resourceManagerFactory(Assembly callingAssembly)
		{
			var resourceNames = callingAssembly.GetManifestResourceNames();
			for (int i = resourceNames.Length - 1; i >= 0; i--)
			{
				if (resourceNames[i].EndsWith(_endOfResourceFileName) || resourceNames[i].EndsWith(_endOfStringResourceFileName))
				{
					// Cutting 10 characters drops the ".resources" suffix, so
					// "A.strings.resources" gives the base name "A.strings".
					return new ResourceManager(resourceNames[i].Substring(0, resourceNames[i].Length - 10), callingAssembly);
				}
			}

			return null;
		}

		private static ConcurrentDictionary<Assembly, ResourceManager> _resourceManagers =
			new ConcurrentDictionary<Assembly, ResourceManager>();

		private static string _endOfResourceFileName = ".Properties.Resources.resources";
		private static string _endOfStringResourceFileName = ".strings.resources";
	}
}
