using System;
using System.Data;
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Oracle.DatabaseOperation;
using ODP = Oracle.ManagedDataAccess.Client;
using System.Globalization;
using System.Text;
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// A StringBuilder that can hold database parameters
    /// </summary>
    internal class OracleQueryStringBuilder
    {
        /// <summary>
        /// Parameters are kept in the order they are created, matching the numbered placeholders in
        /// the text.
        /// </summary>
        private List<OracleDatabaseParameter> _parameters = new List<OracleDatabaseParameter>();
        private StringBuilder _stringBuilder = new StringBuilder(256);
        /// <summary>
        /// Numbering is per instance and starts at 0, so placeholders read :0, :1, :2 in creation
        /// order.
        /// </summary>
        private int _parameterCount;
        //===============================================================================
        /// <summary>
        /// Initializes the OracleQueryStringBuilder
        /// </summary>
        public OracleQueryStringBuilder()
        {
        }
        
        //===============================================================================
        /// <summary>
        /// Gets an IEnumerable list of the parameters inside this SqlQueryStringBuilder.
        /// </summary>
        internal IEnumerable<OracleDatabaseParameter> Parameters
        {
            get { return _parameters; }
        }
        //===============================================================================
        /// <summary>
        /// Adds a single character to this SqlQueryStringBuilder
        /// </summary>
        /// <param name="character"></param>
        internal void Append(char character)
        {
            _stringBuilder.Append(character);
        }
        //===============================================================================
        /// <summary>
        /// Copies a string to this SqlQueryStringBuilder
        /// </summary>
        /// <param name="queryString"></param>
        internal void Append(string queryString)
        {
            _stringBuilder.Append(queryString);
        }

        //===============================================================================
        /// <summary>
        /// Copies the contents of another StringBuilder to this SqlQueryStringBuilder
        /// </summary>
        /// <param name="stringBuilder"></param>
        internal void Append(StringBuilder stringBuilder)
        {
            // Copied one character at a time, which copies the other builder's contents without a
            // ToString string.
            for (int i = 0; i < stringBuilder.Length; ++i)
            {
                this._stringBuilder.Append(stringBuilder[i]);
            }
        }
        //===============================================================================
        /// <summary>
        /// Converts the value of this instance to a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _stringBuilder.ToString();
        }

        //===============================================================================
        /// <summary>
        /// Attaches an database parameter to this SqlQueryStringBuilder.
        /// </summary>
        /// <param name="parameter"></param>
        internal void AddParameter(OracleDatabaseParameter parameter)
        {
            _parameters.Add(parameter);
        }
        //===============================================================================
        /// <summary>
        /// Creates a database parameter given a data type for this
        /// SqlQueryStringBuilder, column length, and value for that column length.
        /// </summary>
        /// <param name="dbType"></param>
        /// <param name="columnLength"></param>
        /// <param name="value"></param>
        internal OracleDatabaseParameter CreateParameter(ODP.OracleDbType dbType, long columnLength, object value)
        {
            // The counter is incremented before the null checks, so a rejected value still uses up
            // its number.
            string parameterString = String.Format(":{0}", _parameterCount++);

            // Both null and DBNull are refused; a comparison with NULL must use the Is.Null
            // operator instead.
            if (value == null)
            {
                throw new QueryBuildingException("Missing parameter value for '" + parameterString + "'");
            }
            else if (value is System.DBNull)
            {
                throw new QueryBuildingException("Invalid parameter for " + parameterString + ". Parameter value cannot be equal to null; see operator 'Is.Null' if this was the intention.");

            }
            else
            {
                ODP.OracleParameter parameter = new ODP.OracleParameter(parameterString, dbType);
                // Convert.ToInt32 throws OverflowException when the length does not fit an int.
                parameter.Size = Convert.ToInt32(columnLength);
                parameter.Direction = ParameterDirection.Input;
                // Marked nullable and given no source column, because the value comes from the
                // query and not from a DataRow.
                parameter.IsNullable = true;
                parameter.SourceColumn = String.Empty;
                parameter.SourceVersion = DataRowVersion.Default;
                parameter.Value = value;

                // CreateParameter does not add the parameter; callers pass the result to
                // AddParameter.
                return new OracleDatabaseParameter(parameter);
            }
        }


        //================================================================
        /// <summary>
        /// Appends an escaped version of the parameter to the string builder.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        internal void AppendEscapedParameterValue(OracleDataType type, object obj)
        {
            try
            {
                // Casts made by the Convert calls below surface as QueryBuildingException, with
                // the Oracle type and the CLR type of the value.
                appendEscapedParameterValue(type.DbType, obj);
            }
            catch (InvalidCastException invalidCastException)
            {
                throw new QueryBuildingException(string.Format("Unable to create parameter of OracleDataType '{0}' with argument of type '{1}'",
                                        type.DbType, obj.GetType()),invalidCastException);
            }
        }
        //================================================================
        /// <summary>
        /// Appends an escaped version of the parameter to the string builder.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        private void appendEscapedParameterValue(ODP.OracleDbType type, object obj)
        {
            // A null value is rejected before any conversion.
            Guard.VerifyArgumentNotNull(obj, null);
            string escapedParameter = null;
            switch (type)
            {
                case ODP.OracleDbType.TimeStampTZ:
                    // A value that is neither a DateTimeOffset nor a DateTime leaves
                    // escapedParameter null, so nothing is written for this case.
                    if (obj is DateTimeOffset || obj is DateTime)
                    {
                        var dateConstant = obj is DateTime ? new DateTimeOffset((DateTime)obj) : (DateTimeOffset)obj;
                        // Invariant culture plus a matching TO_TIMESTAMP_TZ mask keep the literal
                        // independent of server and client settings, e.g. '2020-01-02
                        // 03:04:05.000000 +01:00'.
                        var escapedValue = dateConstant.ToString("yyyy-MM-dd HH:mm:ss.ffffff zzz", CultureInfo.InvariantCulture);
                        escapedParameter = string.Format(CultureInfo.InvariantCulture, "TO_TIMESTAMP_TZ('{0}', 'YYYY-MM-DD HH24:MI:SS.FF6 TZH:TZM')", escapedValue);
                    }
                    break;
                case ODP.OracleDbType.Date:
                    // DATE values are written as TO_TIMESTAMP with milliseconds, so fractional
                    // seconds beyond three digits are dropped.
                    var dateTimeEscapedValue = Convert.ToDateTime(obj, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    escapedParameter = string.Format(CultureInfo.InvariantCulture, "TO_TIMESTAMP('{0}', 'YYYY-MM-DD HH24:MI:SS.FF3')", dateTimeEscapedValue);
                    break;
                case ODP.OracleDbType.Char:
                case ODP.OracleDbType.Clob:
                case ODP.OracleDbType.NClob:
                case ODP.OracleDbType.NChar:
                case ODP.OracleDbType.NVarchar2:
                case ODP.OracleDbType.Varchar2:
                    // Doubling single quotes keeps the value inside its quoted literal, e.g.
                    // O'Neil becomes 'O''Neil'.
                    string stringObj = ((string)(Convert.ChangeType(obj, typeof(string), CultureInfo.InvariantCulture))).Replace("'", "''");
                    // National character types use the N'' prefix so the literal is read as
                    // national character data.
                    if (type == ODP.OracleDbType.NClob || type == ODP.OracleDbType.NChar || type == ODP.OracleDbType.NVarchar2)
                        escapedParameter = "N'" + stringObj + "'";
                    else
                        escapedParameter = "'" + stringObj + "'";
                    break;
                case ODP.OracleDbType.Decimal:
                    // Numbers are formatted with invariant culture so the decimal separator is
                    // always a period, never a comma.
                    escapedParameter = Convert.ToDecimal(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                case ODP.OracleDbType.Double:
                    escapedParameter = Convert.ToDouble(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                case ODP.OracleDbType.Int32:
                case ODP.OracleDbType.Int64:
                    escapedParameter = Convert.ToInt64(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    // Any other type is written by its own ToString without quoting or escaping.
                    escapedParameter = obj.ToString();
                    break;
            }
            Append(escapedParameter);
        }
    }
}
