/*
 * Creates plain ParameterQueryNode objects through one shared Instance; Create is virtual, so a
 * subclass can return another node type for the same arguments.
 */
using System.Data;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class ParameterNodeFactory
  {
    internal static ParameterNodeFactory Instance { get; } = new ParameterNodeFactory();

    internal virtual ParameterQueryNode Create(SqlDbType dbType, long columnLength, object parameterValue)
    {
      return new ParameterQueryNode(dbType, columnLength, parameterValue);
    }
  }
}
