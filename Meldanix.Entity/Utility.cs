/*
 * Static helpers for entity and query code: testing a field value against a query operator,
 * parsing operator text, expanding '~' macros in query values into dates, user and session data,
 * IN lists or SQL text, reading typed values from an Element, building SQL IN lists, locating
 * binaries on disk, translating "STR_" resource keys, and symmetric encryption of strings. Most
 * methods stand alone. CompareValues relies on StringToLong and StringToDouble, and ResolveMacros
 * relies on getDateMathInfo, lastBusinessDay, InClauseFromList and EscapeForSQL. The only static
 * state is the list of assemblies that failed to load, shared by all CheckForStringTranslation
 * callers and guarded by _thisLock.
 */
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using Meldanix.Entity.Common;
using Meldanix.Types.Security.Cryptography.Legacy;

namespace Meldanix.Entity
{
    /// <summary>
    /// Intended to be a collection of general, static helper functions
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// If set to true, will include more detailed logging in the services layer about
        /// the details of how a request was executed.
        /// </summary>
        public static bool DetailedServicesLogging { get; set; }

        /// <summary>
        /// Compare two attribute tests.  Given attribute type information, and a desired comparison to make.
        /// </summary>
        /// <returns>true the test is verified by the comparison</returns>
        public static bool CompareValues(EntityFieldType dataType, string sourceData, string testValue, QueryOperator op)
        {
            // Holds only a sign: below zero when sourceData orders before testValue, zero when
            // equal, above zero when after. The second switch turns that sign into the operator's
            // answer, and it stays 0 when a date null test skips parsing.
            long compareValue = 0;
            switch (dataType)
            {
                // Integer difference: sourceData "12" and testValue "5" give 7, so GreaterThan
                // holds. Text that is not a whole number, such as "1.5", makes Convert.ToInt64
                // throw.
                case EntityFieldType.Numeric:
                case EntityFieldType.YesNo:
                    {
                        // Empty strings count as 0, so for Numeric and YesNo an empty field equals
                        // "0".
                        compareValue = Utility.StringToLong(sourceData) - Utility.StringToLong(testValue);
                        break;
                    }
                case EntityFieldType.Float:
                case EntityFieldType.Currency:
                    {
                        // The double difference is reduced to -1, 0 or 1 because casting a
                        // fraction like 0.4 to long would give 0 and read as equal.
                        double diff = Utility.StringToDouble(sourceData) - Utility.StringToDouble(testValue);
                        // Equality is exact with no tolerance, so two doubles that differ only by
                        // rounding compare as unequal.
                        if (diff == 0)
                            compareValue = 0;
                        else if (diff < 0)
                            compareValue = -1;
                        else
                            compareValue = 1;
                        break;
                    }
                case EntityFieldType.Date:
                case EntityFieldType.Timestamp:
                    {
                        // Skipping the parse matters because an empty date string would make
                        // DateTime.Parse throw.
                        if (op == QueryOperator.IsNull || op == QueryOperator.IsNotNull)
                            break;
                        // Parsing follows the current culture, and text that is not a date throws
                        // FormatException.
                        DateTime srcData = DateTime.Parse(sourceData);
                        DateTime valData = DateTime.Parse(testValue);
                        compareValue = DateTime.Compare(srcData, valData);
                        break;
                    }
                case EntityFieldType.Text50:
                case EntityFieldType.Text255:
                    {
                        // Equal and NotEqual on text honour wildcards in testValue; ordering
                        // operators fall back to a case-insensitive compare.
                        if (op == QueryOperator.Equal || op == QueryOperator.NotEqual)
                        {
                            // The wildcard pattern is testValue and the field value is sourceData;
                            // only zero versus nonzero is read from the result for these two
                            // operators.
                            compareValue = Meldanix.Core.CoreUtility.StringCompareToWildcard(testValue, sourceData);
                        }
                        else
                            compareValue = String.Compare(Convert.ToString(sourceData), testValue, true);
                        break;
                    }
                default:
                    {
                        // Any other field type throws before the operator is looked at.
                        throw new System.Exception("Unknown attribute datatype.");
                    }
            }

            bool result;
            // Each operator reads the sign from the first switch; e.g. compareValue 0 makes Equal,
            // LessThanOrEqual and GreaterThanOrEqual true.
            switch (op)
            {
                case QueryOperator.Equal:
                    result = (compareValue == 0);
                    break;
                case QueryOperator.NotEqual:
                    result = (compareValue != 0);
                    break;
                case QueryOperator.LessThan:
                    result = compareValue < 0;
                    break;
                case QueryOperator.LessThanOrEqual:
                    result = compareValue <= 0;
                    break;
                case QueryOperator.GreaterThan:
                    result = compareValue > 0;
                    break;
                case QueryOperator.GreaterThanOrEqual:
                    result = compareValue >= 0;
                    break;
                // IsNull and IsNotNull look only at sourceData's length; the type switch above
                // skips date parsing for them.
                case QueryOperator.IsNull:
                    result = sourceData.Length == 0;
                    break;
                case QueryOperator.IsNotNull:
                    result = sourceData.Length != 0;
                    break;
                // In, NotIn, Like and NotLike parse but are not handled here and throw.
                default:
                    throw new NotImplementedException("The test operator (" + op.ToString() + ") is not implemented.");
            }

            return result;
        }

        /// <summary>
        /// Null or empty gives 0. Other text goes to Convert.ToInt64, which throws FormatException
        /// for non-integer text and OverflowException outside the long range.
        /// </summary>
        internal static long StringToLong(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return 0;
            }
            else
            {
                return Convert.ToInt64(source);
            }
        }

        internal static double StringToDouble(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return 0;
            }
            else
            {
                return Convert.ToDouble(source);
            }
        }

        /// <summary>
        /// Throws for any text TryGetStringToQueryOperator does not know, instead of returning
        /// false.
        /// </summary>
        public static QueryOperator StringToQueryOperator(string lit)
        {
            if (!TryGetStringToQueryOperator(lit, out QueryOperator op))
                throw new System.Exception(String.Format("Need to expand StringToQueryOperator: {0}", lit));
            return op;
        }

        /// <summary>
        /// Accepts either word or symbol forms in any case; unknown text yields false with op left
        /// at Equal.
        /// </summary>
        public static bool TryGetStringToQueryOperator(string lit, out QueryOperator op)
        {
            // Lower-casing lets "EQ", "Lt" and "NOT IN" match; spaces are not trimmed, so " eq"
            // falls through to the default.
            lit = lit.ToLower();

            switch (lit)
            {
                case "eq":
                case "=":
                    op = QueryOperator.Equal;
                    break;
                case "ne":
                case "<>":
                case "!=":
                    op = QueryOperator.NotEqual;
                    break;
                case "lt":
                case "<":
                    op = QueryOperator.LessThan;
                    break;
                case "lte":
                case "<=":
                    op = QueryOperator.LessThanOrEqual;
                    break;
                case "gt":
                case ">":
                    op = QueryOperator.GreaterThan;
                    break;
                case "gte":
                case ">=":
                    op = QueryOperator.GreaterThanOrEqual;
                    break;
                case "in":
                    op = QueryOperator.In;
                    break;
                case "not in":
                case "notin":
                    op = QueryOperator.NotIn;
                    break;
                case "like":
                    op = QueryOperator.Like;
                    break;
                case "not like":
                case "notlike":
                    op = QueryOperator.NotLike;
                    break;
                case "is null":
                case "isnull":
                    op = QueryOperator.IsNull;
                    break;
                // Only the spaced form maps here; "isnotnull" is unknown and returns false.
                case "is not null":
                    op = QueryOperator.IsNotNull;
                    break;

                default:
                    // Equal is simply the value an out parameter must carry on the failure path;
                    // callers should read the return value first.
                    op = QueryOperator.Equal;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Guards additions to _listFailedToLoadAssemblies in CheckForStringTranslation.
        /// </summary>
        private static object _thisLock = new object();

        /// <summary>
        /// Assembly names that Assembly.Load could not load; entries are kept for the life of the
        /// process and never removed.
        /// </summary>
        private static List<string> _listFailedToLoadAssemblies = new List<string>();

        /// <summary>
        /// Forwards with no variable values and queryClassID 0, so ~parameter gives back the macro
        /// text itself and ~typeid gives 0.
        /// </summary>
        public static object ResolveMacros(
              ISession session,
              EntityFieldType targetDataType,
              object source)
        {
            return ResolveMacros(session, targetDataType, source, null, 0);
        }

        public static object ResolveMacros(
              ISession session,
              EntityFieldType targetDataType,
              object source,
              Dictionary<string, string> variableValues)
        {
            return ResolveMacros(session, targetDataType, source, variableValues, 0);
        }

        /// <summary>
        /// Returns source unchanged unless it is a string macro. Otherwise any text after ':'
        /// becomes format, a +n or -n suffix becomes a day offset, and the remaining name picks the
        /// case. An unknown name, or a case that breaks early, leaves result as the original
        /// source. Date macros give a DateTime, or a string when a format is present; ~usergroups,
        /// ~datasetvalues and ~securitytype with an operator give SQL IN-list text.
        /// </summary>
        public static object ResolveMacros(
              ISession session,
              EntityFieldType targetDataType,
              object source,
              Dictionary<string, string> variableValues,
              long queryClassID)
        {
            // ToString is called before the string check, so a null source throws here.
            string newSource = source.ToString();
            // Starting from the original object means non-string sources and unmatched macros come
            // back as the same object.
            object result = source;
            bool isDate = false;

            int len = newSource.Length;

            // Only strings of at least three characters starting with '~' are macros; anything
            // else is returned unchanged.
            if ((source is string) && (len > 0 && newSource[0] == '~' && len > 2))
            {
                // The second character is checked for deprecated forms and the escape before any
                // date math is parsed, so "~~today+1" returns "~today+1" unchanged.
                char first = newSource[1];
                switch (first)
                {
                    case '{':
                        throw new Exception("Deprecated: use ~parameter:paramname format instead");
                    case '(':
                        throw new Exception("Deprecated: use ~securityType:typename format instead");
                    // A doubled tilde escapes the macro, so "~~today" yields the literal "~today".
                    case '~':
                        return newSource.Substring(1);
                }

                // now we have all of the date math resolved possibly
                long dayOffset = 0;
                string format = "";
                // Local current time including the time of day; only ~firstofmonth, ~lastofmonth
                // and ~lastbusinessday move it before the offset is added.
                DateTime date = DateTime.Now;
                // Strips a ":format" suffix and a "+n" or "-n" day offset, so
                // "~today-7:yyyy-MM-dd" becomes "~today" with offset -7 and that format.
                newSource = getDateMathInfo(newSource, ref dayOffset, ref format);
                // Names match case-insensitively, so "~Today" and "~TODAY" are the same macro.
                string lcSource = newSource.ToLower();

                switch (lcSource)
                {
                    case "~usernum":
                        // Without a session, ~usernum, ~username and ~usergroups leave result as
                        // the macro text.
                        if (session == null) break;
                        result = session.User.ID;
                        break;
                    case "~username":
                        if (session == null) break;
                        result = session.User.Name;
                        break;
                    case "~usergroups":
                        {
                            if (session == null) break;
                            var cache = SessionData.GetCache(session);
                            string usergroups = null;
                            // The group list is cached per session so it is built only once.
                            cache.TryGetValue<string>(((long)Meldanix.Core.CacheKey.SessionUserUserGroups).ToString(), out usergroups);
                            if (usergroups == null)
                            {
                                bool first2 = true;
                                StringBuilder sb = new StringBuilder("(");
                                foreach (IUserGroup ug in session.User.UserGroups)
                                {
                                    if (first2) first2 = false; else sb.Append(',');
                                    sb.Append(ug.ID.ToString());
                                }
                                // A user with no groups gets "(0)" so the result stays a valid SQL
                                // IN list.
                                if (first2) sb.Append('0');
                                sb.Append(')');
                                usergroups = sb.ToString();
                                cache[((long)Meldanix.Core.CacheKey.SessionUserUserGroups).ToString()] = usergroups;
                            }
                            // Returns at once, so this macro never reaches the date step below;
                            // groups 4 and 9 give "(4,9)".
                            return usergroups;
                        }
                    case "~today":
                        isDate = true;
                        break;
                    case "~firstofmonth":
                        // For the 17th this adds -16 days, landing on the 1st.
                        date = date.AddDays(1 - date.Day);
                        isDate = true;
                        break;
                    case "~lastofmonth":
                        {
                            int dim = DateTime.DaysInMonth(date.Year, date.Month);
                            // For 10 April, 30 - 10 = 20 days gives 30 April.
                            date = date.AddDays((dim - date.Day));
                            isDate = true;
                        }
                        break;
                    case "~lastbusinessday":
                        // includeSaturday is false, so both Saturday and Sunday count as
                        // non-business days.
                        date = lastBusinessDay(date, false);
                        isDate = true;
                        break;
                    case "~now":
                        // Unlike the user macros, ~now does not check session for null.
                        result = Meldanix.Core.DataSource.GetDataSourceTime(session.DataSourceName);
                        break;
                    case "~datasetvalues":
                        {
                            // The dataset name comes from the ':' part, e.g.
                            // "~datasetvalues:Colors"; with no name the macro text is returned.
                            if (format.Length <= 0)
                                break;
                            string dsName = format;
                            EntityItemList dsVals = TypeRepository.GetRepository(session.DataSourceName).GetDataSetValues(dsName);
                            bool convertToIDS = false;
                            bool convertToNames = false;
                            switch (targetDataType)
                            {
                                // Numeric and YesNo targets list the numeric values, Float and
                                // Currency the names read as doubles, and other types quoted,
                                // escaped names.
                                case EntityFieldType.YesNo:
                                    convertToIDS = true;
                                    break;
                                case EntityFieldType.Float:
                                case EntityFieldType.Currency:
                                    convertToNames = true;
                                    break;
                                case EntityFieldType.Numeric:
                                    convertToIDS = true;
                                    break;
                                default:
                                    break;
                            }
                            // Each value is followed by a comma that is trimmed after the loop, so
                            // names "a" and "b" with a text target give "('a','b')".
                            StringBuilder sb4 = new StringBuilder("(");
                            foreach (EntityItem ei in dsVals)
                            {
                                if (convertToNames)
                                    sb4.Append(ei.GetDoubleValue("etdatasetname"));
                                else if (convertToIDS)
                                    sb4.Append(ei.GetLongValue("etnumericvalue"));
                                else
                                    sb4.AppendFormat("'{0}'", EscapeForSQL(ei.GetStringValue("etdatasetname") ?? ""));


                                sb4.Append(",");
                            }
                            // Trimming only when more than "(" was written keeps the opening
                            // parenthesis when the dataset is empty.
                            if (sb4.Length > 1)
                                sb4.Length -= 1;                // remove last comma  
                            // An empty dataset gives "(NULL)" rather than "()", which would not be
                            // valid SQL.
                            if (sb4.Length == 1)
                                sb4.Append("NULL");          // handle the situation where no datasetvalues exist   
                            sb4.Append(")");
                            result = sb4.ToString();
                        }
                        break;
                    case "~property":           // deprecated
                    case "~parameter":
                        {
                            // "~parameter:region" looks up key "region"; a missing key or no
                            // dictionary leaves result as the macro text.
                            var param = format;
                            if (variableValues == null || !variableValues.ContainsKey(param))
                                break;

                            // The string value is returned as is and is not converted to
                            // targetDataType.
                            result = variableValues[param];
                        }
                        break;
                    case "~securedtype":        // deprecated
                    case "~securitytype":
                        {
                            // off becomes 1 only for "&=", so the compare value starts after both
                            // operator characters.
                            int off = 0;

                            // Operators are searched in order "&", "=", "^"; "&=" means every bit
                            // must match, plain "&" means any bit, "^" means at least the value.
                            char op = '&';
                            int idx = format.IndexOf('&');
                            if (idx == -1)
                            {
                                op = '=';
                                idx = format.IndexOf('=');
                                if (idx == -1)
                                {
                                    op = '^';
                                    idx = format.IndexOf('^');
                                }
                            }
                            else if (format[idx + 1] == '=')
                            {
                                // '_' is an internal code for the "&=" test, which needs every bit
                                // of the compare value.
                                op = '_';
                                off = 1;
                            }
                            if (idx >= 0)
                            {
                                // In "Doc&=6" the type name is "Doc" and the compare value 6, with
                                // off skipping the '='.
                                string compare = format.Substring(idx + 1 + off).Trim();
                                string typeName = format.Substring(0, idx).Trim();
                                // Text after the operator must be an integer; anything else makes
                                // Convert.ToInt64 throw.
                                long firstCompare = Convert.ToInt64(compare);

                                TypeRepository tr = Meldanix.Entity.TypeRepository.GetRepository(session.DataSourceName);
                                // Each entry pairs an object ID, which is what gets collected,
                                // with a value tested against firstCompare.
                                Dictionary<long, long> rights = SessionData.GetUsersRightsMap(session, tr.GetType(typeName));
                                List<long> resultObjectList = new List<long>();
                                if (rights != null)
                                {
                                    foreach (long id in rights.Keys)
                                    {
                                        long value = rights[id];
                                        // For value 6: compare 4 passes '&' (6&4=4) and '_'
                                        // ((6&4)==4); compare 5 passes '&' (6&5=4) but fails '_'
                                        // (4 is not 5); '^' with 5 passes since 6>=5.
                                        switch (op)
                                        {
                                            case '^':
                                                if (value >= firstCompare)
                                                    resultObjectList.Add(id);
                                                break;
                                            case '=':
                                                if (value == firstCompare)
                                                    resultObjectList.Add(id);
                                                break;
                                            case '&':
                                                if ((value & firstCompare) != 0)
                                                    resultObjectList.Add(id);
                                                break;
                                            case '_':
                                                if ((value & firstCompare) == firstCompare)
                                                    resultObjectList.Add(id);
                                                break;
                                        }
                                    }
                                }
                                // No matching IDs, or a null map, give "(-1)".
                                result = InClauseFromList(resultObjectList);
                                break;
                            }

                            // With no operator the whole text is taken as the security type name.
                            string securityType = format;
                            result = SessionData.GetUsersSecureIDList(session, securityType);
                            break;
                        }
                    case "~typeid":
                        // The short overloads pass 0 here.
                        result = queryClassID;
                        break;
                    case "~verbatim":
                        // The text after ':' is returned as is; getDateMathInfo takes no day
                        // offset for this macro.
                        result = format;
                        break;
                    case "~subquery":
                        {
                            // The ':' part is passed to CreateQuery; when the query type has a
                            // primary key, column 0 is removed before the SQL text is read.
                            Query sub = TypeRepository.GetRepository(session.DataSourceName).CreateQuery(session, format);
                            if (sub.Type.PrimaryKey != null)
                                sub.Columns.RemoveAt(0);
                            result = sub.SQL;
                            break;
                        }

                }

                // Only the four date macros set isDate. For example, on 17 May,
                // "~firstofmonth+2:dd" moves to 1 May, then adds 2 days, and gives "03".
                if (isDate)
                {
                    // The day offset is applied only to date macros, after the base date is
                    // chosen.
                    date = date.AddDays(dayOffset);
                    if (format.Length > 0)
                        result = date.ToString(format);
                    else
                        result = date;
                }
            }
            return result;
        }

        public static string EscapeForSQL(string sqlValue)
        {
            // Doubling single quotes keeps a value like O'Neil inside a quoted SQL literal.
            return(sqlValue.ToString().Replace("'", "''"));
        }

        /// <summary>
        /// ':' is split off first, so a format like "yyyy-MM-dd" is not mistaken for an offset.
        /// days and format are written only when found, so the caller's 0 and "" stay otherwise.
        /// </summary>
        private static string getDateMathInfo(string source, ref long days, ref string format)
        {
            int pipe = source.IndexOf(':');
            if (pipe > 0)
            {
                format = source.Substring(pipe + 1);
                source = source.Substring(0, pipe);
            }
            int plus = source.IndexOf('+');
            int minus = source.IndexOf('-');

            // ~verbatim text may itself contain '+' or '-', so no day offset is taken from it.
            if (source.ToLower() != "~verbatim")
            {
                // Only '+' or '-' after position 0 is an offset; '+' is checked before '-'.
                if (plus > 0)
                {
                    // The text after the sign must be an integer, so "~today+x" throws
                    // FormatException.
                    days = Convert.ToInt64(source.Substring(plus + 1));
                    source = source.Substring(0, plus);
                }
                else if (minus > 0)
                {
                    days = -Convert.ToInt64(source.Substring(minus + 1));
                    source = source.Substring(0, minus);
                }
            }

            return source;
        }

        /// <summary>
        /// Called on a Monday, yesterday is Sunday and it moves back two more days to Friday;
        /// called on a Tuesday, it gives Monday. The time of day is kept.
        /// </summary>
        private static DateTime lastBusinessDay(DateTime dt, bool includeSaturday)
        {
            // Starts from yesterday; a Sunday moves back two more days to Friday, a Saturday one.
            dt = dt.AddDays(-1);
            int moveback = 0;
            // DayOfWeek runs from Sunday 0, so dayNo is 1 for Sunday and 7 for Saturday.
            long dayNo = Convert.ToInt64(dt.DayOfWeek) + 1;
            if (includeSaturday)
            {
                // When Saturday counts as a business day, only a Sunday moves back, by one day to
                // Saturday.
                if (dayNo == 1)         // if out initial day is sunday, move back THAT much!
                    moveback = -1;
            }
            else
            {
                if (dayNo == 1)
                    moveback = -2;
                else if (dayNo == 7)    // sat
                    moveback = -1;
            }

            return dt.Add(new TimeSpan(moveback, 0, 0, 0));
        }

        public static ElementList GenerateDBTableList(string dataSourceName, string matchName, bool includeColumns, string dbSchema, bool includeTables, bool includeViews)
        {
            // A new EntityDataAccess bound to the data source name is made on each call, and all
            // filtering is done by GetDBTableList.
            EntityDataAccess eda = new EntityDataAccess(dataSourceName);
            return eda.GetDBTableList(matchName, includeColumns, dbSchema, includeTables, includeViews);
        }

        public static ElementList GenerateDBChangesList(string matchName, string schemaName, bool includeColumns)
        {
            return EntityDataAccess.GetDBChangesList(matchName, includeColumns);
         }

        public static string CheckForStringTranslation(string source)
        {
            // Only "STR_" keys are translated; "STR_X;Asm" is looked up in assembly Asm, a plain
            // key in the default strings.
            if (source.Length > 3 && source[3] == '_' && source.StartsWith("STR_"))
            {
                int foundAssemblyNameIndex = source.IndexOf(";");
                if (foundAssemblyNameIndex > 0)
                {
                    string assemblyName = source.Substring(foundAssemblyNameIndex + 1);
                    // Assemblies that failed to load once are remembered and never retried, so the
                    // string comes back untranslated.
                    if (!_listFailedToLoadAssemblies.Contains(assemblyName))
                    {
                        string loadThis = source.Substring(0, foundAssemblyNameIndex);
                        Assembly a = null;
                        try
                        {
                            // Assembly.Load takes an assembly name, not a file path; any failure
                            // is caught and handled as a missing assembly.
                            a = Assembly.Load(assemblyName);
                        }
                        catch
                        {
                            a = null;
                        }
                        if (a != null)
                        {
                            source = Strings.GetString(loadThis, a);
                        }
                        else
                        {
                            // The lock keeps concurrent callers from adding the same name twice.
                            lock (_thisLock)
                            {
                                // Checked again under the lock because another thread may have
                                // added the name after the unlocked check.
                                if (!_listFailedToLoadAssemblies.Contains(assemblyName))
                                {
                                    _listFailedToLoadAssemblies.Add(assemblyName);
                                }
                            }
                        }
                    }
                }
                else
                {
                    source = Strings.GetString(source);
                }
            }
            return source;
        }

        public static string ResolveBinaryLocation(string fileName)
        {
            // A drive letter in position 1 marks an absolute path; the name must be at least two
            // characters long.
            if (fileName[1] == ':' || File.Exists(fileName))
            {
                return fileName;
            }

            // Second try: the name is appended to the executing assembly's folder, which
            // GetExecutingAssemblyBasePath returns with a trailing '/'.
            string fullPath = GetExecutingAssemblyBasePath() + fileName;
            if (File.Exists(fullPath))
            {
                return fullPath;
            }

            // The bin-folder path is returned even if no file exists there.
            fullPath = AppDomain.CurrentDomain.BaseDirectory + "\\bin\\" + fileName;

            return fullPath;
        }

        public static string ResolveFullAssemblyName(string assemblyName)
        {
            // The check is on lower-cased text, so "Foo.DLL" is kept and "Foo" becomes "Foo.dll".
            if (!assemblyName.ToLower().EndsWith(".dll"))
                assemblyName += ".dll";
            return ResolveBinaryLocation(assemblyName);
        }

        public static string GetExecutingAssemblyBasePath()
        {
            string codeBase = Assembly.GetExecutingAssembly().CodeBase.Substring(8);
            int last = codeBase.LastIndexOf('/');
            return codeBase.Substring(0, last + 1);
        }

        public static long GetNumericProperty(Element source, string prop)
        {
            // Null and empty text both read as 0; anything else goes through Convert.ToInt64, so
            // "42" gives 42 and true gives 1.
            object o = source[prop];
            if (o == null || (o is string && ((string)o).Length == 0))
            {
                return 0;
            }
            else
            {
                return Convert.ToInt64(o);
            }
        }

        public static bool GetBooleanProperty(Element source, string prop)
        {
            object o = source[prop];
            if (o == null || (o is string && ((string)o).Length == 0))
            {
                return false;
            }
            else
            {
                short flag = 0;
                // Numeric text is read as 0 for false and any other number as true before falling
                // back to "true"/"false".
                if (Int16.TryParse(o.ToString(), out flag))
                {
                    if (flag == 0)
                        return false;
                    else
                        return true;
                }
                // Non-numeric text goes to Convert.ToBoolean, which takes "true" or "false" in any
                // case and throws FormatException for text such as "yes". "2" has already returned
                // true above.
                return Convert.ToBoolean(o);
            }
        }

        public static string GetStringProperty(Element source, string prop)
        {
            // Never returns null: a missing value gives "", and others go through ToString, so 5
            // gives "5".
            object o = source[prop];
            if (o == null || (o is string && ((string)o).Length == 0))
            {
                return "";
            }
            else
            {
                return o.ToString();
            }
        }

        public static string InClauseFromList(List<long> source)
        {
            // An empty list gives "(-1)", a valid IN list that matches no real ID.
            if (source.Count == 0)
                return "(-1)";
            else
            {
                StringBuilder sb = new StringBuilder("(");
                foreach (long id in source)
                {
                    sb.Append(id.ToString());
                    sb.Append(",");
                }
                // Removes the trailing comma, so [3,5] becomes "(3,5)".
                sb.Length -= 1;
                sb.Append(")");

                return sb.ToString();

            }

        }

        /// <summary>
        /// Same shape as the list overload, using each item's ID; items 7 and 8 give "(7,8)".
        /// </summary>
        public static string InClauseFromList(EntityItemList source)
        {
            if (source.Count == 0)
                return "(-1)";
            else
            {
                StringBuilder sb = new StringBuilder("(");
                foreach (EntityItem entItem in source)
                {
                    long id = entItem.ID;
                    sb.Append(id.ToString());
                    sb.Append(",");
                }
                sb.Length -= 1;
                sb.Append(")");

                return sb.ToString();

            }

        }

        internal static bool ODBCDataSourceExists(string nameToCheck)
        {
            // Only the machine-wide ODBC data source list is read; the name must match a value
            // name exactly, with case, and a missing key gives false.
            string keyLocation = @"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyLocation))
            {
                if (key != null)
                {
                    string[] keyValues = key.GetValueNames();
                    foreach (string s in keyValues)
                    {
                        if (s == nameToCheck)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Parses text by field type; text types always succeed and unknown types throw.
        /// </summary>
        internal static bool TryParseValue(this EntityFieldType dataType, string str, out object result)
        {
            // On failure, result holds the type's default: 0, 0.0, DateTime.MinValue or false.
            // YesNo accepts only "true" or "false", not "0" or "1" as GetBooleanProperty does.
            switch (dataType)
            {
                case EntityFieldType.Numeric:
                    {
                        bool success = long.TryParse(str, out var n);
                        result = n;
                        return success;
                    }
                case EntityFieldType.Float:
                case EntityFieldType.Currency:
                    {
                        bool success = double.TryParse(str, out var n);
                        result = n;
                        return success;
                    }
                case EntityFieldType.Date:
                case EntityFieldType.Timestamp:
                    {
                        bool success = DateTime.TryParse(str, out var n);
                        result = n;
                        return success;
                    }
                case EntityFieldType.Text50:
                case EntityFieldType.Text255:
                    result = str;
                    return true;
                case EntityFieldType.YesNo:
                    {
                        bool success = bool.TryParse(str, out var n);
                        result = n;
                        return success;
                    }
                default:
                    throw new InvalidOperationException("switch needs to be updated for new EntityFieldType: " + dataType.ToString());

            }
        }

        internal static string Encrypt(string source)
        {
            // A new Blowfish provider is built on each call from the fixed Key128Bit and IV128Bit
            // of Pas55w04d5 and disposed by the using block. Decrypt builds the same provider, so
            // it reverses this output.
            using (SymmetricCryptoProvider provider = new SymmetricCryptoProvider(
                Key.FromBytes(Pas55w04d5.Key128Bit.Bytes), CryptoAlgorithm.Blowfish))
            {
                return provider.Encrypt(source, Pas55w04d5.IV128Bit);
            }
        }
        internal static string Decrypt(string source)
        {
            using (SymmetricCryptoProvider provider = new SymmetricCryptoProvider(
                Key.FromBytes(Pas55w04d5.Key128Bit.Bytes), CryptoAlgorithm.Blowfish))
            {
                return provider.Decrypt(source, Pas55w04d5.IV128Bit);
            }
        }

        public static Meldanix.Core.Session BadCast(this Meldanix.ISession session)
        {
            // Only a Core.Session works here; any other ISession implementation throws.
            if (!(session is Meldanix.Core.Session rtnSession))
                throw new ArgumentException("ISession provided cannot be converted to a legacy Session");

            return rtnSession;
        }

    }

}
