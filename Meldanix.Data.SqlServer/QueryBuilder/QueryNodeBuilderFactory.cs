/*
 * Hands out a new, empty QueryNodeBuilder on each Create call through a single shared Instance;
 * the private constructor makes Instance the only factory.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal sealed class QueryNodeBuilderFactory
  {
    internal static QueryNodeBuilderFactory Instance { get; } = new QueryNodeBuilderFactory();

    private QueryNodeBuilderFactory()
    {
    }

    internal QueryNodeBuilder Create()
    {
      return new QueryNodeBuilder();
    }
  }
}
