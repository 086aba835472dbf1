/*
 * Keeps one DataContractSerializer for a base type and rebuilds it when a caller needs known types
 * it lacks, or after a loaded assembly exports types assignable to the base. The known-type set
 * only grows, and every change to it or to the cached serializer happens under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Meldanix.ServiceModel
{
	internal sealed class DataContractSerializerCache
	{
		private DataContractSerializer _cachedSerializer;
		private readonly Type _baseType;
		private bool _gotDerivedTypes;
		private readonly ISet<Type> _knownTypes = new HashSet<Type>();
		private readonly object _lock = new object();

		public DataContractSerializerCache(Type baseType)
		{
			RContract.RequiresNotNull(baseType, nameof(baseType));

			_baseType = baseType;
		}

		public DataContractSerializer GetSerializer(
			IReadOnlyCollection<Type> extraKnownTypes = null)
		{
			// Nulls are dropped, since Put passes a null type for a null thing; a null argument
			// becomes an empty array.
			extraKnownTypes = extraKnownTypes?.Where(t => t != null)?.ToArray() ?? new Type[0];

			lock (_lock)
			{
				if ((null == _cachedSerializer)
					|| !_cachedSerializer.KnownTypes.ContainsAll(extraKnownTypes))
				{
					// Try to discover possible, yet-unknown 'known types'.
					if (!_gotDerivedTypes && !_baseType.IsSealed)
					{
						// Subscribing before the scan lets assemblies loaded during or after it
						// still add their types.
						AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoaded;
						_knownTypes.AddRange(_baseType.EnumerateDerivedTypes());
						_gotDerivedTypes = true;
					}

					_knownTypes.AddRange(extraKnownTypes);

					_cachedSerializer
						= new DataContractSerializer(_baseType, (IEnumerable<Type>)_knownTypes);
				}

				return _cachedSerializer;
			}
		}

		private void OnAssemblyLoaded(object sender, AssemblyLoadEventArgs e)
		{
			Type[] derivedTypes = e.LoadedAssembly
				.GetExportedTypesIfPossible()
				.Where(t => _baseType.IsAssignableFrom(t))
				.ToArray();

			if (derivedTypes.Any())
			{
				lock (_lock)
				{
					_knownTypes.AddRange(derivedTypes);
					_cachedSerializer = null; // Invalidate cached serializer.
				}
			}
		}
	}
}
