using Meldanix.Common.Core.ChangeControl;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// A blank package content for use in situations where it is not available; it cannot query the package and finds no rows.
	/// </summary>
	public class EmptyPackageQuery : IPackageRowQuery
	{
		/// <summary>
		/// A single shared instance is enough because the type holds no state.
		/// </summary>
		internal static EmptyPackageQuery Instance { get; } = new EmptyPackageQuery();

		/// <summary>
		/// False.
		/// </summary>
		public bool CanQueryPackage => false;

		/// <summary>
		/// Returns an empty enumerable.
		/// </summary>
		public IEnumerable<IEGenericDataObject> FindRows(string table, string column, string columnValue)
		{
			// Returns an empty sequence rather than null for any arguments, so callers can
			// enumerate without checks.
			return Enumerable.Empty<IEGenericDataObject>();
		}
	}
}
