/*
 * Adds shorter overloads to any type-definition index that resolve a row's type without a package
 * query.
 */
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public static class IndexExtensions
	{
		public static bool TryGetTypeForBaseRow(this ITypeDefinitionIndex index, IReadOnlyRow row,
			out IETypeDefinitionBase baseType)
		{
			// Passes the shared empty package query, so only the row's own data can decide its
			// type.
			return index.TryGetTypeForBaseRow(row, EmptyPackageQuery.Instance, out baseType);
		}

		public static bool TryGetTypeForRow(this ITypeDefinitionIndex index, IReadOnlyRow row,
			out IETypeDefinitionBase type)
		{
			return index.TryGetTypeForRow(row, EmptyPackageQuery.Instance, out type);
		}
	}
}
