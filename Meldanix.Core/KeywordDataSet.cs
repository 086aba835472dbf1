using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Core.UnityAPI;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;

using DbList = Meldanix.Data.Legacy.DataObjectListBase<Meldanix.Common.Core.Keywords.KeywordType>;
using KeyRecord = FenteLor.keyworddataset;
using ParameterInfo = Meldanix.Data.ParameterInfo;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>Static class to access keyword type datasets.</summary>
    public static class KeywordDataSet
    {
        /// <summary>Get a dataset for the given keyword type.</summary>
        /// <param name="session">The session to use for querying.</param>
        /// <param name="keywordTypeId">The id of the keyword type to query for.</param>
        /// <param name="searchValue">The query to filter on. Can be null or empty.</param>
        /// <returns>The distinct keyword values after filtering.</returns>
        public static KeywordDataSetResults GetDataSet(Session session, long keywordTypeId, string searchValue)
        {
            return GetDataSet(session, keywordTypeId, searchValue, false);
        }

        /// <summary>Get a dataset for the given keyword type.</summary>
        /// <param name="session">The session to use for querying.</param>
        /// <param name="keywordTypeId">The id of the keyword type to query for.</param>
        /// <param name="searchValue">The query to filter on. Can be null or empty.</param>
        /// <param name="exactSearch">
        /// Whether or not to perform an exact search based on the search value. When
        /// true, this performs an equality operation; when false, this checks for a
        /// starts with operation. If searchValue is '*' or does not have a trailing '*'
        /// and exactSearch is false, then this check behavior is reversed.
        /// </param>
        /// <returns>The distinct keyword values after filtering.</returns>
        public static KeywordDataSetResults GetDataSet(
            Session session,
            long keywordTypeId,
            string searchValue,
            bool exactSearch)
        {
            DbList keywordTypes = KeywordType.GetKeywordTypes(session.DataSourceName);
            KeywordType keywordType = keywordTypes.Find(keywordTypeId);
            return GetDataSet(session, keywordType, searchValue, null, exactSearch);
        }

        /// <summary>Get a dataset for the given keyword type.</summary>
        /// <param name="session">The session to use for querying.</param>
        /// <param name="keywordType">The keyword type to query for.</param>
        /// <param name="searchValue">The query to filter on. Can be null or empty.</param>
        /// <returns>The distinct keyword values after filtering.</returns>
        public static KeywordDataSetResults GetDataSet(Session session, KeywordType keywordType, string searchValue)
        {
            return GetDataSet(session, keywordType, searchValue, null, false);
        }

        /// <summary>Get a dataset for the given keyword type.</summary>
        /// <param name="session">The session to use for querying.</param>
        /// <param name="keywordType">The keyword type to query for.</param>
        /// <param name="searchValue">The query to filter on. Can be null or empty.</param>
        /// <param name="exactSearch">
        /// Whether or not to perform an exact search based on the search value. When
        /// true, this performs an equality operation; when false, this checks for a
        /// starts with operation. If searchValue is '*' or does not have a trailing '*'
        /// and exactSearch is false, then this check behavior is reversed.
        /// </param>
        /// <returns>The distinct keyword values after filtering.</returns>
        public static KeywordDataSetResults GetDataSet(
            Session session,
            KeywordType keywordType,
            string searchValue,
            bool exactSearch)
        {
            return GetDataSet(session, keywordType, searchValue, null, exactSearch);
        }

        /// <summary>Get a dataset for the given keyword type.</summary>
        /// <param name="session">The session to use for querying.</param>
        /// <param name="keywordType">The keyword type to query for.</param>
        /// <param name="searchValue">The query to filter on. Can be null or empty.</param>
        /// <param name="keywordRecords">
        /// An <see cref="KeywordRecordList"/> containing the relational keyword information.
        /// </param>
        /// <returns>The distinct keyword values after filtering.</returns>
        public static KeywordDataSetResults GetDataSet(
            Session session,
            KeywordType keywordType,
            string searchValue,
            KeywordRecordList keywordRecords)
        {
            return GetDataSet(session, keywordType, searchValue, keywordRecords, false);
        }

        /// <summary>Get a dataset for the given keyword type.</summary>
        /// <param name="session">The session to use for querying.</param>
        /// <param name="keywordType">The keyword type to query for.</param>
        /// <param name="searchValue">The query to filter on. Can be null or empty.</param>
        /// <param name="keywordRecords">
        /// An <see cref="KeywordRecordList"/> containing the relational keyword information.
        /// </param>
        /// <param name="exactSearch">
        /// Whether or not to perform an exact search based on the search value. When
        /// true, this performs an equality operation; when false, this checks for a
        /// starts with operation. If searchValue is '*' or does not have a trailing '*',
        /// then this check behavior is reversed.
        /// </param>
        /// <returns>The distinct keyword values after filtering.</returns>
        /// <remarks>When using a Dynamic Dataset Keyword Type, a subset of keywords can be returned based on total keyword record information.</remarks>
        public static KeywordDataSetResults GetDataSet(
            Session session,
            KeywordType keywordType,
            string searchValue,
            KeywordRecordList keywordRecords,
            bool exactSearch)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(keywordType, "keywordType");

            if(!session.Security.IsKeywordTypeSecurityOverridden() && !User.GetAvailableKeywordTypes(session).Contains(keywordType))
            {
                return new KeywordDataSetResults(session, keywordType);
            }

            searchValue = searchValue ?? string.Empty;

            if(keywordType.ExternalDataSet)
            {
                return getExternalDataSet(session, keywordType, searchValue, keywordRecords);
            }

            KeywordType kwt = keywordType;

            //NOTE: When generating a data set for a keyword type where the keyword values are MASKED and the keyword
            //      value has a full field requirement, we should return/show the FULL value in the drop down list.
            //      Force the keyword type to be masked as OFF.

            if(kwt.Masked && kwt.FullFieldRequired)
            {
                kwt = keywordType.Clone() as KeywordType;
                kwt.RawKeyTypeFlags = FlagUtility.SetFlag<KeywordType.MaskOptions>(
                    kwt.RawKeyTypeFlags, KeywordType.MaskOptions.PerformsMasking, false);
            }

            Keyword normalizer = kwt.CreateKeyword(session);
            normalizer.SetLocalizedString(searchValue);
            searchValue = normalizer.GetNormalizedString();

            KeywordDataAccess da = new KeywordDataAccess(session);
            KeywordDataSetValueResults results = da.GetDataSetResults( buildString(session, kwt, searchValue, exactSearch), kwt );
            return new KeywordDataSetResultsInternal(session, kwt, results);
        }

        private const string pEISAssembly = "Meldanix.Integrations.Server.dll";
        private const string pEISAssemblyHandler = "Meldanix.Integrations.Server.EISExternalDataHandler";
        private const string pEISExternalDataSetMethod = "GetExternalDataSetResults";

        private static KeywordDataSetResults getExternalDataSet(
            Session session,
            KeywordType keywordType,
            string normalizedSearchValue,
            KeywordRecordList keywordRecords = null)
        {
            KeywordDataAccess da = new KeywordDataAccess(session);
            KeyRecord rec = da.GetKeywordDataSet(keywordType.ID);

            if(rec == null)
            {
                return new KeywordDataSetResults(session, keywordType);
            }

            Meldanix.Keywords.ExternalDataSetType dstype = (Meldanix.Keywords.ExternalDataSetType)rec.keyworddatasettype;

            KeywordDataSetResults results = null;

            if(dstype == ExternalDataSetType.VbScript)
            {
                if(rec.vbscriptnum != 0)
                {
                    results = doVBScriptResults(session, keywordType,
                        normalizedSearchValue, rec.vbscriptnum);
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("Error querying external dataset.");
                    ErrorViewerWriter.WriteMessage("External dataset VB Script for the '" + keywordType.Name + "' keyword type not configured.");
                    results = new KeywordDataSetResults(session, keywordType);
                }
            }
            else if(dstype == ExternalDataSetType.ODBC)
            {
                //decrypt the key phrase
                CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(
                    session.DataSourceName, CryptoContext.keyworddataset_connectstring);

                CryptoProperties cryptProps = new CryptoProperties
                {
                    AlgorithmID = rec.cryptotype,
                    Entropy = rec.initvectordata,
                    EncryptedValue = rec.connectstring
                };
                if(!cryptoHelper.IsEqual(cryptProps, string.Empty))
                {
                    results = doODBCResults(session, keywordType,
                        normalizedSearchValue,
                        cryptoHelper.Decrypt(cryptProps), rec.selectstring);
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("Error querying external dataset.");
                    ErrorViewerWriter.WriteMessage("External dataset SQL for the '" + keywordType.Name + "' keyword type not configured.");
                    results = new KeywordDataSetResults(session, keywordType);
                }
            }
            else if(dstype == Meldanix.Keywords.ExternalDataSetType.EIS)
            {
                results = doEISExternalResults(session, keywordType, normalizedSearchValue);
            }
            else if(dstype == Meldanix.Keywords.ExternalDataSetType.UnityScript)
            {
                results = getExternalResultUnityScript(rec.unityopernum,
                    session, keywordType, normalizedSearchValue, keywordRecords);
            }

            return results;
        }

        private static KeywordDataSetResults doVBScriptResults(
            Session session,
            KeywordType keywordType,
            string searchValue,
            long scriptId)
        {
            if(!SystemProperties.GetSystemProperties(session.DataSourceName).EnableExternalVBScriptAFKSAndDataSets)
            {
                ErrorViewerWriter.WriteMessage(
                    "External VBScript dataset for " + keywordType.Name + " keyword type " +
                    "cannot be retrieved; external VBScript datasets are disabled.");
                return new KeywordDataSetResults(session, keywordType);
            }
            VBScript scr = VBScript.FromID(session.DataSourceName, scriptId);
            using(ScriptControl scriptControl = new ScriptControl())
            {
                KeywordDataSetScriptContext context = new KeywordDataSetScriptContext(
                    keywordType, session);
                KeywordDataSetResultsExternalScript results =
                    new KeywordDataSetResultsExternalScript(session, keywordType);
                scriptControl.Run("GetKeywordDataSetRecords",
                    scr.ExpandedVBScript, new object[]
                {
                        searchValue, context,
                        new KeywordDataSetScriptResults(results)
                });

                return results;
            }
        }

        private static KeywordDataSetResults getExternalResultUnityScript(
            long scriptedOperationID,
            Session session,
            KeywordType keywordType,
            string searchValue,
            KeywordRecordList keywordRecords)
        {
            var clientArgs = new ExternalKeywordDataSetArguments(keywordType,
                searchValue, keywordRecords);

            var eventArgs = new UnityClientEventArguments(
                (long)scriptedOperationID, clientArgs);

            UnityClientEventHandler.Instance.ExecuteClientEvent(session, eventArgs);

            return new KeywordDataSetResultsWrapper(session, keywordType, clientArgs.DataSetItems.ToQueue());
        }

        private static KeywordDataSetResults doODBCResults(
            Session session,
            KeywordType keywordType,
            string searchValue,
            string connectString,
            string selectString)
        {
            if(!SystemProperties.GetSystemProperties(session.DataSourceName).EnableExternalSqlStringAFKSAndDataSets)
            {
                ErrorViewerWriter.WriteMessage(
                    "External SQL string dataset for " + keywordType.Name + " keyword type " +
                    "cannot be retrieved; external SQL string datasets are disabled.");
                return new KeywordDataSetResults(session, keywordType);
            }
            KeywordDataSetResultsExternalODBC results = null;
            string[] items = connectString.Split(new[] { ';' });
            string dsn = null, uid = null, pwd = null;
            for(int i = 0; i < items.Length; i++)
            {
                if(items[i].Length >= 3)
                {
                    if(string.Compare(items[i].Substring(0, 3), "DSN", true, CultureInfo.InvariantCulture) == 0)
                    {
                        dsn = items[i].Substring(4);
                    }
                    else if(string.Compare(items[i].Substring(0, 3), "UID", true, CultureInfo.InvariantCulture) == 0)
                    {
                        uid = items[i].Substring(4);
                    }
                    else if(string.Compare(items[i].Substring(0, 3), "PWD", true, CultureInfo.InvariantCulture) == 0)
                    {
                        pwd = items[i].Substring(4);
                    }
                }
            }
            Guard.StringIsNotNullOrEmpty(dsn, "DSN");
            Guard.StringIsNotNullOrEmpty(uid, "UID");
            Guard.StringIsNotNullOrEmpty(pwd, "PWD");
            OnBaseDatabase db = DatabaseFactory.CreateExternalDatabase(dsn, uid, pwd);

            DbConnection con = null;
            DbDataReader reader = null;

            Regex r = new Regex("_filter_", RegexOptions.IgnoreCase);
            string filterValue = searchValue.Replace("'", "''");
            selectString = r.Replace(selectString, m => filterValue);
            try
            {
                con = db.OpenConnection();
                using(DbCommand cmd = con.CreateCommand())
                {
                    cmd.CommandText = selectString;
                    reader = cmd.ExecuteReader();
                    results = new KeywordDataSetResultsExternalODBC(
                        session, keywordType, con, reader);
                }
            }
            catch(Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                if(con != null)
                {
                    con.Dispose();
                }
                if(reader != null)
                {
                    reader.Dispose();
                }
                results = new KeywordDataSetResultsExternalODBC(session, keywordType, null, null);
            }

            return results;
        }

        private static CompiledOperation buildString(
            Session session,
            KeywordType kt,
            string searchValue,
            bool exactSearch)
        {
            StringBuilder sb = new StringBuilder(96);
            ParameterInfo[] parameters = null;
            bool customSort = kt.CustomDataSetSort;

            sb.Append("select ");
            string fieldName;
            switch(kt.DataType)
            {
                case KeywordDataType.AlphaNumericCSSearch:
                case KeywordDataType.AlphaNumericSingleTableCSSearch:
                    fieldName = "keyvaluecharcs";
                    if(!string.IsNullOrEmpty(searchValue))
                    {
                        searchValue = searchValue.ToUpper();
                    }
                    break;
                default:
                    fieldName = "keyvaluechar";
                    break;
            }
            sb.Append(fieldName);
            //Need to select keywordnum, since datatype may prove ambiguous
            sb.Append(", keywordnum");

            sb.Append(" from dranerel.keydataset").Append(kt.ID);

            if(!string.IsNullOrEmpty(searchValue))
            {
                switch(kt.DataType)
                {
                    case KeywordDataType.Currency:
                    case KeywordDataType.Date:
                    case KeywordDataType.Float:
                    case KeywordDataType.DateTime:
                    case KeywordDataType.SpecificCurrency:
                        return null;
                }

                string trimmedSearchValue = string.Empty;
                string escapeValue = string.Empty;

                if(exactSearch)
                {
                    sb.Append(" where keyvaluechar = ?");
                    parameters = new ParameterInfo[1];
                    int searchValueData = StringUtils.GetByteCount(searchValue);

                    parameters[0] = new ParameterInfo(DataType.FixString,
                        searchValueData, searchValue);
                }
                else
                {
                    sb.Append(" where keyvaluechar like ?");

                    DBUtils.GetLikeClauseFragments(
                        OnBaseDatabase.GetOnBaseDatabaseProperties(session.DataSourceName),
                        searchValue,
                        DBUtils.LikeClauseOptions.All,
                        out trimmedSearchValue,
                        out escapeValue);

                    int lengthData = StringUtils.GetByteCount(trimmedSearchValue);

                    if(!string.IsNullOrEmpty(escapeValue))
                    {
                        sb.Append(" escape ?");
                        parameters = new ParameterInfo[2];
                        parameters[0] = new ParameterInfo(DataType.VarString,
                            lengthData, trimmedSearchValue);
                        parameters[1] = new ParameterInfo(DataType.FixString,
                            escapeValue.Length, escapeValue);
                    }
                    else
                    {
                        parameters = new ParameterInfo[1];
                        parameters[0] = new ParameterInfo(DataType.VarString,
                            lengthData, trimmedSearchValue);
                    }
                }
            }

            if(customSort ||
                kt.DataType == KeywordDataType.Numeric20 ||
                kt.DataType == KeywordDataType.Numeric9)
            {
                sb.Append(" order by keywordnum asc");
            }
            else
            {
                sb.Append(" order by ").Append(fieldName);
                if(kt.DropDownDescending)
                {
                    sb.Append(" desc");
                }
                else
                {
                    sb.Append(" asc");
                }
            }

            return new CompiledOperation(sb, parameters);
        }

        private static KeywordDataSetResults doEISExternalResults(
            Session session,
            KeywordType keywordType,
            string searchValue)
        {
            IEnumerable<string> data;
            // The EIS server is built into this assembly where it is no file of its own.
            string path = FilePathUtils.CurrentExecutingDirectory + pEISAssembly;
            MethodInfo mi = (System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : typeof(KeywordDataSet).Assembly)
                .GetType(pEISAssemblyHandler).GetMethod(pEISExternalDataSetMethod,
                new System.Type[] { typeof(Session), typeof(KeywordType), typeof(string) });
            data = mi.Invoke(null, new object[] { session, keywordType, searchValue })
                as IEnumerable<string>;
            return new KeywordDataSetResultsWrapper(session, keywordType, data.ToQueue());
        }
    }
}
