using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Meldanix.ServiceModel
{
	/// <summary>
	/// Provides extension methods relating to data contracts.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Data contracts are defined as those classes and structures adorned with the <see
	/// cref="DataContractAttribute"/>. Classes and structures with the <see
	/// cref="SerializableAttribute"/> may also be deemed as data contracts by virtue of their
	/// ability to be serialized by default mechanisms such as <see cref="DataContractSerializer"/>.
	/// </para>
	/// </remarks>
	public static class DataContractExtensions
	{
		/// <summary>
		/// Determines whether the specified system type has a data contract.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Data contracts are defined as those types adorned with the <see
		/// cref="DataContractAttribute"/>. Types with the <see cref="SerializableAttribute"/> may
		/// also be deemed as data contracts by virtue of their ability to be serialized by default
		/// mechanisms such as <see cref="DataContractSerializer"/>. However, this method does not
		/// consider the <see cref="SerializableAttribute"/> and only returns <c>true</c> for the
		/// specified <paramref name="type"/> if it has the <see cref="DataContractAttribute"/>
		/// applied.
		/// </para>
		/// </remarks>
		/// <param name="type">The type to consider. Cannot be null.</param>
		/// <returns><c>true</c> if the specified <paramref name="type"/> has a <see
		/// cref="DataContractAttribute"/> applied; otherwise <c>false</c>.</returns>
		public static bool HasDataContract(this Type type)
		{
			RContract.RequiresNotNull(type, nameof(type));

			// Passing inherit false means only an attribute declared directly on this type counts.
			return type.GetCustomAttributes(
					typeof(DataContractAttribute),
					inherit: false).Any();
		}

		internal static IEnumerable<Type> EnumerateDerivedTypes(this Type baseType)
		{
			RContract.RequiresNotNull(baseType, nameof(baseType));

			// Dynamic assemblies are skipped because GetExportedTypes is not supported on them.
			// The base type itself is assignable to itself, so it is also yielded.
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(assembly => !assembly.IsDynamic) // Get all the defined assemblies.
				.SelectMany(assembly => assembly.GetExportedTypesIfPossible()) // Get the types within those assemblies.
				.Where(type => baseType.IsAssignableFrom(type)); // Select those that are assignable to the specified base type.
		}

		internal static Type[] GetExportedTypesIfPossible(this Assembly assembly)
		{
			RContract.RequiresNotNull(assembly, nameof(assembly));

			// Assemblies that fail to load their types, for example because of missing
			// dependencies, contribute no types instead of aborting the whole scan.
			try
			{
				return assembly.GetExportedTypes();
			}
			catch
			{
				return new Type[0];
			}
		}
	}
}
