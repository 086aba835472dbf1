/*
 * Writes aggregate functions in an ORDER BY clause as their double-quoted column alias instead of
 * the function call, and treats Count, Min, Max and Sum functions the same way.
 */
using System;

using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class SqlServerOrderByFunctionVisitor : ISqlFunctionVisitor
  {
    private readonly QueryNodeBuilder _builder;

    internal SqlServerOrderByFunctionVisitor(QueryNodeBuilder builder)
    {
      _builder = builder;
    }

    public void Visit(CountFunction function)
    {
      appendAlias(function);
    }

    public void Visit(MinFunction function)
    {
      appendAlias(function);
    }

    public void Visit(MaxFunction function)
    {
      appendAlias(function);
    }

    public void Visit(SumFunction function)
    {
      appendAlias(function);
    }

    private void appendAlias(SQLFunction column)
    {
      // A null or empty alias stops the build, because there is nothing to refer to.
      if (String.IsNullOrEmpty(column.Alias))
        throw new QueryBuildingException("Functions used in ORDER BY clause must have a column alias");

      // Example: the alias total is written as "total".
      _builder.Append("\"" + column.Alias + "\"");
    }
  }
}
