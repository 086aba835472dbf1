/*
 * Accumulates the text of a SQL Server statement in a StringBuilder and keeps the parameters that
 * go with it in a separate list. Callers either create a numbered parameter with CreateParameter
 * and register it through AddParameter, or inline a literal with AppendEscapedParameterValue,
 * which converts and quotes the value according to its SqlDbType before appending it. ToString
 * returns only the text, and Parameters exposes the parameters in the order they were added.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// Query string builder and parameter repository
    /// </summary>
    internal sealed class SqlServerQueryStringBuilder
    {
        /// <summary>
        /// Holds parameters in AddParameter order; nothing here removes or deduplicates entries.
        /// </summary>
        private List<SqlServerDatabaseParameter> _parameters = new List<SqlServerDatabaseParameter>();
        /// <summary>
        /// Gives the next suffix for generated parameter names; it only ever increases.
        /// </summary>
        private int _parameterCount;
        private StringBuilder _stringBuilder = new StringBuilder(256);

        /// <summary>
        /// Adds the specified parameter.
        /// </summary>
        /// <param name="parameter"></param>
        internal void AddParameter(SqlServerDatabaseParameter parameter)
        {
            _parameters.Add(parameter);
        }

        /// <summary>
        /// Gets the query string parameters
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<SqlServerDatabaseParameter> Parameters => _parameters;

        /// <summary>
        /// Creates an SqlServerDatabaseParameter
        /// </summary>
        /// <param name="dbType"></param>
        /// <param name="columnLength"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        internal SqlServerDatabaseParameter CreateParameter(SqlDbType dbType, long columnLength, object value)
        {
            // Names are sequential, so the first call yields @p0 and the next @p1. The counter
            // advances before the value checks, so a call that throws still uses up its number.
            string parameterName = string.Format("@p{0}", _parameterCount++);
            if (value == null)
            {
                throw new QueryBuildingException($"Missing parameter value for '{parameterName}'");
            }

            // DBNull is refused, as the message directs, so that null tests use Is.Null instead of
            // a parameter; a plain null has already been refused above as a missing value.
            if (value is DBNull)
            {
                throw new QueryBuildingException(
                    $"Invalid parameter for {parameterName}. Parameter value cannot be equal to null; " +
                    "see operator 'Is.Null' if this was the intention.");
            }

            // The parameter is only returned, not stored, so it appears in Parameters only after
            // AddParameter is called. Convert.ToInt32 throws OverflowException when columnLength
            // is outside the Int32 range.
            return new SqlServerDatabaseParameter(new SqlParameter(parameterName, dbType)
            {
                Size = Convert.ToInt32(columnLength),
                Direction = ParameterDirection.Input,
                IsNullable = true,
                SourceColumn = string.Empty,
                SourceVersion = DataRowVersion.Default,
                Value = value
            });
        }

        /// <summary>
        /// Appends the parameter value escaped
        /// </summary>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        internal void AppendEscapedParameterValue(SqlDbType type, object obj)
        {
            Guard.VerifyArgumentNotNull(obj, null);

            // Only InvalidCastException is wrapped in a QueryBuildingException naming the
            // SqlDbType and the value's runtime type; other conversion errors, such as a
            // FormatException from an unparsable string, pass through unchanged.
            try
            {
                appendEscapedParameterValue(type, obj);
            }
            catch (InvalidCastException cast)
            {
                throw new QueryBuildingException(
                    string.Format("Unable to create parameter of SqlDbType '{0}' with argument of type '{1}'", type, obj.GetType()),
                    cast);
            }
        }

        private void appendEscapedParameterValue(SqlDbType type, object obj)
        {
            string paramAsString = null;
            switch (type)
            {
                case SqlDbType.DateTimeOffset:
                    // A value that is not a DateTimeOffset leaves paramAsString null, and
                    // appending a null string adds nothing.
                    if (obj is DateTimeOffset)
                    {
                        DateTimeOffset dto = (DateTimeOffset)obj;
                        // Keeps six fractional digits and the hh:mm offset, formatted with the
                        // invariant culture so the literal does not depend on the current culture.
                        string dateTimeOffsetParam = dto.ToString("yyyy-MM-dd HH:mm:ss.ffffff zzz", CultureInfo.InvariantCulture);
                        paramAsString = string.Format(CultureInfo.InvariantCulture, "CONVERT(datetimeoffset, '{0}', 127)", dateTimeOffsetParam);
                    }
                    break;
                case SqlDbType.Date:
                case SqlDbType.DateTime:
                    // Date types need to be escaped, and since they can't be passed as parameters
                    // (they always result in 1/1/1900 being captured), the variable should be manually wrapped.
                    string dateTimeParameter = Convert.ToDateTime(obj, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    // Keeps milliseconds to three digits, and wraps the literal in CONVERT with an
                    // explicit style so the server parses it by that style and not by its language
                    // settings.
                    paramAsString = string.Format(CultureInfo.InvariantCulture, "CONVERT(datetime, '{0}', 121)", dateTimeParameter);
                    break;
                case SqlDbType.Char:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                    {
                        // Single quotes are doubled before the value is wrapped, so O'Brien
                        // becomes 'O''Brien'.
                        string parameter = ((string)Convert.ChangeType(obj, typeof(string), CultureInfo.InvariantCulture)).Replace("'", "''");
                        paramAsString = "'" + parameter + "'";
                    }
                    break;
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                    {
                        string parameter = ((string)Convert.ChangeType(obj, typeof(string), CultureInfo.InvariantCulture)).Replace("'", "''");
                        // Uses the same escaping as the non-Unicode case, with the N prefix
                        // marking a Unicode literal: N'O''Brien'.
                        paramAsString = "N'" + parameter + "'";
                    }
                    break;
                case SqlDbType.Decimal:
                    paramAsString = Convert.ToDecimal(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                case SqlDbType.Float:
                    paramAsString = Convert.ToDouble(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                case SqlDbType.Int:
                    {
                        // Int values are converted through Int64, so a value beyond the Int32
                        // range is written as-is instead of failing here.
                        var convertedValue = Convert.ToInt64(obj, CultureInfo.InvariantCulture);
                        paramAsString = convertedValue.ToString(CultureInfo.InvariantCulture);
                    }
                    break;
                case SqlDbType.BigInt:
                    paramAsString = Convert.ToInt64(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                case SqlDbType.Bit:
                default:
                    // Bit and every unlisted type fall back to the value's own ToString, with no
                    // quoting and no culture handling.
                    paramAsString = obj.ToString();
                    break;
            }
            this.Append(paramAsString);
        }


        /// <summary>
        /// Appends a char to the query string
        /// </summary>
        /// <param name="character"></param>
        internal void Append(char character)
        {
            _stringBuilder.Append(character);
        }

        /// <summary>
        /// Appends a string to the query string
        /// </summary>
        /// <param name="queryString"></param>
        internal void Append(string queryString)
        {
            _stringBuilder.Append(queryString);
        }

        /// <summary>
        /// Appends the contents of a string builder
        /// </summary>
        /// <param name="stringBuilder"></param>
        internal void Append(StringBuilder stringBuilder)
        {
            // Copies the content character by character into this builder and leaves the source
            // builder unchanged.
            for (var i = 0; i < stringBuilder.Length; i++)
            {
                _stringBuilder.Append(stringBuilder[i]);
            }
        }

        /// <summary>
        /// Returns only the statement text; the parameters are read separately through Parameters.
        /// </summary>
        public override string ToString()
        {
            return _stringBuilder.ToString();
        }
    }
}
