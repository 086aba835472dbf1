/*
 * Pairs a built SELECT query with the loader information gathered while building it, so that a
 * single build call returns both to the caller.
 */
using Meldanix.Data.Query;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	/// <summary>
	/// The result of <see cref="SelectBuilder.Build"/>.
	/// </summary>
	internal class SelectQueryData
	{
		internal SelectQueryData(SelectQuery selectQuery, DataOperation.LoaderInformation loaderInformation)
		{
			SelectQuery = selectQuery;
			LoaderInformation = loaderInformation;
		}

		internal SelectQuery SelectQuery { get; }

		internal DataOperation.LoaderInformation LoaderInformation { get; }
	}
}
