using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.ArchiveLink.ilmwebdav.MethodHandlers
{
	/// <summary>
	/// Locator for all of the WebDAV Method Handlers used by the processor.
	/// </summary>
	/// <NonPublicPublicForTestPurposes />
	internal static class WebDavMethodHandlers
	{
		private static readonly List<IWebDavMethodHandler> _BuiltIn = new List<IWebDavMethodHandler>();

		/// <summary>
		/// Gets all method handlers implemented in this assembly.
		/// </summary>
		public static IEnumerable<IWebDavMethodHandler> BuiltIn
		{
			get
			{
				lock (_BuiltIn)
				{
					// Handlers are created once, by reflection, on first access, and each instance
					// then serves every request. So each non-abstract IWebDavMethodHandler type
					// here needs a parameterless constructor. If the scan finds none, it runs
					// again on each access.
					if (_BuiltIn.Count == 0)
					{
						ScanAssemblies();
					}
				}
				return _BuiltIn;
			}
		}

		private static void ScanAssemblies()
		{
			var builtIn = from type
						  in typeof(WebDAVArchiveLinkProcessor).Assembly.GetTypes()
						  where !type.IsAbstract
						  where typeof(IWebDavMethodHandler).IsAssignableFrom(type)
						  select (IWebDavMethodHandler)Activator.CreateInstance(type);
			_BuiltIn.AddRange(builtIn);
		}
	}
}
