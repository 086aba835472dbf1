/*
 * Emits one SQL parameter whose value is either fixed at construction or, when that value is null,
 * taken from the front of the passed-in queue. CreateParameter truncates the value to the column
 * and creates the builder parameter. Build writes the parameter's name and registers it, and
 * BuildNonParameterized writes the escaped value inline.
 */
using System.Collections.Generic;
using System.Data;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal class ParameterQueryNode : QueryNode
  {
    private readonly long _columnLength;
    private readonly object _parameterValue;
    protected SqlDbType DbType { get; }

    internal ParameterQueryNode(SqlDbType dbType, long columnLength, object parameterValue)
    {
      DbType = dbType;
      _columnLength = columnLength;
      _parameterValue = parameterValue;
    }

    internal SqlServerDatabaseParameter CreateParameter(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      Guard.VerifyArgumentNotNull(builder);
      Guard.VerifyArgumentNotNull(passedInValues);

      // A null fixed value means the next queued value is used; if the queue is empty, the value
      // stays null and nothing throws.
      object parameterValue = _parameterValue ?? (passedInValues.Count > 0 ? passedInValues.Dequeue() : null);

      TruncateParameterValue(DbType, _columnLength, ref parameterValue);

      return builder.CreateParameter(DbType, _columnLength, parameterValue);
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      SqlServerDatabaseParameter parameter = CreateParameter(builder, passedInValues);
      builder.Append(parameter.SqlParameter.ParameterName);
      builder.AddParameter(parameter);
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      SqlServerDatabaseParameter parameter = CreateParameter(builder, passedInValues);
      builder.AppendEscapedParameterValue(DbType, parameter.SqlParameter.Value);
    }
  }
}
