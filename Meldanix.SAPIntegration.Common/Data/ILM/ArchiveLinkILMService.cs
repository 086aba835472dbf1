/*
 * Records and applies SAP ArchiveLink ILM retention data through SAPILMDataAccess, and writes ILM
 * keyword values onto the documents linked to an SAP document id. The constructor loads the SAP
 * credentials, creates the static session pool on first use and takes one session that Dispose
 * later returns. ProcessArchiveLinkReference saves a reference. When it saves an extra reference
 * with status 200, the keyword dictionary filled by the data access layer goes to
 * ApplyILMRefToKeywords. That method uses LocateKeyGroupType and ApplyKeywordsofType to write each
 * value into a keyword record or a standalone keyword. Static helpers check licensing, format
 * dates and compare service credentials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Types;
using Meldanix.Common.Core.Keywords;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using FenteLor;
using Meldanix.Services;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.SAPIntegration.Common.Data.ILM
{
    public class ArchiveLinkILMService : IArchiveLinkILMService, IDisposable
    {
        /// <summary>
        /// Read from the "dmsDataSource" app setting when the instance is created, and used for the
        /// data access object, the signed login property and the pool; AcquireILMLicense reads the
        /// same key on its own.
        /// </summary>
        private readonly string _dataSourceName = ConfigurationManager.AppSettings["dmsDataSource"];
        private readonly SAPILMDataAccess _sapIlmDataAccess;
        private readonly Session _session;
        /// <summary>
        /// Shared by all instances; only the first successful construction creates it, so
        /// credentials loaded by later instances do not change the pool's login.
        /// </summary>
        private static Pool<Session> _pool;
        /// <summary>
        /// Filled through a ref argument by SaveExtraArchiveLinkReference and keyed by keyword type
        /// name plus a "SAPDOCID" entry; ApplyILMRefToKeywords removes that entry once it has found
        /// the SAP document.
        /// </summary>
        private Dictionary<string, Object> _ilmKeywordsDict = new Dictionary<string, Object>();
        private bool _disposed;

        /// <summary>
        /// Static, so each construction overwrites them; CheckArchiveLinkServiceAccount compares
        /// against whatever the most recent instance loaded, and before any instance exists both
        /// are null and that check returns false.
        /// </summary>
        private static string _username;
        private static string _password;
        private static string signedProp;

        /// <summary>
        /// Constructor
        /// </summary>
        public ArchiveLinkILMService()
        {
            Logger.ILogger.LogTraceProfile(LogLevel.Trace,"=== ArchiveLinkILMService Constructio ==== ");
            try
            {
                // Configuration must be loaded before the pool exists, because the pool login uses
                // the username and password read here.
                _sapIlmDataAccess = new SAPILMDataAccess(_dataSourceName);
                SAPConfigInfo configInfo = _sapIlmDataAccess.ConfigInfo();
                _username = configInfo["username"];
                _password = configInfo["password"];

                if (_pool == null)
                {
                    signedProp = SignedPropertyUtility.CreateSignedProperty("serviceLogin:true", _dataSourceName);
                    var loginProperties = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    loginProperties.Add("trustedAPI", signedProp);
                    _pool = AppServices.GetPool(_dataSourceName, _username, _password, loginProperties);
                }

                // Each instance holds this one session until Dispose returns it to the shared
                // pool.
                _session = _pool.Acquire();
            }
            catch (Exception e)
            {
                // Logged and rethrown, so no instance is created and the caller sees the original
                // exception.
                Logger.ILogger.LogErrorProfile(LogLevel.Error,e, "=== Error in ArchiveLinkILMService() construction === ");
                throw;
            }
        }

        public ArchiveLinkILMReference GetArchiveLinkReference(string emptyBinResourceName)
        {
            try
            {
                // Passes the data access result through unchanged; the catch only rethrows.
                return _sapIlmDataAccess.GetArchiveLinkReference(emptyBinResourceName);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public int ProcessArchiveLinkReference(in ArchiveLinkILMReference alinkReference)
        {
            try
            {
                // Stays 500 when al_doc_id and resourceName are both empty, so that input returns
                // 500 and saves nothing.
                int statusCode = 500;

                //When al_doc_id has a value then regular insert or update for al_doc_id
                if (!String.IsNullOrEmpty(alinkReference.al_doc_id))
                {
                    // A reference with al_doc_id returns the save status directly, and no keywords
                    // are applied on this path.
                    return _sapIlmDataAccess.SaveArchiveLinkReference(alinkReference);
                }

                //When al_doc_id is empty and resourcename has a value then insert the extra reference for resourcename
                if (String.IsNullOrEmpty(alinkReference.al_doc_id) && !String.IsNullOrEmpty(alinkReference.resourceName))
                {
                    statusCode = _sapIlmDataAccess.SaveExtraArchiveLinkReference(alinkReference, ref _ilmKeywordsDict);
                }
                // Keywords are applied only when the extra-reference save reports 200; for
                // example, a 500 from SaveExtraArchiveLinkReference is returned without touching
                // any document.
                if (statusCode == 200)
                {
                    ApplyILMRefToKeywords(_ilmKeywordsDict);
                }
                return statusCode;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public Dictionary<string, string> CompulsoryDestructionOfObject()
        {
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "=== start CompulsoryDestructionOfObject() ==== ");
            try
            {
                Dictionary<string, string> guidRetentionDict = new Dictionary<string, string>();
                // An empty list from the data access layer yields an empty dictionary.
                List<sapilmretention> listRetentionsDelete = _sapIlmDataAccess.CompulsoryDestructionOfObject();

                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "===  CompulsoryDestructionOfObject() : Size of retention list " + listRetentionsDelete.Count);

                foreach (sapilmretention eachRetenObj in listRetentionsDelete)
                {
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "===  CompulsoryDestructionOfObject() : DocId " + eachRetenObj.sapdocid + " CREPID " + eachRetenObj.alcrepid);
                    // Dictionary.Add throws on a repeated sapdocid; that ArgumentException is
                    // logged by the catch below and rethrown.
                    guidRetentionDict.Add(eachRetenObj.sapdocid, eachRetenObj.alcrepid);
                }

                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "=== end CompulsoryDestructionOfObject() ==== ");
                return guidRetentionDict;
            }
            catch (Exception e)
            {
                Logger.ILogger.LogErrorProfile(LogLevel.Error, e, "Error during CompulsoryDestructionOfObject");
                throw;
            }
        }

        public int CheckConstraintBeforeDeletion(string sapdocid, out string responseMsg)
        {
            try
            {
             
                // responseMsg is assigned by the data access call, and its integer result is
                // returned unchanged.
                return _sapIlmDataAccess.CheckConstraintBeforeDeletion(sapdocid, out responseMsg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Applies the ILM Keyword and its value to respective Document.
        /// </summary>
        private void ApplyILMRefToKeywords(Dictionary<string, Object> ilmKeywordsDict)
        {
            Logger.ILogger.LogTraceProfile(LogLevel.Trace," === Start Of ApplyILMRefrencesToKeywords ===");
            // An empty dictionary returns early, so the "SAPDOCID" lookup below only runs when
            // there is data to apply.
            if (!ilmKeywordsDict.Any())
            {
                return;
            }
                
            KeywordList kwList = null;
            KeywordType kwType = null;
            KeywordRecordType kwrType = null;
            KeywordType idKeyword = null;
            
            var dataAccess = new DataAccess(_session);

            // A non-empty dictionary must contain "SAPDOCID", or the indexer throws
            // KeyNotFoundException.
            string kwGUIDVal = ilmKeywordsDict["SAPDOCID"].ToString();
            SAPDocumentInfo sapDocInfo = dataAccess.GetDocument(kwGUIDVal);

            // Returning here leaves the dictionary unchanged, including its "SAPDOCID" entry.
            if (sapDocInfo == null)
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "GUID does not have a document for retention object: " + kwGUIDVal);
                return;
            }

            DocumentComponentInfoList docCompInfoList = sapDocInfo.Components;

            // We already have guid with retention object and we know that can be more than one document
            // so no need to map with guid for each document
            ilmKeywordsDict.Remove("SAPDOCID");

            // Each component document receives the same set of keyword values.
            foreach (DocumentComponentInfo instance in docCompInfoList.GetDocumentComponentInfoList())
            {
                Document onBaseDoc = Document.FromID(_session, instance.OnBaseDocId);
                
                try
                {
                    // Collects standalone keywords by type name, so each type is updated once per
                    // document in the loop after the keyword pass.
                    Hashtable hashTypes = new Hashtable();
                    foreach (var instanceKeyValue in ilmKeywordsDict)
                    {
                        // Locate the group
                        Keywords.KeywordStorageType Type = 0;
                        // Sets Type and kwrType by reference; when nothing matches, found is false
                        // and kwrType keeps the last group examined, so the branch below checks
                        // both values.
                        bool foundKeyRecordType = LocateKeyGroupType(_session, onBaseDoc.DocumentType, instanceKeyValue.Key,
                            ref Type, ref kwrType);

                        string keywordValue = instanceKeyValue.Value.ToString();

                        // Record-based values go into a keyword record of the matching group; all
                        // other values, including names found in no group, take the standalone
                        // path.
                        if (Type == Keywords.KeywordStorageType.RecordBased && foundKeyRecordType)
                        {
                            KeywordRecordList recordsList =
                                onBaseDoc.KeywordRecords.GetRecordsForGroup(kwrType.ID);

                            // This lookup searches every keyword type of the data source, not only
                            // those of the document type.
                            KeywordType instanceKeyType =
                                KeywordType.GetKeywordTypes(_session.DataSourceName).Find(instanceKeyValue.Key);

                            if (instanceKeyType != null)
                            {
                                Keyword instanceKeyWord =
                                    KeywordType.CreateKeyword(_session, instanceKeyType);
                                if (instanceKeyType.DataType == Keywords.KeywordDataType.DateTime)
                                {
                                    string dateformat = keywordValue;
                                    // The digits are reformatted as 4/2/2 2:2:2 before parsing, so
                                    // a 14-digit value such as 12345678901234 becomes "1234/56/78
                                    // 90:12:34", and DateTime.Parse must accept that text.
                                    DateTime kwValue =
                                        DateTime.Parse(long.Parse(dateformat)
                                            .ToString("####/##/## ##:##:##"));

                                    (instanceKeyWord).SetValue(kwValue);
                                }
                                else
                                {
                                    instanceKeyWord.TrySetLocalizedString(keywordValue);
                                }

                                // Only the first record of the group is updated; with no record,
                                // the keyword is added to the document and stored at once.
                                if (recordsList.Count > 0)
                                {
                                    recordsList[0].SetKeyword(instanceKeyWord);
                                }
                                else
                                {
                                    onBaseDoc.AddKeyword(instanceKeyWord);
                                    onBaseDoc.StoreKeywords();
                                }
                            }
                        }
                        else
                        {
                            if (!hashTypes.ContainsKey(instanceKeyValue.Key))
                            {
                                kwList = new KeywordList();
                            }
                            else
                            {
                                kwList = (KeywordList)hashTypes[instanceKeyValue.Key];
                            }

                            // If the document type lacks this keyword type, kwList stays empty and
                            // the update loop below skips it.
                            ApplyKeywordsofType(_session, instanceKeyValue.Key, keywordValue, ref onBaseDoc,
                                ref kwList, ref kwType);

                            hashTypes[instanceKeyValue.Key] = kwList;
                        }
                    }

                    foreach (string kwTypeName in hashTypes.Keys)
                    {
                        kwList = (KeywordList)hashTypes[kwTypeName];
                        // Empty lists are skipped, and the keyword type passed to the update is
                        // taken from the first keyword in the list.
                        if (kwList.Count > 0)
                        {
                            idKeyword = kwList[0].KeywordType;
                            DocumentUtility.UpdateKeywordsOfType(_session, onBaseDoc, idKeyword, kwList);
                        }
                    }

                    // Called after all keyword changes, so it sees the new values before the
                    // document is stored with the SystemCache storage type.
                    onBaseDoc.AutoName();

                    var docStorageProperties = new DocumentStorageProperties();
                    docStorageProperties.DocumentProperties.StorageType = StorageType.SystemCache;
                    StorageHandler.StoreDocument(_session, onBaseDoc, docStorageProperties);
                }
                finally
                {
                    // Make sure keyword changes to themselves are committed to the database
                    onBaseDoc.StoreKeywords();
                }
                
            }
        }

        /// <summary>
        /// Applies keyword by checking the keyword type
        /// </summary>
        /// <param name="session"></param>
        /// <param name="keyTypeName"></param>
        /// <param name="keywordValue"></param>
        /// <param name="doc"></param>
        /// <param name="KeywordList"></param>
        /// <param name="KeywordType"></param>
        /// <returns></returns>
        private static bool ApplyKeywordsofType(Session session, string keyTypeName, string keywordValue,
            ref Document doc, ref KeywordList KeywordList, ref KeywordType KeywordType)
        {
            // Unlike the record-based path, this lookup is limited to the keyword types of the
            // document's own type.
            KeywordTypeList kwList = doc.DocumentType.KeywordTypes;

            bool applied = false;
            Keyword instanceKeyWord = null;
            // Overwrites the caller's KeywordType; a null result leaves the list untouched and the
            // method returns false.
            KeywordType = kwList.Find(keyTypeName);
            if (KeywordType != null)
            {
                applied = true;
                string kwValue = keywordValue;
                instanceKeyWord = KeywordType.CreateKeyword(session, KeywordType);

                if (KeywordType.DataType == Keywords.KeywordDataType.DateTime)
                {
                    DateTime dateTimeValue = DateTime.Parse(long.Parse(kwValue)
                        .ToString("####/##/## ##:##:##"));

                    instanceKeyWord.SetValue(dateTimeValue);
                }
                else
                {
                    instanceKeyWord.TrySetLocalizedString(kwValue);
                }

                // Appends to the caller's list, which the caller keeps in its table under the
                // keyword type name.
                KeywordList.Add(instanceKeyWord);
            }

            return applied;
        }

        /// <summary>
        /// Searches for the Record based Type and Group
        /// </summary>
        /// <param name="session"></param>
        /// <param name="DocumentType"></param>
        /// <param name="KeywordTypeName"></param>
        /// <param name="Type"></param>
        /// <param name="recordType"></param>
        /// <returns></returns>
        private static bool LocateKeyGroupType(Session session, DocumentType DocumentType, string KeywordTypeName,
            ref Keywords.KeywordStorageType Type, ref KeywordRecordType recordType)
        {
            // Scans groups in order, and the first group whose keyword types contain the name
            // wins; an exception from one group is ignored and the scan moves on.
            KeywordRecordTypeList recordTypes = DocumentType.KeywordRecordTypes;
            bool found = false;
            for (int i = 0; i < recordTypes.Count; i++)
            {
                recordType = recordTypes[i];
                try
                {
                    if (recordType.KeywordTypes.Find(KeywordTypeName) != null)
                    {
                        Type = recordType.Type;
                        found = true;
                        break;
                    }
                }
                catch
                {
                }
            }

            return found;
        }

        #region UtillMethods

        /// <summary>
        /// Checks whether ILM is licensed
        /// </summary>
        public static bool AcquireILMLicense
        {
            // Each read asks the license manager again; the acquired license object is discarded
            // and only the success flag is returned.
            get
            {
                LicenseBase license;

                return LicenseManager
                    .GetLicenseManager(ConfigurationManager.AppSettings["dmsDataSource"])
                    .TryAcquireServerLicense(ServerProductCode.RecordsManagement,
                        out license);
            }
        }

        /// <summary>
        /// Converts to SAP defined and supported UTC Datetime format
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static string ConvertToSAPDateFormat(DateTime dateTime)
        {
            // "u" is the universal sortable pattern yyyy-MM-dd HH:mm:ssZ; the value is formatted
            // as given, not converted, so the trailing Z is only accurate for a UTC input.
            var dateformatFilter = "u";
            return dateTime.ToString(dateformatFilter);
        }

        /// <summary>
        /// Checks against the configured ArchiveLink service account to see if the sap username and password match
        /// </summary>
        /// <param name="sapusername"></param>
        /// <param name="sappassword"></param>
        /// <returns></returns>
        public static bool CheckArchiveLinkServiceAccount(SecureString sapusername, SecureString sappassword)
        {
            try
            {
                string sapUsernameString = SecureStringToString(sapusername);
                string sappasswordString = SecureStringToString(sappassword);

                // string.Equals is ordinal, so both comparisons are case-sensitive.
                if (sapUsernameString.Equals(_username) && sappasswordString.Equals(_password))
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // Writes the exception to the error viewer and rethrows it; the finally block
                // still disposes both inputs.
                ErrorViewerWriter.Write(e);
                throw;
            }
            finally
            {
                // The caller's secure strings are disposed on every path, so the caller cannot use
                // them after this call.
                sapusername.Dispose();
                sappassword.Dispose();
            }
        }

        /// <summary>
        /// Securestring to string converter
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SecureStringToString(SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                // Copies the secret into unmanaged memory so that a managed string can be built
                // from it; the finally block zeroes and frees that copy after the string is made.
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        #endregion
        
        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls harmless, and the session is released only when
        /// the call comes from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Only this instance's session goes back to the pool; the static pool stays
                    // alive for other instances.
                    _pool?.Release(_session);
                }

                _disposed = true;
            }

        }

        #endregion

        /// <summary>
        /// Explicit interface implementation that forwards to the public method, so both entry
        /// points behave the same.
        /// </summary>
        int IArchiveLinkILMService.ProcessArchiveLinkReference(in ArchiveLinkILMReference alinkReference)
        {
            return this.ProcessArchiveLinkReference(alinkReference);
        }
    }
}
