using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Microsoft.Win32;
using System;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Text;

namespace Meldanix.Data
{
    /// <summary>
    /// Utility methods.
    /// </summary>
    public static class DBUtils
    {
        /// <summary>
        /// <para>
        /// Options for appending LIKE clauses.  When combining flags 
        /// the first flag should always be one of the None or PrependWildCard 
        /// options, then the AppendWildCard flag followed by the remaining flags that are being used, and then 
        /// finally the WrapWithSingleQuotes flag last. The following is an example of the correct ordering of 
        /// the flags: PrependWildCard | AppendWildCard | DoNotEscapeSingleQuotes | WrapWithSingleQuotes.  This ordering 
        /// is not necessary when only one flag is used.
        /// </para>
        /// </summary>
        [Obsolete("This is exclusive Meldanix.Data.Legacy functionality and does not exists in Meldanix.Data")]
        public enum LikeClauseOptions
        {
            /// <summary>
            /// A flag for 'none' has been created to allow C# code forget apply the WrapWithSingleQuotes flag when no other flags are being applied.
            /// </summary>
            None = 0x00,
            /// <summary>
            /// The flag to append/postpend the LIKE wild card to this LIKE clause string.
            /// </summary>
            AppendWildCard = 0x01,
            /// <summary>
            /// The flag to wrap the LIKE clause string with single quotes.
            /// </summary>
            WrapWithSingleQuotes = 0x02,
            /// <summary>
            /// The flag to NOT escape single-quotes.
            /// </summary>
            /// <remarks>
            /// This flag should ONLY be used when the LikeValue does not already have all single-quotes escaped.
            /// </remarks>
            DoNotEscapeSingleQuotes = 0x04,
            /// <summary>
            /// The flag to prepend/prefix the LIKE clause string with the LIKE wild card.
            /// </summary>
            PrependWildCard = 0x08,
            /// <summary>
            /// The flag to NOT treat '*' and '?' as wild cards.
            /// </summary>
            /// <remarks>
            /// '%' does not exist in OnBase Syntax but is error prone. Do not use this if you want "95100-%" to return "95100-1234"
            /// </remarks>
            LiteralAsteriskAndQuestionMark = 0x10,
            ContainsText = 17,
            EscapeNothing = 18,
            Everywhere = 19,
            FolderName = 20,
            IgnoreCase = 21,
            IgnoreWhitespace = 22,
            Prefix = 23,
            UpperCase = 24,
            WildCardsAreSearchCharacters = 25,
            /// <summary>
            /// A LIKE clause that matches values beginning with the text: the wild card appended.
            /// </summary>
            BeginsWith = AppendWildCard,
            /// <summary>
            /// A LIKE clause that matches the text anywhere in the value: the wild card prepended
            /// and appended.
            /// </summary>
            All = PrependWildCard | AppendWildCard,
        }

        /// <summary>
        /// Character used to identify a database wildcard
        /// </summary>
        private static readonly char[] _dbWildCardChars = new char[] { '%', '_' };

        /// <summary>
        /// Character used to identify a OnBase wildcard
        /// </summary>
        private static readonly char[] _obWildCardChars = new char[] { '*', '?' };

        /// <summary>
        /// Registry key whose value names are DSN names and whose value data is the driver name. It
        /// is read under both HKLM and HKCU.
        /// </summary>
        private const string ODBC_KEY = @"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources";

        /// <summary>
        /// Default returned by GetDefaultValue for date columns, with an offset of zero.
        /// </summary>
        private static readonly DateTimeOffset OnBaseDefaultDateTime = new DateTimeOffset(1964, 1, 1, 0, 0, 0, TimeSpan.Zero);
       
        /// <summary>
        /// Gets the current database server time for the current database connection.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source being used.</param>
        /// <returns>A <see cref="DateTime"/> object containing the current database date and time.</returns>
        [Obsolete("Consider using DatabaseContext.GetDatabaseTime()")]
        public static DateTime GetDatabaseTime(string dataSourceName)
        {
            DatabaseProperties properties = DatabasePropertiesCache.GetDatabaseProperties(dataSourceName);
            var db = new OnBaseDatabase(properties);
            StringBuilder cmdtext = null;
            // ODBC connections use the {fn now()} escape function, so only Oracle needs a FROM
            // clause.
            if (properties.IsODBC)
            {
                cmdtext = new StringBuilder("SELECT {fn now()} ");
                switch (properties.DatabaseProvider)
                {
                    case DatabaseProvider.SqlServer:
                        break;
                    case DatabaseProvider.Oracle:
                        // Using the DUAL table as shortcut to get around Oracle not allowing a select without a from.
                        cmdtext.Append("FROM DUAL");
                        break;
                    default:
                        // Unsupported providers fall back to the local machine clock, not the
                        // server clock.
                        return DateTime.Now;
                }
            }
            else
            {
                // The addition of support for non ODBC connections needs to not directly use the AccessBase.ServerTime mechanism
                // because some stored procedures invoke transactions which can make the queried table locked until the transaction
                // is complete so other queries, including the AccessBase.ServerTime mechanism get blocked until the commit. To 
                // ensure queries such as this succeed no matter what transaction one is in, the query to get the current time
                // from the database cannot be influenced by the table relation queried, and therefore needs to use a system-level
                // function to get the date or time.

                cmdtext = new StringBuilder();
                switch (properties.DatabaseProvider)
                {
                    // Using the DUAL table as shortcut to get around Oracle not allowing a select without a from.
                    case DatabaseProvider.SqlServer:
                        cmdtext.Append("SELECT GETDATE()");
                        break;
                    case DatabaseProvider.Oracle:
                        cmdtext.Append("SELECT systimestamp FROM DUAL");
                        break;
                    default:
                        return DateTime.Now;
                }
            }

            string sqlSelect = cmdtext.ToString();
            var builder = db.CreateTextCommandBuilder(sqlSelect);
            // The scalar is converted with the invariant culture, so a string result does not
            // depend on the thread culture.
            return Convert.ToDateTime(db.ExecuteScalar(builder), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the utc database time using DateTimeOffset
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <returns>A UTC DateTimeOffset object from the database</returns>
        internal static DateTimeOffset GetUTCDatabaseTimeUsingDateTimeOffset(string dataSourceName)
        {
            var properties = DatabasePropertiesCache.GetDatabaseProperties(dataSourceName);
            var db = new OnBaseDatabase(properties);
            string sqlSelect = null;
            switch (properties.DatabaseProvider)
            {
                // Using the DUAL table as shortcut to get around Oracle not allowing a select without a from.
                case DatabaseProvider.SqlServer:
                    sqlSelect = "SELECT GETUTCDATE()";
                    break;
                case DatabaseProvider.Oracle:
                    sqlSelect = "SELECT sys_extract_utc(systimestamp) FROM DUAL";
                    break;
                default:
                    // Unsupported providers fall back to the local machine's UTC clock.
                    return DateTimeOffset.UtcNow;
            }

            var builder = db.CreateTextCommandBuilder(sqlSelect);
            // The DateTime is marked as UTC before conversion, so the offset is always zero.
            return new DateTimeOffset(DateTime.SpecifyKind(Convert.ToDateTime(db.ExecuteScalar(builder), CultureInfo.InvariantCulture), DateTimeKind.Utc));
        }

        /// <summary>
        /// Gets the current database server utc time for the current database connection.
        /// </summary>
        /// <returns>A <see cref="DateTime"/> object containing the current database date and time.</returns>
        [Obsolete("Consider using DatabaseContext.GetDatabaseTime()")]
        public static DateTime GetUTCDatabaseTime(this string dataSourceName)
        {
            // .DateTime drops the offset, and the result has Kind Unspecified.
            return GetUTCDatabaseTimeUsingDateTimeOffset(dataSourceName).DateTime;
        }

        /// <summary>
        /// Gets the default value according to the data type.
        /// </summary>
        /// <param name="type">The <see cref="DataType"/> of the column of the default value.</param>
        /// <returns>The default value for the specified <paramref name="type"/>.</returns>
        [Obsolete("This is exclusive Meldanix.Data.Legacy functionality and does not exists in Meldanix.Data")]
        public static object GetDefaultValue(DataType type)
        {
            switch (type)
            {
                case DataType.DateTime:
                case DataType.DateTimeZone:
                    // Plain date types receive the DateTime part of the default, with Kind
                    // Unspecified.
                    return OnBaseDefaultDateTime.DateTime;
                case DataType.DateTimeOffset:
                    return OnBaseDefaultDateTime;
                case DataType.String:
                case DataType.StringFixed:
                    return string.Empty;
                case DataType.Currency:
                case DataType.CurrencyFuture:
                case DataType.Numeric:
                    return decimal.Zero;
                case DataType.Double:
                    return 0D;
                case DataType.Long:
                    return 0L;
                default:
                    // Any other DataType, such as Text or Unknown, has no default and gets null.
                    return null;
            }
        }

        /// <summary>
        /// Gets the SQL representation of the given object value according to the object type.
        /// All non-alphanumeric strings will be escaped or limited to the acceptable character set (e.g. ' becomes '')
        /// </summary>
        /// <param name="properties">Database's properties</param>
        /// <param name="obj">The object from which to get the SQL string.</param>
        /// <returns>A <see cref="string"/> object representing the SQL version of the Type-specific formatted <paramref name="obj"/>.</returns>
        [Obsolete("This is exclusive Meldanix.Data.Legacy functionality and does not exists in Meldanix.Data")]
        public static string GetSQLValue(DatabaseProperties properties, object obj)
        {
            Guard.VerifyArgumentNotNull(properties);
            // A null value throws here rather than being rendered as SQL NULL.
            Guard.VerifyArgumentNotNull(obj);

            Type t = obj.GetType();
            TypeCode typeCode = Type.GetTypeCode(t);

            switch (typeCode)
            {
                case TypeCode.DateTime:
                    // Everything is the same in ODBC and its DB-specific inclination, except for how to convert datetimes into a valid string value
                    // This method replaces the old AccessUtility.ConvertDatetimeToSQLValue that also defaulted SQL Server datetime range
                    if (properties.IsODBC)
                    {
                        // need to handle scenario of passing offset datetime in on ODBC
                        if (t == typeof(DateTime))
                        {
                            // Produces an ODBC timestamp escape with milliseconds, e.g. {ts
                            // '2006-07-13 12:34:04.000'}.
                            return GetODBCTimeStamp(Convert.ToDateTime(obj, CultureInfo.InvariantCulture));
                        }
                        else if (t == typeof(DateTimeOffset))
                        {
                            return GetODBCTimeStamp(((DateTimeOffset)obj).DateTime);
                        }
                    }
                    else
                    {
                        // ocic datetime parameters allow all formats that are valid for the targeted column, so we
                        // need 3 distinct scenarios instead of 2.

                        switch (properties.DatabaseProvider)
                        {
                            case DatabaseProvider.SqlServer:
                                {
                                    // Style 121 parses yyyy-mm-dd hh:mi:ss.mmm, e.g.
                                    // CONVERT(datetime, '2006-07-13 12:34:04.120', 121).
                                    string dt = Convert.ToDateTime(obj, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                                    return string.Format(CultureInfo.InvariantCulture, "CONVERT(datetime, '{0}', 121)", dt);
                                }
                            case DatabaseProvider.Oracle:
                                {
                                    // Milliseconds are not written, so 12:34:04.120 is sent as
                                    // 12:34:04.
                                    string dt = Convert.ToDateTime(obj, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                                    return string.Format(CultureInfo.InvariantCulture, "TO_DATE('{0}', 'YYYY-MM-DD HH24:MI:SS')", dt);
                                }
                        }

                        // Reached only for non-ODBC providers other than SQL Server and Oracle.
                        throw new InvalidOperationException("Unknown database provider");
                    }
                    break;
                case TypeCode.Char:
                case TypeCode.String:
                    {
                        string s = Convert.ToString(obj);

                        // The N prefix makes the literal Unicode. Quotes are doubled, so O'Brien
                        // becomes N'O''Brien'.
                        if (properties?.SupportsUnicode == true)
                        {
                            return "N'" + GetSqlEscapedString(s.ToString(CultureInfo.InvariantCulture)) + "'";
                        }
                        return "'" + GetSqlEscapedString(s.ToString(CultureInfo.InvariantCulture)) + "'";
                    }
                case TypeCode.Decimal:
                    // The invariant culture keeps '.' as the decimal separator whatever the thread
                    // culture, e.g. 1234.5.
                    return Convert.ToDecimal(obj).ToString(CultureInfo.InvariantCulture);
                case TypeCode.Double:
                case TypeCode.Single:
                    // A Single is widened to double before formatting, so its text can show extra
                    // digits.
                    return Convert.ToDouble(obj).ToString(CultureInfo.InvariantCulture);
                case TypeCode.Boolean:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    {
                        // A Boolean becomes 1 or 0. A UInt64 above long.MaxValue makes
                        // Convert.ToInt64 throw OverflowException.
                        var longObject = Convert.ToInt64(obj, CultureInfo.InvariantCulture);
                        if (!properties.Supports64BitNumbers)
                        {
                            // An out-of-range value is only logged. The value is still emitted
                            // unchanged.
                            if (longObject > int.MaxValue || longObject < int.MinValue)
                            {
                                WarningLogWriter.Write("Value is either too large or too small to fit in a 32 bit integer column {0}{1}", Environment.NewLine, Environment.StackTrace);
                            }
                        }
                        return longObject.ToString(CultureInfo.InvariantCulture);
                    }
            }

            // Any other type, including DateTimeOffset (whose TypeCode is Object), uses its own
            // ToString.
            return obj.ToString();
        }

        /// <summary>
        /// Gets the <see cref="OdbcType"/> for the given <paramref name="obj"/>' <see cref="TypeCode"/> or if its DateTimeOffset
        /// </summary>
        /// <param name="obj">The <see cref="object"/>.</param>
        /// <param name="length">The length of the parameter.</param>
        /// <returns></returns>
        internal static OdbcType GetOdbcTypeFromObjectType(DatabaseProperties props, object obj, out int length)
        {
            // Among TypeCode.Object types only DateTimeOffset is accepted. Single, Int16, Char and
            // the other unlisted codes throw NotSupportedException.
            Guard.VerifyArgumentNotNull(obj);

            length = 0;
            Type type = obj.GetType();
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Object:
                    {
                        if (type != typeof(DateTimeOffset))
                        {
                            throw new NotSupportedException();
                        }
                        return OdbcType.DateTime;
                    }
                case TypeCode.DateTime:
                    {
                        return OdbcType.DateTime;
                    }
                case TypeCode.String:
                    {
                        // Length is the character count, e.g. "abc" gives 3. Non-string types
                        // leave it at 0.
                        length = obj.ToString().Length;
                        if (props.SupportsUnicode)
                        {
                            return OdbcType.NChar;
                        }
                        return OdbcType.Char;
                    }
                case TypeCode.Decimal:
                    {
                        return OdbcType.Decimal;
                    }
                case TypeCode.Double:
                    {
                        return OdbcType.Double;
                    }
                case TypeCode.Boolean:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    {
                        // Oracle is checked first, so it always gets Decimal, whatever
                        // Supports64BitNumbers says.
                        if (props.DatabaseProvider == DatabaseProvider.Oracle)
                        {
                            return OdbcType.Decimal;
                        }

                        if (props.Supports64BitNumbers)
                        {
                            return OdbcType.BigInt;
                        }
                        return OdbcType.Int;
                    }
                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }

        /// <summary>
        /// Gets the driver name for the given DataSourceName.
        /// </summary>
        /// <param name="dataSourceName">The data source name who's driver is sought.</param>
        /// <returns>The driver name</returns>
        [Obsolete("This is exclusive Meldanix.Data.Legacy functionality and does not exists in Meldanix.Data")]
        public static string GetDriverNameFromRegistry(string dataSourceName)
        {
            // A Local Machine DSN takes precedence over a Current User DSN with the same name.
            string driverName = null;

            // Check whether there is a Local Machine DSN with the name given
            using (var regKey = Registry.LocalMachine.OpenSubKey(ODBC_KEY))
            {
                if (regKey != null)
                {
                    // A missing value yields null, which Convert.ToString turns into an empty
                    // string. The Current User lookup then runs.
                    driverName = Convert.ToString(regKey.GetValue(dataSourceName), CultureInfo.InvariantCulture);
                }
            }

            // If there were no results, check whether there is a Current User DSN with the name given
            if (string.IsNullOrEmpty(driverName))
            {
                using (var regKey = Registry.CurrentUser.OpenSubKey(ODBC_KEY))
                {
                    if (regKey != null)
                    {
                        driverName = Convert.ToString(regKey.GetValue(dataSourceName), CultureInfo.InvariantCulture);
                    }
                }
            }

            // Never returns null. The result is empty when the DSN is found in neither hive.
            return string.IsNullOrEmpty(driverName) ? string.Empty : driverName;
        }

        /// <summary>
        /// Checks whether a given bitflag is set ON
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bitField">The bitfield to check</param>
        /// <param name="flag">The flag to check</param>
        /// <returns>true if the specified flag is on in the specified bitfield.</returns>
        internal static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible
        {
            // True only when every bit of flag is set in bitField. A zero flag such as None is
            // always reported as set.
            return (bitField.ToInt64(null) & flag.ToInt64(null)) == flag.ToInt64(null);
        }

        /// <summary>
        /// Generates a LIKE clause based on the given values. The value of the constant <paramref name="likeValue"/> parameter 
        /// is added to the LIKE clause built by this method.
        /// </summary>
        /// <param name="props">The properties for the database being used.</param>
        /// <param name="likeValue">The value to put into the LIKE clause. The string is escaped and either 
        /// wrapped inside the OR single quotes or wildcard characters based on the value of the 
        /// <paramref name="options"/> parameter. The string must not be NULL.</param>
        /// <param name="options">Options for how to setup the LIKE clause.</param>
        /// <param name="pattern">The generated LIKE value.</param>
        /// <param name="escapeCharacter">The generated escape character string or null if there is no escape character in the pattern.</param>
        [Obsolete("This is exclusive Meldanix.Data.Legacy functionality and does not exists in Meldanix.Data")]
        public static void GetLikeClauseFragments(DatabaseProperties props, object likeValue, LikeClauseOptions options, out string pattern, out string escapeCharacter)
        {
            Guard.VerifyArgumentNotNull(likeValue, "likeValue");
            Guard.VerifyArgumentNotNull(props);

            var wrapWithSingleQuotes = IsFlagSet(options, LikeClauseOptions.WrapWithSingleQuotes);
            escapeCharacter = null;

            string stringValue = likeValue.ToString();
            // The capacity allows every character to be escaped (doubling the length), plus room
            // for the quotes and wildcards.
            var builder = new StringBuilder((stringValue.Length * 2) + 13);
            if (wrapWithSingleQuotes)
            {
                if (props.SupportsUnicode)
                {
                    builder.Append("N'");
                }
                else
                {
                    builder.Append("'");
                }
            }

            if (IsFlagSet(options, LikeClauseOptions.PrependWildCard))
            {
                builder.Append("%");
            }

            // '!' is the escape character, so it is itself escaped, letting a literal '!' in the
            // input survive. NUL is escaped as well.
            char[] escapeChars = getEscapeCharacters(props.DatabaseProvider);
            int substringIndex = 0;
            int characterIndex = stringValue.IndexOfAny(escapeChars, substringIndex);

            while (characterIndex != -1)
            {
                // Copies unchanged the text between the previous special character and this one.
                builder.Append(stringValue, substringIndex, characterIndex - substringIndex);

                // Use '!' as escape char
                builder.Append('!').Append(stringValue[characterIndex]);

                // The search resumes after the escaped character, so "50%_a" becomes "50!%!_a".
                substringIndex = characterIndex + 1;
                characterIndex = stringValue.IndexOfAny(escapeChars, substringIndex);
            }

            // Copies the tail after the last special character, or the whole string when none was
            // found.
            if (substringIndex < stringValue.Length)
            {
                builder.Append(stringValue, substringIndex, stringValue.Length - substringIndex);
            }

            // This runs after escaping, so the '%' and '_' produced from '*' and '?' act as live
            // wildcards, e.g. "ab*" becomes "ab%".
            if (!IsFlagSet(options, LikeClauseOptions.LiteralAsteriskAndQuestionMark))
            {
                builder.Replace('*', '%');
                builder.Replace('?', '_');
            }

            // The opening quote or N' is already in the builder, so skipChars keeps it from being
            // doubled. The closing quote is appended only after this step for the same reason.
            if (!IsFlagSet(options, LikeClauseOptions.DoNotEscapeSingleQuotes) && builder.Length > 0)
            {
                int skipChars = 0;

                if ((wrapWithSingleQuotes) && (props.SupportsUnicode))
                {
                    skipChars = 2;
                }
                else if (wrapWithSingleQuotes)
                {
                    skipChars = 1;
                }

                // The number of characters being skipped in the LIKE value directly impacts the number of characters examined in the search
                builder.Replace("'", "''", skipChars, builder.Length - skipChars);
            }

            // The trailing wildcard is added after quote doubling and before the closing quote.
            if (IsFlagSet(options, LikeClauseOptions.AppendWildCard))
            {
                builder.Append("%");
            }

            if (wrapWithSingleQuotes)
            {
                builder.Append("'");
            }

            // substringIndex only moves past 0 when at least one character was escaped, so the
            // escape character is reported only then.
            if (substringIndex > 0)
            {
                escapeCharacter = "!";
            }

            pattern = builder.ToString();
        }

        /// <summary>
        /// Gets Meldanix.Data.DataType from the given Type
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        internal static DataType GetDataTypeFromType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Object:
                    if (t != typeof(DateTimeOffset))
                    {
                        return DataType.Unknown;
                    }
                    return DataType.DateTimeOffset;
                case TypeCode.DateTime:
                    // A DateTime maps to DateTimeOffset, not DateTime.
                    return DataType.DateTimeOffset;
                case TypeCode.String:
                    return DataType.StringFixed;
                case TypeCode.Decimal:
                    return DataType.Currency;
                case TypeCode.Double:
                    return DataType.Double;
                case TypeCode.Boolean:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return DataType.Long;
                default:
                    return DataType.Unknown;
            }
        }

        /// <summary>
        /// To get escape characters
        /// </summary>
        /// <param name="dbType"></param>
        /// <returns></returns>
        private static char[] getEscapeCharacters(DatabaseProvider dbType)
        {
            if (dbType == DatabaseProvider.SqlServer)
            {
                // SQL Server LIKE treats '[', ']' and '^' as character-class syntax, so they are
                // escaped too.
                return new char[] { '!', '%', '_', '[', ']', '^', '\0' };
            }

            return new char[] { '!', '%', '_', '\0' };
        }

        /// <summary>
        /// Generates a LIKE clause based on the given values. The value of the constant <paramref name="likeValue"/> parameter 
        /// is added to the LIKE clause built by this method.
        /// </summary>
        /// <param name="props">The properties for the database being used.</param>
        /// <param name="likeValue">The value to put into the LIKE clause. The string is escaped and either 
        /// wrapped inside the OR single quotes or wildcard characters based on the value of the 
        /// <paramref name="options"/> parameter. The string must not be NULL.</param>
        /// <param name="options">Options for how to setup the LIKE clause.</param>
        /// <returns>The LIKE clause based on the given values. The value of the constant <paramref name="likeValue"/> 
        /// parameter is added to the LIKE clause built by this method. An empty string is returned if the value is empty.</returns>
        [Obsolete("This is exclusive Meldanix.Data.Legacy functionality and does not exists in Meldanix.Data")]
        public static string GetLikeClause(DatabaseProperties props, object likeValue, LikeClauseOptions options)
        {
            // When an escape character was used, ESCAPE '!' follows the pattern, e.g. 'a!%b'
            // ESCAPE '!'. This happens whether or not the pattern was quoted.
            GetLikeClauseFragments(props, likeValue, options, out var pattern, out var escapeCharacter);

            if (!string.IsNullOrEmpty(escapeCharacter))
            {
                pattern += " ESCAPE '" + escapeCharacter + "'";
            }

            return pattern;
        }

        /// <summary>
        /// Gets the SQL representation for the given <see cref="Operator"/> <paramref name="op"/>.
        /// </summary>
        /// <param name="op">The operator to evaluate.</param>
        /// <returns>A string representation of the given <paramref name="op"/>.</returns>
        internal static string GetOperatorString(Operator op)
        {
            switch (op)
            {
                case Operator.Equal:
                    {
                        return "=";
                    }
                case Operator.NotEqual:
                    {
                        return "<>";
                    }
                case Operator.GreaterThan:
                    {
                        return ">";
                    }
                case Operator.GreaterThanOrEqual:
                    {
                        return ">=";
                    }
                case Operator.LessThan:
                    {
                        return "<";
                    }
                case Operator.LessThanOrEqual:
                    {
                        return "<=";
                    }
                case Operator.Like:
                    {
                        return "LIKE";
                    }
                case Operator.NotLike:
                    {
                        return "NOT LIKE";
                    }
                case Operator.InLogic:
                    {
                        // InLogic contributes no operator text.
                        return string.Empty;
                    }
                case Operator.InStatement:
                    {
                        return "IN";
                    }
                case Operator.NotInStatement:
                    {
                        return "NOT IN";
                    }
                default:
                    {
                        throw new NotSupportedException("Invalid operator: " + op.ToString());
                    }
            }
        }

        /// <summary>
        /// Checks if the searchValue requires trimming
        /// </summary>
        /// <param name="props"></param>
        /// <param name="searchValue">The value to analyze for search.</param>
        /// <returns></returns>
        [Obsolete("This is exclusive Meldanix.Data.Legacy functionality and does not exists in Meldanix.Data")]
        public static bool IsRightTrimNeeded(DatabaseProperties props, string searchValue)
        {
            Guard.StringIsNotNullOrEmpty(searchValue, "searchValue");
            Guard.VerifyArgumentNotNull(props);

            bool rightTrimNeeded = false;
            // A value whose last character is '*' never needs trimming. The guard rules out empty
            // input.
            if (searchValue.LastIndexOf('*') == (searchValue.Length - 1))
            {
                return rightTrimNeeded;
            }

            // Only values containing '*' or '?' can need trimming. On SQL Server this is the case
            // only when Unicode is supported.
            if (searchValue.IndexOfAny(_obWildCardChars) >= 0)
            {
                if (props.DatabaseProvider == DatabaseProvider.SqlServer)
                {
                    if (props.SupportsUnicode)
                    {
                        rightTrimNeeded = true;
                    }
                }
                else
                {
                    rightTrimNeeded = true;
                }
            }
            return rightTrimNeeded;
        }

        /// <summary>
        /// Gets the <see cref="DbType"/> for the given <paramref name="obj"/>' <see cref="TypeCode"/> or if its DateTimeOffset.
        /// </summary>
        /// <param name="props"></param>
        /// <param name="obj">The <see cref="object"/>.</param>
        /// <param name="length">The length of the parameter.</param>
        /// <returns>DbType</returns>
        internal static DbType GetDbTypeFromObjectType(DatabaseProperties props, object obj, out int length)
        {
            Guard.VerifyArgumentNotNull(obj);

            length = 0;
            Type type = obj.GetType();
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Object:
                    {
                        if (type != typeof(DateTimeOffset))
                        {
                            throw new NotSupportedException();
                        }
                        return DbType.DateTimeOffset;
                    }
                case TypeCode.DateTime:
                    {
                        return DbType.DateTime;
                    }
                case TypeCode.String:
                    {
                        length = obj.ToString().Length;
                        return DbType.StringFixedLength;
                    }
                case TypeCode.Decimal:
                    {
                        return DbType.Decimal;
                    }
                case TypeCode.Double:
                    {
                        return DbType.Double;
                    }
                case TypeCode.Boolean:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    {
                        if (props.DatabaseProvider == DatabaseProvider.Oracle)
                        {
                            return DbType.Decimal;
                        }

                        if (props.Supports64BitNumbers)
                        {
                            return DbType.Int64;
                        }
                        return DbType.Int32;
                    }
                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }

        /// <summary>
        /// Gets the SQL representation for the given <see cref="Connector"/> <paramref name="connector"/>.
        /// </summary>
        /// <param name="connector"></param>
        /// <returns>A string representation of the given <paramref name="connector"/>.</returns>
        internal static string GetConnectorString(Connector connector)
        {
            switch (connector)
            {
                case Connector.None:
                    {
                        return string.Empty;
                    }
                case Connector.AND:
                    {
                        return "AND";
                    }
                case Connector.OR:
                    {
                        return "OR";
                    }
                default:
                    {
                        throw new NotSupportedException("Invalid connector: " + connector.ToString());
                    }
            }
        }

        /// <summary>
        /// Getting the columnlength and DbType based on the datatype
        /// </summary>
        /// <param name="dataType">datatype of the column</param>
        /// <param name="value">value for the corresponding column in the datatable</param>
        /// <param name="provider">databasetype for the current session</param>
        /// <param name="dbType">converted dbtype for the given datatype</param>
        /// <param name="columnLength">length of the column</param>
        internal static void ConvertDataTypeToDbType(DataType dataType, DatabaseProvider provider, object value, out System.Data.DbType dbType, ref long columnLength)
        {

            switch (dataType)
            {
                case DataType.StringFixed:
                    dbType = DbType.StringFixedLength;
                    break;
                case DataType.String:
                    dbType = DbType.String;
                    break;
                case DataType.DateTimeZone:
                case DataType.DateTime:
                    dbType = DbType.DateTime;
                    // Only fixed-size types set columnLength. String and Text cases leave the
                    // caller's value as it was.
                    columnLength = 8;
                    break;
                case DataType.DateTimeOffset:
                    dbType = DbType.DateTimeOffset;
                    columnLength = 16;
                    break;
                case DataType.Long:
                    // Oracle receives Long values as Decimal.
                    dbType = provider == DatabaseProvider.Oracle ? DbType.Decimal : DbType.Int64;
                    columnLength = 8;
                    break;
                case DataType.Currency:
                case DataType.CurrencyFuture:
                case DataType.Numeric:
                    dbType = DbType.Decimal;
                    columnLength = 26;
                    break;
                case DataType.Double:
                    dbType = DbType.Double;
                    columnLength = 8;
                    break;
                case DataType.Text:
                    dbType = DbType.String;
                    break;
                default:
                    throw new InvalidOperationException(dataType.ToString() + " is an invalid DataType");
            }

            //ensure that values containing special characters are always treated as fully unicode, utilizing "like" appropriately     
            if (!(dbType == DbType.String || dbType == DbType.StringFixedLength ||
                dbType == DbType.AnsiStringFixedLength || dbType == DbType.AnsiString))
            {
                string tmpStr = value as string;

                if (!string.IsNullOrEmpty(tmpStr) && tmpStr.IndexOfAny(_dbWildCardChars) >= 0)
                {
                    dbType = DbType.String;
                }
            }

        }

        /// <summary>
        /// Parse a given string and return an escaped sql string
        /// </summary>
        /// <param name="stringValue">The string value to parse and escape</param>
        /// <returns>An escaped sql string</returns>
        internal static string GetSqlEscapedString(string stringValue)
        {
            // Null and empty both become an empty string.
            if (string.IsNullOrEmpty(stringValue))
            {
                return string.Empty;
            }
            // Escape all single quotes in the string value. In SQL, they are escaped with another single quote.
            return stringValue.Replace("'", "''");
        }

        /// <summary>
        /// ODBC timestamps are sent as {ts '2006-07-13 12\:34\:04'}
        /// </summary>
        /// <param name="dt">the date to convert</param>
        /// <returns>the ODBC Timestamp String.</returns>
        internal static string GetODBCTimeStamp(DateTime dt)
        {
            StringBuilder builder = new StringBuilder(64);
            builder.Append("{ts '");
            // The colons are escaped so they stay literal, e.g. {ts '2006-07-13 12:34:04.000'}.
            builder.Append(dt.ToString(@"yyyy-MM-dd HH\:mm\:ss.fff", CultureInfo.InvariantCulture));
            builder.Append("'}");
            return builder.ToString();
        }

        /// <summary>
        /// Formats the object to be put in the column by datatype
        /// </summary>
        /// <param name="properties">The database properties</param>
        /// <param name="dataType">The data type of the column to be set</param>
        /// <param name="value">The value to set the column</param>
        /// <returns>Formatted value to put in the column.</returns>
        internal static string ConvertToColumnValue(DatabaseProperties properties, DataType dataType, object value)
        {

            switch (dataType)
            {
                case DataType.String:
                case DataType.StringFixed:
                    if (properties.SupportsUnicode)
                    {
                        // value.ToString() throws if value is null.
                        return string.Format(CultureInfo.InvariantCulture, "N'{0}'", GetSqlEscapedString(value.ToString()));
                    }
                    return string.Format(CultureInfo.InvariantCulture, "'{0}'", GetSqlEscapedString(value.ToString()));
                case DataType.DateTime:
                case DataType.DateTimeOffset:
                case DataType.DateTimeZone:
                    string dateTimeContent = null;
                    DateTime dateValue = value is DateTimeOffset offsetValue ? offsetValue.DateTime : Convert.ToDateTime(value, CultureInfo.InvariantCulture);

                    if (properties.IsODBC)
                    {
                        dateTimeContent = GetODBCTimeStamp(dateValue);
                    }
                    else
                    {
                        switch (properties.DatabaseProvider)
                        {
                            case DatabaseProvider.Oracle:
                                // Seconds precision only. Milliseconds are not written.
                                string converted = dateValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                                dateTimeContent = string.Format("TO_TIMESTAMP('{0}', 'YYYY-MM-DD HH24:MI:SS')", converted);
                                break;
                            case DatabaseProvider.SqlServer:
                                string converted2 = dateValue.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                                dateTimeContent = string.Format(CultureInfo.InvariantCulture, "CONVERT(datetime, '{0}', 121)", converted2);
                                break;
                            default:
                                throw new InvalidOperationException("Unknown database provider");
                        }
                    }
                    return string.Format(CultureInfo.InvariantCulture, "{0}", dateTimeContent);

                case DataType.CurrencyFuture:
                case DataType.Currency:
                case DataType.Numeric:
                    // This is an unboxing cast, so value must be a boxed decimal. A boxed int or
                    // double throws InvalidCastException.
                    decimal currencyValue = (decimal)value;
                    return string.Format(CultureInfo.InvariantCulture, "{0}", currencyValue.ToString(CultureInfo.InvariantCulture));

                case DataType.Double:
                    // This is an unboxing cast, so value must be a boxed double.
                    double doubleValue = (double)value;
                    return string.Format(CultureInfo.InvariantCulture, "{0}", doubleValue.ToString(CultureInfo.InvariantCulture));

                case DataType.Long:
                    return string.Format(CultureInfo.InvariantCulture, "{0}", Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));

                default:
                    throw new InvalidConstraintException("Invalid data type for SQL parameter: " + dataType.ToString());
            }
        }

        /// <summary>
        /// Appends the escaped column name and alias to a given <see cref="StringBuilder"/> for querying a given <see cref="OnBaseDatabase"/>.
        /// </summary>
        /// <param name="database">The database the builder will be used to query.</param>
        /// <param name="builder">The StringBuilder to append the column.</param>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnLength">The length of the column.</param>
        /// <param name="columnAlias">The alias of the column.</param>
        /// <param name="tableAlias">The alias of the table the column is associated with.</param>
        internal static void AppendColumnToQueryStringBuilder(OnBaseDatabase database, StringBuilder builder, string columnName, long columnLength, string columnAlias, string tableAlias)
        {
            Guard.VerifyArgumentNotNull(database, "database");
            Guard.VerifyArgumentNotNull(builder, "builder");

            string alias = columnAlias;

            string escapedColumn = null;
            string colName = null;

            // A column name with a space is double-quoted, unless the alias contains "_fn" or the
            // name already starts with '[' or '"'.
            if (columnName.Contains(" ") && (alias == null || !alias.Contains("_fn")))
            {
                // With alias "_1" and a "0-" prefix, only the part after the prefix is quoted,
                // e.g. 0-my col becomes 0-"my col".
                if ((string.Equals(alias, "_1")) && (columnName.StartsWith("0-")))
                {
                    string column = columnName.Substring(2);

                    if ((column[0] != '[') && (column[0] != '"'))
                    {
                        escapedColumn = "0-\"" + column + "\"";
                    }
                }
                else
                {
                    if ((columnName[0] != '[') && (columnName[0] != '"'))
                    {
                        escapedColumn = "\"" + columnName + "\"";
                    }
                }
            }

            if (escapedColumn != null)
            {
                colName = string.IsNullOrEmpty(tableAlias) ? escapedColumn : tableAlias + "." + escapedColumn;
            }
            else
            {
                colName = string.IsNullOrEmpty(tableAlias) ? columnName : tableAlias + "." + columnName;
            }

            // SQL Server columns of length 2000 or more are cast to NVARCHAR(MAX). The alias
            // defaults to the column name, so the result column keeps its name.
            if ((columnLength >= 2000) && (database.Properties.DatabaseProvider == DatabaseProvider.SqlServer))
            {
                builder.Append("CAST(").Append(colName).Append(" AS NVARCHAR(MAX))");

                if (string.IsNullOrEmpty(alias))
                {
                    alias = columnName;
                }
            }
            else
            {
                builder.Append(colName);
            }

            if (!string.IsNullOrEmpty(alias))
            {
                // The alias is always wrapped in double quotes.
                builder.AppendFormat(" \"{0}\"", alias);
            }
        }
    }
}
