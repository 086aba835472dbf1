/*
 * Renders a SQL IN list as a parenthesised, comma-separated set of values. The values come from
 * the list fixed when the node was made or, if that list is empty, from one InClauseList at the
 * head of the passed-in queue. getParameters truncates each value to the column length and turns
 * it into a builder parameter. Build then writes the parameter names and registers the parameters,
 * while BuildNonParameterized writes each escaped value inline.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
  internal sealed class InClauseQueryNode : QueryNode
  {
    private readonly SqlDbType _dbType;
    private readonly long _columnLength;
    private readonly IEnumerable<object> _values;

    internal InClauseQueryNode(SqlDbType dbType, long columnLength, IEnumerable<object> values)
    {
      _dbType = dbType;
      _columnLength = columnLength;
      // Null becomes an empty sequence, which sends getParameters to the queue at build time.
      _values = values ?? Enumerable.Empty<object>();
    }

    private List<SqlServerDatabaseParameter> getParameters(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      Guard.VerifyArgumentNotNull(builder);
      Guard.VerifyArgumentNotNull(passedInValues);

      List<SqlServerDatabaseParameter> databaseParameters = new List<SqlServerDatabaseParameter>();
      // A non-empty fixed list wins and the queue is not touched; an empty fixed list falls
      // through to the queue.
      if (_values.Any())
      {
        // instance parameter values provided
        foreach (object value in _values)
        {
          object trimmedValue = value;
          TruncateParameterValue(_dbType, _columnLength, ref trimmedValue);
          SqlServerDatabaseParameter parameter = builder.CreateParameter(_dbType, _columnLength, trimmedValue);
          databaseParameters.Add(parameter);
        }
      }
      else
      {
        // dynamic parameter values provided (passedInValues)
        if (passedInValues.Count > 0 && passedInValues.Peek() is InClauseList inClauseList)
        {
          // Peek comes before Dequeue, so nothing is consumed when the head is not an
          // InClauseList.
          passedInValues.Dequeue();

          foreach (object value in inClauseList)
          {
            object trimmedValue = value;
            TruncateParameterValue(_dbType, _columnLength, ref trimmedValue);
            SqlServerDatabaseParameter parameter = builder.CreateParameter(_dbType, _columnLength, trimmedValue);
            databaseParameters.Add(parameter);
          }
        }
        else
        {
          // Reached when the queue is empty or its head is any other type, such as a single scalar
          // value.
          throw new QueryBuildingException("Missing parameter values when creating an IN clause");
        }
      }

      return databaseParameters;
    }

    internal override void Build(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      List<SqlServerDatabaseParameter> databaseParameters = getParameters(builder, passedInValues);
      builder.Append('(');
      // Example: three parameters give "(p1, p2, p3)", with a separator only before the second and
      // third; an empty InClauseList gives "()".
      for (int i = 0; i < databaseParameters.Count; i++)
      {
        if (i > 0)
        {
          builder.Append(", ");
        }
        SqlServerDatabaseParameter parameter = databaseParameters[i];
        builder.Append(parameter.SqlParameter.ParameterName);
        builder.AddParameter(parameter);
      }
      builder.Append(')');
    }

    internal override void BuildNonParameterized(SqlServerQueryStringBuilder builder, Queue<object> passedInValues)
    {
      List<SqlServerDatabaseParameter> databaseParameters = getParameters(builder, passedInValues);
      builder.Append('(');
      for (int i = 0; i < databaseParameters.Count; i++)
      {
        if (i > 0)
        {
          builder.Append(", ");
        }
        SqlServerDatabaseParameter parameter = databaseParameters[i];
        // The value read back is the truncated one, so inline output matches what Build would
        // bind.
        builder.AppendEscapedParameterValue(_dbType, parameter.SqlParameter.Value);
      }
      builder.Append(')');
    }
  }
}
