/*
 * Wraps a parameter in CAST(... AS INT) or CAST(... AS BIGINT), with the target chosen from the
 * default integer type given at construction. Both output modes write the CAST( prefix, then the
 * parameter name or the inline escaped value, then the stored suffix.
 */
using System.Collections.Generic;
using System.Data;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal sealed class ParameterWithCastInfoQueryNode : ParameterQueryNode
  {
    private readonly string _asDataTypeString;

    internal ParameterWithCastInfoQueryNode(SqlDbType dbType, long columnLength, object parameterValue, SqlDbType defaultIntegerType)
      : base(dbType, columnLength, parameterValue)
    {
      // The suffix is computed once and also closes the parenthesis opened by addCast.
      _asDataTypeString = addDataTypeInfo(defaultIntegerType);
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      SqlServerDatabaseParameter parameter = CreateParameter(builder, passedInValues);
      addCast(builder);
      builder.AppendEscapedParameterValue(DbType, parameter.SqlParameter.Value);
      builder.Append(_asDataTypeString);
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      SqlServerDatabaseParameter parameter = CreateParameter(builder, passedInValues);
      addCast(builder);
      builder.Append(parameter.SqlParameter.ParameterName);
      builder.AddParameter(parameter);
      builder.Append(_asDataTypeString);
    }

    private static string addDataTypeInfo(SqlDbType dbType)
    {
      if (dbType == SqlDbType.BigInt)
        return " AS BIGINT)";
      if (dbType == SqlDbType.Int)
        return " AS INT)";
      return string.Empty;
    }

    private static void addCast(SqlServerQueryStringBuilder builder)
    {
      builder.Append("CAST(");
    }
  }
}
