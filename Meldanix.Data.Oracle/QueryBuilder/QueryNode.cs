using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Base class for a query node.
    /// </summary>
    internal abstract class QueryNode
    {
        #region Internal Methods

        internal abstract void Build(OracleQueryStringBuilder builder, Queue<object> passedInValues);

        internal abstract void BuildNonParameterized(OracleQueryStringBuilder builder, Queue<object> passedInValues);

        /// <summary>
        /// Truncation is applied before the parameter is created, so the bound value and the
        /// inlined literal agree.
        /// </summary>
        internal void TruncateParameterValue(OracleDataType dataType, long length, ref object value)
        {
            if (dataType == OracleDataType.NChar || dataType == OracleDataType.NVarchar2)
            {
                //replicating the old OBOracleQueryStringBuilder.CreateParameter behavior for NCHAR and NVARCHAR, 
                //where instead of using the more generic TruncateLongParameterValue in BuildParameterValue (i.e. _queryNodeBuilder.AddDelayedParameter),
                //it checked to see if the data type was NCHAR or NVARCHAR2 and immediatly truncated the string here (i.e. _queryNodeBuilder.AddParameter)
                if (value is string stringValue)
                {
                    var maxCharLength = Convert.ToInt32(length);
                    // N types truncate by characters; a length of 0 or less means no limit.
                    // Convert.ToInt32 throws when the length is above int.MaxValue.
                    if (length > 0 && stringValue.Length > length)
                    {
                        value = stringValue.Substring(0, maxCharLength);
                    }
                }
            }
            else if (dataType == OracleDataType.Char 
                || dataType == OracleDataType.Varchar2)
            {
                //replicating the old OBOracleQueryStringBuilder.CreateParameter behavior for CHAR and VARCHAR, 
                //where instead of using the more generic TruncateLongParameterValue in BuildParameterValue (i.e. _queryNodeBuilder.AddDelayedParameter),
                //it checked to see if the data type was CHAR or VARCHAR2 and immediatly truncated the string here (i.e. _queryNodeBuilder.AddParameter)
                if (value is string stringValue)
                {
                    var maxBytes = Convert.ToInt32(length);
                    // CHAR and VARCHAR2 truncate by ANSI byte count; e.g. a limit of 5 on a 7-byte
                    // string keeps the first 5 bytes' worth.
                    value = SubstringOfByteSize(stringValue, maxBytes);
                }
            }
            else if (dataType == OracleDataType.DateOnly && value != null && !(value is DBNull))
            {
                // Ensure that only the date part was passed in, excluding any set time value
                // The ODAC does not remove the time and it is persisted in the database for this OracleDbType
                var dateValue = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                value = dateValue.Date;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// For multi-byte code pages, characters are dropped from the end until the byte count
        /// fits, so no character is ever split.
        /// </summary>
        private static string SubstringOfByteSize(string value, int maxByteCount)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (maxByteCount > 0)
                {
                    var encoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
                    var actualByteCount = encoding.GetByteCount(value);
                    if (actualByteCount > maxByteCount)
                    {
                        if (encoding.IsSingleByte)
                        {
                            value = value.Substring(0, maxByteCount);
                        }
                        else
                        {
                            var chars = value.ToCharArray();
                            var charCount = chars.Length;
                            var bytesTrimmed = 0;

                            while (actualByteCount - bytesTrimmed > maxByteCount)
                            {
                                // Counting one char at a time can miscount a surrogate pair, which
                                // takes two chars.
                                bytesTrimmed += encoding.GetByteCount(chars, charCount - 1, 1);
                                --charCount;
                            }

                            value = new string(chars, 0, charCount);
                        }
                    }
                }
            }

            return value;
        }

        #endregion
    }
}
