using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Drawing;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Data;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Core utility class containing various utility functions.
    /// </summary>
    public static class CoreUtility
    {
        /// <summary>
        /// The static constructor runs once, before the first use of any member of this class, so
        /// the IconGenerator is created as a side effect of touching any CoreUtility helper.
        /// </summary>
        static CoreUtility()
        {
            new Meldanix.Core.GrabIcon.IconGenerator();
        }

        /// <summary>
        /// Provides a consistent way to handle login attempt failures
        /// and maps specific exceptions to strings that can be
        /// displayed in the UI.  
        /// 
        /// The exception is logged to the error viewer.
        /// </summary>
        /// <param name="ex">Exception to convert to a presentable error</param>
        /// <returns>Tuple where Item1 is a display-ready error message and Item2 is the symbolic error code or category.</returns>
        public static (string displayErrorMessage, string errorCode) LogonExceptionHandler(Exception ex)
        {
            // Logging comes before classification, so every exception reaches the error viewer
            // even when it falls through to the generic message below.
            ErrorViewerWriter.Write(ex);

            string errorMessage = null;
            string errorCode = null;
            // The branches are tested in order and the first match wins, so a subclass has to be
            // tested before its base type or it gets the base type's message.
            if (ex is AuthenticationException)
            {
                errorCode = "SESSION_AUTHENTICATION_FAILED";

                AuthenticationException aEx = (AuthenticationException)ex as AuthenticationException;
                // The specific failure is read from HResult. Each known code maps to a localized
                // message, and the error code stays SESSION_AUTHENTICATION_FAILED for all of them.
                if (aEx.HResult.Equals(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.UserLoginNTFailed)))
                {
                    errorMessage = Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED");
                }
                else if (aEx.HResult.Equals(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.UserLoginO3ECredentialFailed)))
                {
                    errorMessage = Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED");
                }
                else if (aEx.HResult.Equals(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ErrorCodeLDAPDomainControllerConnectError)))
                {
                    errorMessage = Localization.Strings.GetString("STR_RC_LDAPERRORCONTACTADMIN");
                }
                else if (aEx.HResult.Equals(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ErrorCodeActiveDirectoryUserNotFoundError)))
                {
                    errorMessage = Localization.Strings.GetString("STR_RC_ADUSERNAMEERROR");
                }
                else if (aEx.HResult.Equals(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ErrorCodeErrorLoggingIn)))
                {
                    errorMessage = Localization.Strings.GetString("STR_RC_ERRORLOGGINGIN");
                }
                else if (aEx.HResult.Equals(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ErrorCodeInvalidDomainSpecified)))
                {
                    errorMessage = Localization.Strings.GetString("STR_RC_INVALIDCLIENTDOMAINSPECIFIED");
                }
                else if (aEx.HResult.Equals(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ErrorCodeDeprecatedAuthenticationMethod)))
                {
                    errorMessage = Localization.Strings.GetString("STR_RC_DEPRECATED_AUTHENTICATION_METHOD");
                }
                else
                {
                    // An unrecognized HResult still gets the generic login-failed text. The trace
                    // entry is the only sign that a new code needs a mapping.
                    errorMessage = Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED");
                    TraceLogWriter.Write(LogLevel.Error, "Unexpected Authentication Exception fell through.");
                }
            }
            else if (ex is LdapGeneralException)
            {
                // These exceptions carry their own display text and code, so ex.Message is shown
                // to the user as is.
                errorMessage = ex.Message;
                errorCode = ((LdapGeneralException)ex).ErrorCode;
            }
            else if (ex is PasswordPolicy.PolicyException)
            {
                errorMessage = ex.Message;
                errorCode = ((PasswordPolicy.PolicyException)ex).ErrorCode;
            }
            else if (ex is UserAccountLockedException)
            {
                // A locked account is reported with the same generic message and code as a bad
                // password, so the response does not reveal the lock.
                errorMessage = Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED");
                errorCode = "SESSION_AUTHENTICATION_FAILED";
            }
            else if (ex is MaxLicensesException)
            {
                errorMessage = Localization.Strings.GetString("STR_RC_LOGINFAILURENOLICENSES");
                errorCode = ((MaxLicensesException)ex).ErrorCode;
            }
            else if (ex is InvalidLicensingException)
            {
                errorMessage = Localization.Strings.GetString("STR_RC_REGISTRATIONFATALERROR");
                errorCode = ((InvalidLicensingException)ex).ErrorCode;
            }
            else if (ex is UnsupportedDatabaseVersionException)
            {
                errorMessage = errorMessage = ex.Message;
                errorCode = ((UnsupportedDatabaseVersionException)ex).ErrorCode;
            }
            else if (ex is UnsupportedCryptoConfigurationException)
            {
                errorMessage = Localization.Strings.GetString("STR_RC_INVALID_CRYPTOGRAPHY_SETTINGS_LOGON");
                errorCode = ((UnsupportedCryptoConfigurationException)ex).ErrorCode;
            }
            else if (ex is EulaNotApprovedException)
            {
                errorMessage = ex.Message;
                errorCode = ((EulaNotApprovedException)ex).ErrorCode;
            }
            else if (ex is MinimumConfiguredVersionException)
            {
                errorMessage = Localization.Strings.GetString("STR_RC_MINTHINVERSION");
                errorCode = ((MinimumConfiguredVersionException)ex).ErrorCode;
            }
            else if (ex is MaxConcurrentLicensesException)
            { 
                errorMessage = Localization.Strings.GetString("STR_RC_MAXCONCURRENTLICENSES_USERGROUP");
                errorCode = ((MaxConcurrentLicensesException)ex).ErrorCode;
            }
            else if (String.Equals(ex.GetType().ToString(),
                            "Meldanix.Unity.SessionNotFoundException") ||
                      String.Equals(ex.GetType().ToString(),
                            "Meldanix.Services.SessionNotFoundException"))
            { 
                errorMessage = Localization.Strings.GetString("STR_RC_SESSIONEXPIREDREQUIRELOGIN");
                errorCode = "SESSION_NOT_FOUND";
            }
            else if (ex is SystemLockedoutException)
            {  
                errorMessage = Localization.Strings.GetString("STR_RC_SYSTEMLOCKEDOUT");
                errorCode = ((SystemLockedoutException)ex).ErrorCode;
            }
            else if (ex is ApplicationException && ex.Message.Contains("Invalid authentication status"))
            {  
                errorMessage = Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED");
                errorCode = "SESSION_AUTHENTICATION_FAILED";
            }
            else
            {
                errorMessage = Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED");
                errorCode = "SESSION_AUTHENTICATION_FAILED";
                TraceLogWriter.Write(LogLevel.Error, "Exception with unexpected Authentication Method fell through.");
            }

            // errorMessage is never null here, because every branch sets it. errorCode comes from
            // the exception for several types and may be null if the exception left it unset.
            return (displayErrorMessage:errorMessage,errorCode: errorCode);
        }

        #region Session
        #region constants
        static readonly string APP_SETTINGS_ALLOW_EXTERNAL_XSL = "AllowInsecureExternalXsl";
        #endregion

        #region static fields
        private static Type _tempFileType = typeof(TempFileStorage);   
        /// <summary>
        /// When sending a forwarded request, the server needs to get the credentials from the client to forward to the other server.
        /// This happens on the same thread as any other requests.  This flag gets set to signal WindowsAuthAzServer to
        /// intentionally get the Windows Identity (and hence, the credentials) only when it is to be forwarded.
        /// </summary>
        [ThreadStatic]
        public static bool IsForwardedRequest = false;

        #endregion

        #region General

        /// <summary>
        /// Gets the TempFileStorage object for the specified session.
        /// </summary>
        /// <param name="session">Session object from whose cache TempFileStorage instance is needed.</param>
        /// <returns>TempFileStorage object from the session cache.</returns>
        public static TempFileStorage GetTempFileStorage(Session session)
        {
            TempFileStorage tempFileStorage;
            // TryAddItem runs the factory only when the key is missing, so every call for the same
            // session returns the same TempFileStorage instance.
            session.Cache.TryAddItem(CacheKey.TempFileStorageFiles, () =>
            {
                return new TempFileStorage();
            }, out tempFileStorage);

            return tempFileStorage;
        }

        /// <summary>
        /// Gets the column width for the specified object.
        /// </summary>
        /// <param name="type">Table definition type</param>
        /// <param name="columnName">Column name</param>
        /// <returns>Character count of the column.  Returns 0 if the column does not exist for the table definition.</returns>
        public static long GetTableColumnWidth(Type type, String columnName)
        {
            Guard.VerifyArgumentNotNull(type, "type");
            Guard.StringIsNotNullOrEmpty(columnName, "columnName");

            // A missing table definition or column yields 0 rather than an exception. Callers must
            // treat 0 as "unknown width".
            long tableColumnWidth = 0;
            TableDefinition tDef = TableDefinitionManager.GetTableDefinition(type, false);
            if (tDef != null)
            {
                ColumnDefinition column = tDef.GetColumnDefinition(columnName);
                if (column != null)
                {
                    tableColumnWidth = column.ColumnLength;
                }
            }
            return tableColumnWidth;
        }

        /// <summary>
        /// Tries to load an XSL using the settings provided.
        /// </summary>
        /// <param name="xct">The xct to load it into.</param>
        /// <param name="reader">The reader that contains the xsl.</param>
        /// <param name="settings">The XSL settings.</param>
        public static void SecureLoadXsl(XslCompiledTransform xct,XmlReader reader, XsltSettings settings)
        {
            bool externalResolversSupportEnabled = false;
            // External resolution is allowed only when the app setting parses as true. A missing,
            // empty or unparsable value falls to the null resolver, so xsl:import and document()
            // cannot fetch external resources.
            if (Boolean.TryParse(ConfigurationManager.AppSettings[APP_SETTINGS_ALLOW_EXTERNAL_XSL], out externalResolversSupportEnabled) && externalResolversSupportEnabled)
            {   // semi-override is available in case xsl requires fetch of other files (xsl imports and whatnot).
                xct.Load(reader, settings, new XmlUrlResolver());
            }
            else
            {   // default to the secure behavior
                xct.Load(reader, settings, null);
            }

        }

        #endregion

        #region Identity
        /// <summary>
        /// Returns the Windows Identity of the logged-on user.
        /// </summary>
        public static string CurrentIdentityName
        {
            get
            {
                // The flag only produces a trace warning now. The identity lookup below is the
                // same whether or not the request is forwarded.
                if (IsForwardedRequest)
                {
                    Logger.ILogger.LogWithProfile(LogLevel.Trace, "trace", "Sending credentials for forwarded requests is no longer supported and will be removed in a future release.");
                }
                WindowsIdentity identity = Thread.CurrentPrincipal.Identity as WindowsIdentity;
                // An anonymous identity, an unauthenticated identity, or a principal that is not
                // Windows-based all give null rather than a name.
                if (identity != null && identity.IsAuthenticated &&
                    identity.ImpersonationLevel != TokenImpersonationLevel.Anonymous &&
                    identity.ImpersonationLevel != TokenImpersonationLevel.None)
                {
                    return identity.Name;
                }
                return null;
            }
        }
        #endregion

        #endregion

        #region Caching
        
        /// <summary>
        /// Gets a collection from datasource cache and creates a new object if the object is not found in the cache.
        /// </summary>
        /// <typeparam name="T">Type of the collection</typeparam>
        /// <param name="datasourceName">Name of the data source</param>
        /// <param name="loader">Loader delegate to reload collection in case of cache miss</param>
        /// <param name="key">Cache key specifying the collection in the cache</param>
        /// <param name="userKey">Current user's cache key</param>
        /// <returns>Object with the specified type in the cache</returns>
        public static T GetDatasourceCollection<T>(
            string datasourceName,
            DatasourceLoader<T> loader,
            CacheKey key,
            String userKey)
        {
            return DataSource.GetCachedObject<T>(datasourceName, loader, key, userKey);
        }

        /// <summary>
        /// Gets a collection from datasource cache and creates a new object if the object is not found in the cache.
        /// </summary>
        /// <typeparam name="T">Type of the collection</typeparam>
        /// <param name="datasourceName">Name of the data source</param>
        /// <param name="loader">Loader delegate to reload collection in case of cache miss</param>
        /// <param name="key">Cache key specifying the collection in the cache</param>
        /// <returns>Object with the specified type in the cache</returns>
        public static T GetDatasourceCollection<T>(
            string datasourceName,
            DatasourceLoader<T> loader,
            CacheKey key)
        {
            return DataSource.GetCachedObject<T>(datasourceName, loader, key);
        }

        /// <summary>
        /// Drops the data source and user specific data cache
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        public static void DropCache(string dataSourceName)
        {
            DataSource.DropCache(dataSourceName);
        }

        /// <summary>
        /// Gets a collection from session cache and creates a new object if the object is not found in the cache.
        /// </summary>
        /// <typeparam name="T">Type of the collection</typeparam>
        /// <param name="session">Session object from whose cache collection is needed</param>
        /// <param name="loader">Loader delegate to reload collection in case of cache miss</param>
        /// <param name="key">Cache key specifying the collection in the cache</param>
        /// <returns>Object with the specified type in the cache</returns>
        public static T GetSessionCollection<T>
            (Session session,
            SessionLoader<T> loader,
            CacheKey key)
        {
            ServerCache sessionCache = session.Cache;

            T coll = default(T);
            // The loader runs only on a cache miss and is handed the session. Later calls with the
            // same key return the cached object even if the loader would now return something
            // else.
            sessionCache.TryAddItem(key, () =>
            {
                return loader.Invoke(session);
            }, out coll);

            return coll;
        }


        #endregion

        #region Tracing
        private static StringBuilder getIntitializedSB(String message)
        {
            StringBuilder buffer = new StringBuilder();
            // The custom format pads the thread id to four digits inside brackets. For example,
            // thread 7 becomes "[0007] ".
            buffer.Append(Thread.CurrentThread.ManagedThreadId.ToString("[0000] "));
            // "hh" is a 12-hour clock with no AM/PM marker, so 01:00 and 13:00 print the same. The
            // local DateTime.Now is used.
            buffer.Append(DateTime.Now.ToString("hh:mm:ss.fffffff "));
            return buffer.Append(message);
        }

        /// <summary>
        /// Writes debug information with thread id and system time to the application debug trace log
        /// </summary>
        /// <param name="message">Debug information</param>
        public static void WriteToDebug(String message)
        {
            Logger.ILogger.LogWithProfile(LogLevel.Debug, "trace", getIntitializedSB(message).ToString());
        }

        /// <summary>
        /// Writes debug information with thread id and system time in the formatted string to the application debug trace log
        /// </summary>
        /// <param name="format">Format string</param>
        /// <param name="args">Arguments</param>
        public static void WriteToDebugFormat(String format, params Object[] args)
        {
            // Passing null appends nothing, which leaves only the prefix; the formatted text then
            // follows it.
            String message = getIntitializedSB(null)
                .AppendFormat(format, args).ToString();

            Logger.ILogger.LogWithProfile(LogLevel.Debug, "trace", message);
        }

        /// <summary>
        /// Writes debug information with thread id and system time when flag is true
        /// </summary>
        /// <param name="flag">Flag</param>
        /// <param name="message"></param>
        public static void WriteToDebugIf(bool flag, String message)
        {
            if (flag)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Debug, "trace", getIntitializedSB(message).ToString());
            }
        }

        #endregion

        #region COM Helper
        /// <summary>
        /// Creates ServiceError object from the specified COM exception object.
        /// </summary>
        /// <param name="e">COM exception object to generate service error out of</param>
        /// <returns>ServiceError object generated from the passed in COM exception</returns>
        public static ServiceError CreateServiceErrorFromCOMException(COMException e)
        {
            String stackTrace = e.StackTrace;
            // The HRESULT is formatted as hex. For example, 0x80004005 gives "ERROR_COM_80004005".
            String errorCode = String.Format("ERROR_COM_{0:X}", Marshal.GetHRForException(e));

            return new ServiceError(
                e.Message,
                errorCode,
                e.Source,
                stackTrace,
                e.TargetSite.ToString());
        }
        #endregion

        #region String Helper
        /// <summary>
        /// Performs a simple wild card string match in the main validation of the Security tables. 
        /// Will return a long indicating if left parameter is found within the right parameter.
        /// </summary>
        /// <param name="wild">String to be used as a filter</param>
        /// <param name="tame">String to be filtered</param>
        /// <returns>Difference between the two strings.  If
        /// zero, the strings match.</returns>
        public static long StringCompareToWildcard(string wild, string tame)
        {
            // A null pattern means "wild" has no '*' or '?'. The code then falls back to a plain
            // case-insensitive ordinal-style compare, whose result may be any sign, not just 0 or
            // -1.
            string regExPattern = GetWildCardRegExPattern(wild);
            if (regExPattern == null)
            {
                return string.Compare(tame, wild, true);
            }

            // A regex match returns only 0 or -1, so callers may rely only on whether the result
            // is zero.
            return Regex.IsMatch(tame, regExPattern, RegexOptions.IgnoreCase) ? 0 : -1;
        }

        /// <summary>
        /// Returns a regular expression represented as a string for the given wild card string
        /// Wild cards are '*' for multiple characters and '?' for a single character
        /// All other special character are escaped
        /// A string without wild cards returns null
        /// </summary>
        /// <param name="wildCardString"></param>
        /// <returns></returns>
        internal static string GetWildCardRegExPattern(string wildCardString)
        {
            // A null wildCardString throws here, because Contains is called on it.
            if ((wildCardString.Contains('*') == false) &&
                (wildCardString.Contains('?') == false))
            {
                return null;
            }

            StringBuilder buffer = new StringBuilder(200);
            // The anchors force the pattern to match the whole string. For example, "a*" matches
            // "abc" but not "xabc".
            buffer.Append('^');

            foreach (char current in wildCardString)
            {
                // Letters, digits and '_' pass through unchanged. Every other character is
                // backslash-escaped so it matches literally. For example, "a.b*" becomes
                // "^a\.b.*$".
                if (Char.IsLetterOrDigit(current))
                {
                    buffer.Append(current);
                }
                else if (current == '?')
                {
                    buffer.Append('.');
                }
                else if (current == '*')
                {   
                    buffer.Append(".*");
                }
                else if (current == '_')
                {
                    buffer.Append(current);
                }
                else
                {
                    buffer.Append('\\');
                    buffer.Append(current);
                }
            }
            buffer.Append('$');

            return buffer.ToString();
        }


        /// <summary>
        /// Parses a string field to a boolean value. This allows the caller to maintain their language specific true/false values
        /// but the flag itself is never interpreted.
        /// </summary>
        /// <param name="flag">String differentiator</param>
        /// <returns>Bool</returns>
        public static bool ParseBool(String flag)
        {
            // Only "y" or "Y" gives true. Any other value, including null and "Yes", gives false.
            return StringComparer.InvariantCultureIgnoreCase.Equals(flag, "Y");
        }


        #endregion

        #region Keyword Helper



        /// <summary>
        /// Determines if a single specified keyword type within two keyword containers belong to the 
        /// same keyword record type on both containers.
        /// </summary>
        /// <param name="firstContainer">First container to compare the keyword type from.</param>
        /// <param name="secondContainer">Second container to compare the keyword type from.</param>
        /// <param name="keyType">Keyword type contained within both containers.</param>
        /// <returns></returns>
        public static bool IsKeywordTypeInSameKeywordRecordTypeOnBothKeywordContainers(
            IKeywordTypeContainer firstContainer, IKeywordTypeContainer secondContainer, KeywordType keyType)
        {
            IKeywordRecordType firstContainerKwdRecType, secondContainerKwdRecType;
            
            // Both lookups must succeed before the IDs are compared. Short-circuit evaluation
            // skips the second lookup once the first fails, so an unassigned out variable is never
            // read.
            if(KeywordRecordType.GetKeywordRecordTypeForKeywordType(firstContainer,keyType,out firstContainerKwdRecType) &&
                KeywordRecordType.GetKeywordRecordTypeForKeywordType(secondContainer, keyType,out secondContainerKwdRecType) &&
                firstContainerKwdRecType.ID == secondContainerKwdRecType.ID &&
                firstContainerKwdRecType.Type == secondContainerKwdRecType.Type)
            {
                return true;
            }

            return false;
        }
        #endregion
        #region &&Calendar
        private static DayOfWeek FirstDayOfTheWeek()
        {
            return DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
        }
        internal static System.DayOfWeek LastDayOfTheWeek()
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the day before Sunday wraps round
            // to Saturday.
            long i = Convert.ToInt64(FirstDayOfTheWeek()) - 1;
            if (i < 0)
            {
                i = (long)DayOfWeek.Saturday;
            }
            return (DayOfWeek)i;
        }

        private static DateTime MoveToStartOfTheWeek(DateTime date)
        {
            // Adding 7 before the modulo keeps the offset between 0 and 6. For example, Wednesday
            // (3) with a Monday (1) week start gives (3 - 1 + 7) % 7 = 2 days back.
            TimeSpan firstDay = new TimeSpan(((int)date.DayOfWeek - (int)FirstDayOfTheWeek() + 7) % 7, 0, 0, 0);
            return date.Subtract(firstDay);
        }

        private static DateTime MoveToEndOfTheWeek(DateTime date)
        {
            // The result keeps the time of day of the input. Only whole days are added.
            return MoveToStartOfTheWeek(date).AddDays(6);
        }
        private static DayOfWeek FirstDayOfWeekForFoldering(String dataSourceName)
        {
            int firstDayOfWeek = 0;
            try
            {
                // Any failure, such as a missing setting or a non-numeric value, falls back to
                // Sunday. A numeric value outside 0 to 6 is cast without a check.
                firstDayOfWeek = Convert.ToInt32(
                     SystemSettings.GetSystemSettings(dataSourceName)[SystemSetting.FoldercalStartWeekWith]);
            }
            catch
            {
                firstDayOfWeek = (int)DayOfWeek.Sunday;
            }
            return (DayOfWeek)firstDayOfWeek;
        }
        internal static DateTime MoveToStartOfTheWeekForFoldering(String dataSourceName, DateTime date)
        {
            TimeSpan firstDay = new TimeSpan(
                 ((int)date.DayOfWeek - (int)FirstDayOfWeekForFoldering(dataSourceName) + 7) % 7, 0, 0, 0);
            return date.Subtract(firstDay);
        }
        internal static DateTime MoveToEndOfTheWeekForFoldering(String dataSourceName, DateTime date)
        {
            return MoveToStartOfTheWeekForFoldering(dataSourceName, date).AddDays(6);
        }
        internal static DateTime MoveToStartOfTheMonth(DateTime date)
        {
            // This subtracts Day - 1 days and keeps the time of day. For example, March 17 becomes
            // March 1.
            return date.Subtract(new TimeSpan(date.Day - 1, 0, 0, 0));
        }
        internal static DateTime MoveToEndOfTheMonth(DateTime date)
        {
            var myCal = new GregorianCalendar();
            int numOfDaysInMon = myCal.GetDaysInMonth(date.Year, date.Month);
            // This adds the number of days left in the month. For example, February 10, 2024 plus
            // (29 - 10) days gives February 29.
            return date.Add(new TimeSpan(numOfDaysInMon - date.Day, 0, 0, 0));
        }
        private static int WhatQuarterIsThisDateIn(DateTime date)
        {
            int quarter = 0;
            switch (date.Month)
            {
                case 1:
                case 2:
                case 3:
                    {
                        quarter = 1;
                        break;
                    }
                case 4:
                case 5:
                case 6:
                    {
                        quarter = 2;
                        break;
                    }
                case 7:
                case 8:
                case 9:
                    {
                        quarter = 3;
                        break;
                    }
                case 10:
                case 11:
                case 12:
                    {
                        quarter = 4;
                        break;
                    }
            }
            return quarter;
        }

        private static int GetQuarterStartMonthForDate(DateTime date)
        {
            int startMonth = 0;
            switch (WhatQuarterIsThisDateIn(date))
            {
                case 1:
                    {
                        startMonth = 1;
                        break;
                    }
                case 2:
                    {
                        startMonth = 4;
                        break;
                    }
                case 3:
                    {
                        startMonth = 7;
                        break;
                    }
                case 4:
                    {
                        startMonth = 10;
                        break;
                    }
                default:
                    break;
            }
            return startMonth;
        }

        private static int GetQuarterEndMonthForDate(DateTime date)
        {
            int endMonth = 0;
            switch (WhatQuarterIsThisDateIn(date))
            {
                case 1:
                    {
                        endMonth = 3;
                        break;
                    }
                case 2:
                    {
                        endMonth = 6;
                        break;
                    }
                case 3:
                    {
                        endMonth = 9;
                        break;
                    }
                case 4:
                    {
                        endMonth = 12;
                        break;
                    }
                default:
                    break;
            }
            return endMonth;
        }

        internal static DateTime MoveToStartOfTheQuarter(DateTime date)
        {
            int startMonth = GetQuarterStartMonthForDate(date);
            // Day 1 is set explicitly, so the day of the input can never overflow a shorter start
            // month. The milliseconds are dropped.
            date = new DateTime(date.Year, startMonth, 1, date.Hour, date.Minute, date.Second);
            return CoreUtility.MoveToStartOfTheMonth(date);
            
        }

        internal static DateTime MoveToEndOfTheQuarter(DateTime date)
        {
            int endMonth = GetQuarterEndMonthForDate(date);
            // Building on day 1 before moving to the end of the month avoids an invalid date. For
            // example, a day of 31 in an end month of June would throw.
            date = new DateTime(date.Year, endMonth, 1, date.Hour, date.Minute, date.Second); 
            return CoreUtility.MoveToEndOfTheMonth(date);
        }
        internal static DateTime MoveToStartOfTheHalfYear(DateTime date)
        {
            int startMonth = 0;
            if (date.Month <= 6)
            {
                startMonth = 1;
            }
            else
            {
                startMonth = 7;
            }
            // This moves to day 1 first so the later constructor never gets a day that does not
            // exist in January or July.
            date = CoreUtility.MoveToStartOfTheMonth(date);
            return new DateTime(date.Year, startMonth, date.Day, date.Hour, date.Minute,date.Second);
        }

        internal static DateTime MoveToEndOfTheHalfYear(DateTime date)
        {
            int endMonth = 0;
            if (date.Month <= 6)
            {
                endMonth = 6;
            }
            else
            {
                endMonth = 12;
            }
            date = new DateTime(date.Year, endMonth, 1, date.Hour, date.Minute, date.Second); 
            return CoreUtility.MoveToEndOfTheMonth(date);
        }

        internal static DateTime MoveToStartOfTheYear(DateTime date)
        {
            return new DateTime(date.Year, 1, 1, date.Hour, date.Minute, date.Second);
        }

        internal static DateTime MoveToEndOfTheYear(DateTime date)
        {
            return new DateTime(date.Year, 12, 31, date.Hour, date.Minute, date.Second);
        }

        private static long dayOfWeek(DateTime dt)
        {
            // This shifts to a 1-based scale where Sunday = 1 and Saturday = 7, matching the
            // literals used below and the encoding in CreateDefaultDateValue.
            return Convert.ToInt64(dt.DayOfWeek) + 1;
        }
        private static DateTime lastBusinessDay(DateTime dt, bool includeSaturday) 
        {
            // Start from yesterday. If that is a weekend day, step back to Friday, or to Saturday
            // when includeSaturday is set. For example, on a Monday without Saturday, Sunday minus
            // 2 gives Friday.
            dt = dt.AddDays(-1);

            int i = 0;
            long dayOfWeek = CoreUtility.dayOfWeek(dt);
            if (includeSaturday) 
            {
                if (dayOfWeek == 1 /* dayOfWeek is Sunday */)
                {
                    i = -1;
                }
            }
            else 
            {
                if (dayOfWeek == 1 /* dayOfWeek is Sunday */)
                {
                    i = -2;
                }
                else if (dayOfWeek == 7 /* dayOfWeek is Saturday */)
                {
                    i = -1;
                }
            }

            return dt.Add(new TimeSpan(i,0,0,0));
        }

        #endregion
        internal static DateTime? GetDefaultSingleDate(long defaultDateField, String dataSourceName)
        {
            DateTime now = DataSource.GetDataSourceTime(dataSourceName).Date;
            // Only the bits of the Single mask are compared with the DefaultDate values. Any
            // combination not listed falls to default and returns today.
            switch (Convert.ToUInt64(defaultDateField) & Convert.ToUInt64(User.DateMasks.Single))
            {
                case (ulong)User.DefaultDate.None:
                    {
                        return null;
                    }
                case (ulong)User.DefaultDate.LastBusinessDay:
                    {
                        return lastBusinessDay(now, false);
                    }
                case (ulong)User.DefaultDate.LastBusinessDayWithSaturday:
                    {
                        return lastBusinessDay(now, true);
                    }
                case (ulong)User.DefaultDate.YesterdayStamp:
                    {
                        return now.AddDays(-1);
                    }
                case (ulong)User.DefaultDate.FirstOfCurrentMonth:
                    {
                        return CoreUtility.MoveToStartOfTheMonth(now);
                    }
                case (ulong)User.DefaultDate.LastOfYesterdayMonth:
                    {
                        return CoreUtility.MoveToEndOfTheMonth(now.AddMonths(-1));
                    }
                case (ulong)User.DefaultDate.SpecificDay:
                    {
                        // Bits 20 and up hold a 1-based weekday, as written by
                        // CreateDefaultDateValue. An out-of-range value falls back to Sunday.
                        long dayToUse = Convert.ToInt64((Convert.ToUInt64(defaultDateField) & Convert.ToUInt64(User.DateMasks.DayOfWeek)) >> 20);
                        if (dayToUse < 1 || dayToUse > 7)
                        {
                            dayToUse = 1;
                        }
                        long move = 0;
                        long day = dayOfWeek(now);
                        // The move always goes back, or stays put if today is the wanted day. For
                        // example, wanting Monday (2) on a Thursday (5) gives -3, and wanting
                        // Friday (6) on a Tuesday (3) gives 6 - 3 - 7 = -4.
                        if (dayToUse < day)
                        {
                            move = dayToUse - day;
                        }
                        else if (dayToUse > day)
                        {
                            move = dayToUse - day - 7;
                        }
                        return now.Add(new TimeSpan(Convert.ToInt32( move), 0, 0, 0));
                    }
                default:
                    {
                        return now;
                    }
            }
        }

        internal static DateTime? GetDefaultDateRangeStart(long defaultDateField, String dataSourceName)
        {
            DateTime now = DataSource.GetDataSourceTime(dataSourceName);
            DateTime date = now.Date;

            switch (Convert.ToInt64(defaultDateField) & Convert.ToInt64(User.DateMasks.Range))
            {
                case (long)User.DefaultDate.None:
                    {
                        // A field with no range bits is treated as a single date, so the start and
                        // end of the range are the same day.
                        return GetDefaultSingleDate(defaultDateField,dataSourceName);
                    }
                case (long)User.DefaultDate.LastMonth:
                    {
                        date = new GregorianCalendar().AddMonths(date, -1);
                        return CoreUtility.MoveToStartOfTheMonth(date);
                    }
                case (long)User.DefaultDate.CurrentMonth:
                    {
                        return CoreUtility.MoveToStartOfTheMonth(date);
                    }
                case (long)User.DefaultDate.CurrentWeek:
                    {
                        return CoreUtility.MoveToStartOfTheWeek(date);
                    }
                case (long)User.DefaultDate.MonthToDate:
                    {
                        return CoreUtility.MoveToStartOfTheMonth(date);
                    }
                case (long)User.DefaultDate.YearToDate:
                    {
                        return CoreUtility.MoveToStartOfTheYear(date);
                    }
                case (long)User.DefaultDate.LastNDays:
                    {
                        // The subtraction of 1 makes the range include today. For example, N = 7
                        // goes back 6 days, covering today and the 6 days before it.
                        int days = Convert.ToInt32((defaultDateField & Convert.ToInt64(User.DateMasks.Value)) >> 20) - 1;
                        return new GregorianCalendar().AddDays(date, -days);
                    }
                case (long)User.DefaultDate.LastNWeeks:
                    {
                        int weeks = Convert.ToInt32((defaultDateField & Convert.ToInt64(User.DateMasks.Value)) >> 20);
                        return new GregorianCalendar().AddWeeks(date, -weeks);
                    }
                case (long)User.DefaultDate.LastNMonths:
                    {
                        int months = Convert.ToInt32((defaultDateField & Convert.ToInt64(User.DateMasks.Value)) >> 20);
                        return new GregorianCalendar().AddMonths(date, -months);
                    }
                default:
                    {
                        return date;
                    }
            }
        }

        internal static DateTime? GetDefaultDateRangeEnd(long defaultDateField, String dataSourceName)
        {
            DateTime now = DataSource.GetDataSourceTime(dataSourceName);
            DateTime date = now.Date;

            // Range kinds that have no end case here, such as MonthToDate or LastNDays, fall to
            // default and end today.
            switch (Convert.ToInt64(defaultDateField) & Convert.ToInt64(User.DateMasks.Range))
            {
                case (long)User.DefaultDate.None:
                    {
                        return GetDefaultSingleDate(defaultDateField,dataSourceName);
                    }
                case (long)User.DefaultDate.LastMonth:
                    {
                        date = new GregorianCalendar().AddMonths(date, -1);
                        return MoveToEndOfTheMonth(date);
                    }
                case (long)User.DefaultDate.CurrentMonth:
                    {
                        return CoreUtility.MoveToEndOfTheMonth(date);
                    }
                case (long)User.DefaultDate.CurrentWeek:
                    {
                        return MoveToEndOfTheWeek(date);
                    }
                default:
                    {
                        return date;
                    }
            }
        }

        /// <summary>
        /// creates a default date value
        /// </summary>
        /// <param name="defaultDateType"></param>
        /// <param name="dayOfWeek"></param>
        /// <param name="span"></param>
        /// <returns></returns>
        public static long CreateDefaultDateValue(User.DefaultDate defaultDateType, System.DayOfWeek? dayOfWeek, long? span)
        {
            long defaultDateValue = (long)defaultDateType;
            switch (defaultDateType)
            {
                case User.DefaultDate.SpecificDay:
                    {
                        Guard.VerifyArgumentNotNull(dayOfWeek, "dayOfWeek");
                        // The weekday is stored 1-based (Sunday = 1) in bits 20 and up.
                        // GetDefaultSingleDate reads it back from there.
                        defaultDateValue |= (Convert.ToInt64(dayOfWeek.Value) + 1) << 20;
                        break;
                    }
                case User.DefaultDate.LastNDays:
                    {
                        Guard.VerifyArgumentNotNull(span, "span");
                        // These bounds keep the span within about 10 years (3650 days, 120 months
                        // or 522 weeks). They also keep the shifted value clear of the low type
                        // bits.
                        if (span.Value < 1 || span.Value > 3650)
                        {
                            throw new ArgumentOutOfRangeException("Span must be between 1 and 3650");
                        }
                        defaultDateValue |= span.Value << 20;
                        break;
                    }
                case User.DefaultDate.LastNMonths:
                    {
                        Guard.VerifyArgumentNotNull(span, "span");
                        if (span.Value < 1 || span.Value > 120)
                        {
                            throw new ArgumentOutOfRangeException("Span must be between 1 and 120");
                        }
                        defaultDateValue |= span.Value << 20;
                        break;
                    }
                case User.DefaultDate.LastNWeeks:
                    {
                        Guard.VerifyArgumentNotNull(span, "span");
                        if (span.Value < 1 || span.Value > 522)
                        {
                            throw new ArgumentOutOfRangeException("Span must be between 1 and 522");
                        }
                        defaultDateValue |= span.Value << 20;
                        break;
                    }
                default:
                    break;
            }
            return defaultDateValue;
        }

        #region Date Utility Functions
        /// <summary>
        /// Parses the specified date time string and returns its date part
        /// </summary>
        /// <param name="strDateTime">Date time string to convert</param>
        /// <returns>Yyyymmdd string</returns>
        public static string TruncateDateTimeStringToDBDate(string strDateTime)
        {
            string date = string.Empty;

            DateTime dateTime;

            if (DateTime.TryParse(strDateTime, out dateTime))
            {
                // Parsing uses the current culture, and formatting uses the invariant
                // year-month-day format. Unparsable input gives an empty string rather than an
                // exception.
                date = dateTime.ToString(DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture(
                    DateTimeFormat.YearMonthDay));
            }

            return date;
        }
        #endregion

        /// <summary>
        /// Gets Object based on a key.  Returns the default value if the key isn't set in the dictionary
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T GetWithDefault<T>(IDictionary dictionary, object key, T defaultValue)
        {
            T value = defaultValue;
            if (dictionary.Contains(key))
            {
                // A key that is present but holds a value of another type throws
                // InvalidCastException. A null value for a value type T also throws.
                value = (T)dictionary[key];
            }
            return value;
        }

        /// <summary>
        /// Returns the IP Address of the server machine.  Depending on whether the method is called
        /// within an Http context or not, the IP Address will be for the local or remote server. If the
        /// specified addressFamiliy does not exist on the system, IPAddress.None is returned
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetIPAddress(AddressFamily addressFamily)
        {
            if (addressFamily == AddressFamily.InterNetwork || addressFamily == AddressFamily.InterNetworkV6)
            {
                if(System.Web.HttpContext.Current != null)
                {
                    // Inside a request, the client's host address is resolved first. The loop
                    // falls back to the server's own addresses when no match is found.
                    foreach (IPAddress address in Dns.GetHostAddresses(HttpContext.Current.Request.UserHostAddress))
                    {
                        if (address.AddressFamily == addressFamily)
                        {
                            return address;
                        }
                    }    
                }
                
                foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (address.AddressFamily == addressFamily)
                    {
                        return address;
                    }
                }
            }

            // Any other address family, or no address of the requested family, gives
            // IPAddress.None.
            return IPAddress.None;
        }

        /// <summary>
        /// Describes a type that can try to parse an object into a value of type T.
        /// </summary>
        /// <typeparam name="T">Type of the parsed value</typeparam>
        public interface IParsable<T>
        {
            /// <summary>
            /// Tries to parse the specified object.
            /// </summary>
            /// <param name="from">Object to parse</param>
            /// <param name="to">Parsed value</param>
            /// <returns>True if parsing succeeded, false otherwise</returns>
            bool TryParse(object from, out T to);
        }
    }
}
