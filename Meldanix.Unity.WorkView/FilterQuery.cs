using Meldanix.Unity;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for executing WorkView Filters.
	/// </summary>
	public sealed class FilterQuery : ExecutableFilterQuery, IIndexed, IIndexedByID, IIndexedByName
	{
		/// <summary>
		/// Runs a stored filter. All execution behaviour comes from ExecutableFilterQuery.
		/// </summary>
		internal FilterQuery(Meldanix.Unity.Application app, Filter filter)
			: base(app, filter)
		{
		}
	}
}
