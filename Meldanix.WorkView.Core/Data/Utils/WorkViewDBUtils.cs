namespace Meldanix.WorkView.Core.Data.Utils;

using Meldanix.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Data = Meldanix.Data;

public static class WorkViewDBUtils
{
    private static readonly char[] _dbWildCardChars = ['%', '_'];

    /// <summary>
    /// Convert a Meldanix Data type to a Dot Net DataType
    /// </summary>
    /// <param name="dataType">The Meldanix DataType</param>
    /// <param name="provider">The DataProvider being used</param>
    /// <param name="value">The value of the parameter</param>
    /// <returns>DbType which is the converted type to .NET type</returns>
    internal static DbType ConvertDataTypeToDbType(Data.DataType dataType, Data.DatabaseProvider provider, object value)
    {
        DbType convDbType;
        switch (dataType)
        {
            case Data.DataType.Long:
                {
                    // Character maps to a numeric DbType, Decimal on Oracle and Int64 elsewhere,
                    // so callers must pass a numeric value.
                    convDbType = provider == Data.DatabaseProvider.Oracle
                        ? DbType.Decimal
                        : DbType.Int64;
                    break;
                }
            case Data.DataType.DateTimeTZ:
                {
                    convDbType = DbType.DateTimeOffset;
                    break;
                }
            case Data.DataType.DateTime:
            case Data.DataType.Date:
                {
                    convDbType = DbType.DateTime;
                    break;
                }
            case Data.DataType.String:
                {
                    convDbType = DbType.String;
                    break;
                }
            case Data.DataType.FixedLengthString:
                {
                    convDbType = DbType.StringFixedLength;
                    break;
                }
            case Data.DataType.Decimal:
                {
                    convDbType = DbType.Decimal;
                    break;
                }
            case Data.DataType.Float:
                {
                    convDbType = DbType.Double;
                    break;
                }
            default:
                {
                    // Any DataType not listed here throws, so a new DataType must be added to this
                    // switch before it can be used as a parameter.
                    throw new InvalidOperationException(dataType + " is an invalid DataType");
                }
        }
        // Account for the use of wild card characters in string values passed for non-string types
        if (convDbType is not (DbType.String or DbType.StringFixedLength or DbType.AnsiString or DbType.AnsiStringFixedLength))
        {
            // A non-empty string containing % or _ for a numeric or date type is sent as String so
            // pattern values are not converted, for example "12%" for a Decimal column becomes
            // String. Null, DBNull and empty strings keep the mapped type.
            if (value is string valueAsString && !string.IsNullOrEmpty(valueAsString))
            {
                bool containsWildcard = valueAsString.IndexOfAny(_dbWildCardChars) >= 0;
                if (containsWildcard)
                {
                    convDbType = DbType.String;
                }
            }
        }
        return convDbType;
    }

    internal static void AddParameter(ref IDbCommand dbCommand, Data.DataType meldanixDataType, string paramName,
        object? value, Data.DatabaseProvider provider, ParameterDirection direction = ParameterDirection.Input)
    {
        Guard.VerifyArgumentNotNull(dbCommand, "DB command");
        Guard.VerifyArgumentNotNull(meldanixDataType, "DB parameter type");
        Guard.StringIsNotNullOrEmpty(paramName, "DB parameter name");

        // A null value becomes DBNull before type conversion, so nulls keep the mapped DbType.
        value ??= DBNull.Value;
        IDbDataParameter dbParameter = dbCommand.CreateParameter();
      
        // The parameter is named with an @ prefix, but the SQL text uses positional ? markers, so
        // parameters bind by the order they are added.
        dbParameter.ParameterName = $"@{paramName}";

        dbParameter.DbType = ConvertDataTypeToDbType(meldanixDataType, provider, value);
        dbParameter.Direction = direction;
        dbParameter.Value = value;

        _ = dbCommand.Parameters.Add(dbParameter);
    }

    /// <summary>
    /// Create a parameterized SQL statement for update command with a safe way to pass parameters
    /// </summary>
    /// <param name="dbCommand">This is the input DB command object.</param>
    /// <param name="updateCols">This is the IDictionary to contain update column name and its value and data type</param>
    /// <param name="whereCols">This is the IDictionary to contain where clause column name and its value and data type</param>
    /// <param name="tableName">This is the input table name of the update query</param>
    /// <param name="provider">This is the input DataProvider since it differs from platform to platform</param>
    /// <returns>This is the safe SQL string due to the use of parameters</returns>
    internal static string CreateSafeSQLForUpdate(IDbCommand dbCommand, IDictionary<string, (object? value, Data.DataType dataType)> updateCols,
        IDictionary<string, (object val, Data.DataType)> whereCols, string tableName, Data.DatabaseProvider provider)
    {
        Guard.VerifyArgumentNotNull(dbCommand, "DB command");
        Guard.StringIsNotNullOrEmpty(tableName, "Table name");
        Guard.VerifyArgumentNotNull(provider, nameof(provider));
        Guard.VerifyArgumentNotNull(updateCols, "Update columns");

        StringBuilder sb = new();
        if (updateCols.Count == 0)
        {
            // An empty SET list is rejected before any SQL is written.
            throw new ArgumentException("Input parameters are empty", "Update column");
        }

        _ = sb.Append($"UPDATE {tableName} SET ");

        foreach (KeyValuePair<string, (object val, Data.DataType dataType)> updateCol in updateCols)
        {
            // Parameters are added in dictionary enumeration order, which must match the order of
            // the ? markers. Column keys and the table name go into the SQL text unparameterized.
            _ = sb.Append(updateCol.Key).Append('=').Append('?').Append(',');
            AddParameter(ref dbCommand, updateCol.Value.dataType, updateCol.Key,
                updateCol.Value.val, provider);
        }

        // Remove the last comma of SET Clause
        _ = sb.Remove(sb.Length - 1, 1);
        _ = sb.Append(" WHERE ");

        // WHERE parameters are added after all SET parameters, matching their marker positions.
        return AppendSQLWithSafeParams(dbCommand, sb, whereCols, provider);
    }

    #nullable disable
    /// <summary>
    /// Append a parameterized SQL with a safe way to pass parameters
    /// </summary>
    /// <param name="dbCommand">This is the input DB command object</param>
    /// <param name="partialQuery">This is the partial SQL statement of update with append where clause</param>
    /// <param name="whereCols">This is the list of SQL parameters for the where clause of the query</param>
    /// <param name="provider">This is the input DataProvider since it differs from platform to platform</param>
    /// <returns>This is the safe SQL string due to the use of parameters</returns>
    internal static string AppendSQLWithSafeParams(IDbCommand dbCommand, StringBuilder partialQuery, IDictionary<string, (object val, Data.DataType dataType)> whereCols, Data.DatabaseProvider provider)
    {
        Guard.VerifyArgumentNotNull(dbCommand, "DB command");
        Guard.VerifyArgumentNotNull(partialQuery, "SQL query");
        Guard.VerifyArgumentNotNull(provider, nameof(provider));
        Guard.VerifyArgumentNotNull(whereCols, "Where clause parameters");

        StringBuilder updateClause = new();
        // An empty WHERE dictionary throws, so this never emits an update without a condition.
        if (whereCols.Count == 0)
        {
            throw new ArgumentException("Input parameters are empty", "Where clause");
        }

        _ = updateClause.Append('(');
        foreach (KeyValuePair<string, (object val, Data.DataType dataType)> whereCol in whereCols)
        {
            _ = updateClause.Append(whereCol.Key).Append('=').Append('?').Append(" AND ");

            AddParameter(ref dbCommand, whereCol.Value.dataType, whereCol.Key,
                whereCol.Value.val, provider);
        }

        // Remove the last AND of the WHERE clause and add the closing parenthesis.
        _ = updateClause.Remove(updateClause.Length - 5, 5).Append(')');

        return partialQuery.Append(updateClause.ToString()).ToString();
    }
}
