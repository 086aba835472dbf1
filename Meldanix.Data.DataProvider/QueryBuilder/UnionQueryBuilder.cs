/*
 * Public abstract API for setting up a union: its query, whether duplicates are kept, and creating
 * a builder for that query.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder
{
	public abstract class UnionQueryBuilder
	{
		public abstract UnionQueryBuilder SetUnionAll();

		public abstract UnionQueryBuilder SetQuery(SelectQueryBuilder selectQueryBuilder);

		public abstract SelectQueryBuilder CreateSelectQueryBuilder();
	}
}
