using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a datastore that will contain content for the lifetime of the application.
	/// </summary>
	/// <remarks>This static class is useful when you need to a content bucket it when the application started.</remarks>
	public static class PersistentDataSourceObjects
	{
		public static readonly HashSet<string> _dataSourceList = new HashSet<string>( StringComparer.InvariantCultureIgnoreCase );
		public static readonly ConcurrentDictionary<string, object> _persistentObjects = new ConcurrentDictionary<string, object>( StringComparer.InvariantCultureIgnoreCase );
		public static readonly object _syncLock = new object();

		public static T GetObject<T>( string dataSourceName, Func<string, T> loader )
		{
			// The calling assembly is part of the key, so each assembly gets its own object for
			// the same datasource and type.
			var callingAssemblyName = Assembly.GetCallingAssembly().FullName;

			var key = $"{callingAssemblyName}\\{dataSourceName}\\{typeof(T).FullName}";

			object dataObject;

			// Grab this guy first in a thread safe method
			if ( !_persistentObjects.TryGetValue( key, out dataObject ) )
			{
				lock ( _syncLock )
				{
					// The loader runs under _syncLock, so a slow loader holds up first loads for
					// all other keys.
					dataObject = _persistentObjects.GetOrAdd(
						key,
						( _ ) => loader( dataSourceName ) );

					_dataSourceList.Add( dataSourceName );
				}
			}
			return ( T )dataObject;
		}

		public static IEnumerable< string > GetDataSourceNames()
		{
			lock ( _syncLock )
			{
				// Copy and return array
				return _dataSourceList.ToArray();
			}
		}
	}
}
