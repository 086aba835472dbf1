using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Classification;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access code in support of the Classifier.
    /// </summary>
    public partial class ClassifierDataAccess : DataAccessBase
    {
        /// <summary>
        /// Locks the Crawler.  While we're training it's important the Crawler not run.
        /// </summary>
        /// <returns></returns>
        public bool LockCrawler()
        {
            // The lock comes back through the _crawlerLock field, not a local, because
            // UnlockCrawler releases that same field later.
            var lockMgr = new LockManager(_session);
            var success = false;

            try
            {
                var lockItem = lockMgr.CreateLockableItem(LockType.ClassificationGroup);
                // TryLock can succeed and still hand back a lock that is not Granted, so both
                // checks must pass before reporting success.
                if (lockMgr.TryLock(lockItem, out _crawlerLock))
                {
                    if (_crawlerLock.LockStatus == LockStatus.Granted)
                    {
                        DCLoggingManager.Logger.Diagnostics("Classification Trainer: Crawler Locked");
                        success = true;
                    }
                    else
                    {
                        DCLoggingManager.Logger.Diagnostics("Classification Trainer Error: Unable to lock Crawler!");
                    }
                }
                else
                {
                    DCLoggingManager.Logger.Diagnostics("Classification Trainer Error: Unable to lock Crawler!");
                }
            }
            catch (Exception ex)
            {
                DCLoggingManager.Logger.Error(
                    "Classification Trainer Error: An exception occurred when attempting to lock the Crawler", ex);
            }

            return success;
        }

        /// <summary>
        /// Checks to see if the Crawler is locked
        /// </summary>
        /// <returns></returns>
        public bool IsCrawlerLocked()
        {
            var lockMgr = new LockManager(_session);
            var result = false;

            try
            {
                var lockItem = lockMgr.CreateLockableItem(LockType.ClassificationGroup);

                // IsLocked also overwrites _crawlerLock through its out parameter, so this check
                // replaces whatever lock LockCrawler stored.
                if (lockMgr.IsLocked(lockItem, out _crawlerLock))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                DCLoggingManager.Logger.Error(
                    "Classification Trainer Error: An error occurred while checking Crawler Lock", ex);
                // Unlike LockCrawler, errors are rethrown here, so UnlockCrawler can throw even
                // though it catches around Unlock.
                throw;
            }

            return result;
        }

        /// <summary>
        /// The Crawler is locked during Training sessions.  Once we have completed the trainin the lock needs
        /// to be released or the Crawler will never operate.
        /// </summary>
        /// <returns>A boolean indicating success (true) or failure (false)</returns>
        public bool UnlockCrawler()
        {
            var success = false;

            // IsCrawlerLocked runs first and reassigns _crawlerLock, so the null test checks the
            // lock it just read, not the one from LockCrawler.
            if (IsCrawlerLocked() && _crawlerLock != null)
            {
                var crawlerLock = new LockManager(_session);

                try
                {
                    crawlerLock.Unlock(_crawlerLock);
                    success = true;
                    // The field is cleared only after Unlock returns, so a failed unlock leaves it
                    // set for a later attempt.
                    _crawlerLock = null;
                    DCLoggingManager.Logger.Diagnostics("Classification Trainer: Crawler Unlocked");
                }
                catch (Exception ex)
                {
                    DCLoggingManager.Logger.Error(
                        "Classification Trainer Error: An exception occurred when attempting to unlock the Crawler",
                        ex);
                }
            }
            else
            {
                // The call returns false both when no lock is held and when the lock field is
                // null.
                DCLoggingManager.Logger.Diagnostics("Classification Trainer: Crawler not locked");
            }

            return success;
        }

        #region updateSystemSettingsByID

        /// <summary>
        /// This method updates the Group settings for a given Group by ID
        /// classify_update_system_settings_by_system_num
        /// </summary>
        /// <param name="id">The Group to update.</param>
        /// <param name="settings">The settings to update</param>
        public void InnerSetGroupSettings(long id, string settings)
        {
            // Arguments go in query placeholder order, settings before id; swapping them would
            // compile and write the wrong column.
            var count = _updateSystemSettingsByID.Execute(NewDataOperation(), settings, id);

            // Zero rows means the Group has no row at all; this method never inserts one.
            if (count == 0)
            {
                //There was no prior settings for the Group
                throw new ArgumentOutOfRangeException("Group ID " + id.ToString(CultureInfo.InvariantCulture) +
                                                      " is not in the classifysystems table");
            }

            // More than one row means the ID is duplicated. The update has already been applied to
            // every matching row before this throws.
            if (count != 1)
            {
                throw new InvalidOperationException("Expected to update 1 row but actually updated " +
                                                    count.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion

        #region getGroupSettingsByID

        /// <summary>
        /// This method gets the Group Settings for a given Group by ID.
        /// </summary>
        /// <param name="id">The Group to retrieve.</param>
        /// <returns>A string containing the settings or a serialized ClassifierGroupSetting</returns>
        public string InnerGetGroupSettings(long id)
        {
            // Unlike the global settings getter, a missing Group throws here rather than returning
            // an empty string.
            var system = GetSystem(id);

            if (system == null)
            {
                throw new ArgumentOutOfRangeException("Group ID " + id.ToString(CultureInfo.InvariantCulture) +
                                                      " is not in the classifysystems table");
            }
            return system.Settings;
        }

        #endregion

        #region deleteGroupSettingsByID

        public void InnerDeleteGroupSettings(long id)
        {
            // Checked first so a missing Group gets this message rather than the one from
            // InnerSetGroupSettings. The row stays in place with empty settings.
            if (GetSystem(id) == null)
            {
                throw new ArgumentOutOfRangeException("Attempt to remove Group Settings with ID=" + id + " failed!");
            }
            
            //"Deleting" the Group settings just means setting the settings to an empty string.
            InnerSetGroupSettings(id, string.Empty);
        }
        #endregion

        #region addGlobalSettings

        /// <summary>
        /// The Global settings consist of classify_immediate_crawler_interval, which is an interval at which the 
        /// Classification Crawler should immediately reclassifity documents after it encounters a new one, and
        /// classify_maximum_documents_to_submit, which is the maximum number of documents to submit in a group for scanning.
        /// This method adds an entire new SettingsForSerialization user data file to system to the database. 
        /// Note that if a Global setting already exists the ID must be changed or an exception will be thrown because
        /// a classifyglobalsettings table cannot have two rows with a classifyglobalsettingsnum of the same value.
        /// </summary>        
        /// <param name="id">The value of the row to add, and the key of the new data file to add.</param>  
        /// <param name="settings">A comma separated list of the settings</param>        
        public void InnerAddGlobalSettings(long id, string settings)
        {
            var data = new ClassifyGlobalSettings(id, settings);
            // A false return from Insert is turned into an exception, so callers never see a
            // silent failed insert.
            if (!NewDataOperation().Insert(data))
            {
                throw new DataLayerException("Adding Global Settings with ID=" + id + " failed!");
            }
        }

        #endregion

        #region getGlobalSettingsByID

        /// <summary>
        /// The Global settings consist of classify_immediate_crawler_interval, which is an interval at which the 
        /// Classification Crawler should immediately reclassifity documents after it encounters a new one, and
        /// classify_maximum_documents_to_submit, which is the maximum number of documents to submit in a group for scanning.
        /// This method returns a string containing comma separated values of the two settings.
        /// </summary>
        /// <param name="id">The id of the global settings table to retrieve</param>
        /// <returns>A string containing comma separated values of the settings or an empty string if not found.</returns>
        public string InnerGetGlobalSettings(long id)
        {
            var globalSettings = _getGlobalSettingsByID.ExecuteAs<ClassifyGlobalSettings>(NewDataOperation(), id);

            if (globalSettings == null)
            {
                // An empty string stands for both a missing row and a stored empty value; callers
                // cannot tell the two apart.
                return string.Empty;
            }
            return globalSettings.Settings;
        }

        #endregion

        #region deleteGlobalSettingsByID

        /// <summary>
        /// The Global settings consist of classify_immediate_crawler_interval, which is an interval at which the 
        /// Classification Crawler should immediately reclassifity documents after it encounters a new one, and
        /// classify_maximum_documents_to_submit, which is the maximum number of documents to submit in a group for scanning.
        /// This method removes the given Global SettingsForSerialization user data file from the database.
        /// </summary>        
        /// <param name="id">The id of the global settings table to delete</param>        
        public void InnerDeleteGlobalSettings(long id)
        {            
            var count = _deleteGlobalSettingsByID.Execute(NewDataOperation(), id);

            // Zero rows deleted is reported as an out-of-range ID. Deleting more than one row is
            // not treated as an error.
            if (count < 1)
            {
                throw new ArgumentOutOfRangeException("Attempt to delete Global Settings with ID=" + id + " failed!");
            }
        }

        #endregion

        #region updateGlobalSettingsByID

        /// <summary>
        /// The Global settings consist of classify_immediate_crawler_interval, which is an interval at which the 
        /// Classification Crawler should immediately reclassifity documents after it encounters a new one, and
        /// classify_maximum_documents_to_submit, which is the maximum number of documents to submit in a group for scanning.
        /// This method updates the named Global SettingsForSerialization user data file to the new value.
        /// </summary>      
        /// <param name="id">The value to change</param>
        /// <param name="settings">The new settings to save.</param>        
        public void InnerUpdateGlobalSettings(long id, string settings)
        {
            var count = _updateGlobalSettingsByID.Execute(NewDataOperation(), settings, id);

            if (count < 1)
            {
                throw new ArgumentOutOfRangeException("Attempt to update Global Settings with ID=" + id + " failed!");
            }
        }

        public void InnerSetGlobalSettings(long id, string settings)
        {
            // The row is read first to pick insert or update. These are two separate operations,
            // so a row added between them makes the insert throw.
            var result = _getGlobalSettingsByID.ExecuteAs<ClassifyGlobalSettings>(NewDataOperation(), id);
           
            if (result == null)
            {
                InnerAddGlobalSettings(id, settings);
            }
            else
            {
                InnerUpdateGlobalSettings(id, settings);
            }
        }

        #endregion

        #region getNBCountsByTool

        /// <summary>
        /// Queries and returns NB Counts given a tool ID
        /// </summary>
        /// <param name="toolID">The tool ID</param>
        /// <returns>A collection of ClassifyNBCounts</returns>
        public ClassifyNBCounts GetNBCountsByTool(long toolID)
        {
            // Each record joins doc type, keyword and per-doc-type counts. One ClassifyNBCount is
            // produced per returned row, with no merging of duplicates.
            var relationships = _getCountsForPhraseByDocType.ExecuteList(NewDataOperation(), toolID);

            var nbCounts = new ClassifyNBCounts();

            foreach (var record in relationships)
            {
                var numberOfDocs = record.GetDataObject<classifynbdoctypes>().nbnbrdocs;
                var countObj = new ClassifyNBCount(record.GetDataObject<classifydoctypes>().clsdoctypeguid,
                    record.GetDataObject<classifynbkeywords>().nbkeywordname, numberOfDocs);
                nbCounts.Add(countObj);
            }
            return nbCounts;
        }

        #endregion

        #region deleteTrainingDataFromTool

        /// <summary>
        /// Delete training data for one tool
        /// </summary>
        /// <param name="toolID">The tool to delete training data for</param>
        /// <param name="docIds">For FormFix tools, the IDs of the training documents to purge.</param>
        public void DeleteTrainingDataFromTool(long toolID, params string[] docIds)
        {
            // The type switch runs before any deletion, so an unsupported type throws before
            // touching data or documents.
            var tool = GetTool(toolID);
            var errorMessage = string.Empty;

            try
            {
                switch (tool.Type)
                {
                    case ClassificationToolType.Hinters:
                        {
                            DCLoggingManager.Logger.Diagnostics(string.Format(CultureInfo.InvariantCulture,
                                "Deleting training data for Naive-Bayes tool ID {0}", toolID.ToString()));

                            // Naive-Bayes rows are deleted one doc-type ID at a time, then all
                            // keywords for the tool. Each delete uses its own data operation.
                            var nbDataToDelete = _getNBDataByTool.ExecuteList(NewDataOperation(), toolID);
                            nbDataToDelete.Select(d => d.GetDataObject<classifynbdoctypes>().clnbdoctypenum).SafeForEach(
                                d => _deleteNBDocTypesByID.Execute(NewDataOperation(), d));

                            _deleteNBKeywordsByTool.Execute(NewDataOperation(), toolID);
                        }
                        break;

                    // Regex and FormFix have no statistical data, but they still fall through to
                    // the document purge below.
                    case ClassificationToolType.Regex:
                    case ClassificationToolType.FormFix:
                        break;

                    default:
                        errorMessage =
                            string.Format(CultureInfo.InvariantCulture,
                                "Tool ID {0} is not a Hinter so it doesn't have training data to delete",
                                tool.Type.ToString());
                        DCLoggingManager.Logger.Diagnostics(errorMessage);
                        throw new InvalidOperationException(errorMessage);
                }

                // Document purging runs for every tool type that passes the switch. With no docIds
                // it does nothing.
                foreach (var docId in docIds)
                {
                    DCLoggingManager.Logger.Diagnostics(
                        string.Format(CultureInfo.InvariantCulture,
                            "Deleting training data for FormFix tool ID {0}", toolID.ToString()));

                    var storage = new StorageProvider(_session);

                    // Both privilege overrides are required for the purge. They are nested so both
                    // stay active for the duration and are released in reverse order.
                    using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DeleteDocuments))
                    {
                        using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PurgeDocuments))
                        {
                            // A non-numeric ID throws FormatException, which is logged and
                            // rethrown. Documents already purged in earlier iterations stay
                            // purged.
                            var doc = Document.FromID(_session, long.Parse(docId));

                            // IDs that resolve to no document are skipped silently.
                            if (doc != null)
                            {
                                storage.PurgeDocument(doc, PurgeFlags.All);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DCLoggingManager.Logger.Error("Exception deleting training data", ex);
                throw;
            }
        }

        #endregion

        #region training settings

        /// <summary>
        /// Get the training settings for a particular tool
        /// </summary>
        /// <param name="toolId">The tool to get training settings for</param>
        /// <returns>The training settings, or an empty string if none found</returns>
        protected string GetTrainingSettingsForTool(long toolId)
        {
            var settings = string.Empty;

            var result = _getTrainingSettingsForTool.ExecuteAs<ClassifyToolTrainer>(NewDataOperation(), toolId);
            if (result != null)
            {
                settings = result.TrainerSettings;
            }

            return settings;
        }

        /// <summary>
        /// Add or update the training settings associated with a particular tool
        /// </summary>
        /// <param name="toolId">The tool</param>
        /// <param name="settings">The new settings to add or update.</param>
        public void AddOrUpdateTrainingSettingsForTool(long toolId, string settings)
        {
            Exception ex = null;

            try
            {
                // A null, empty or whitespace value means "remove", so a blank string is never
                // stored as settings.
                if (string.IsNullOrWhiteSpace(settings))
                {
                    _deleteTrainingDataForTool.Execute(NewDataOperation(), toolId);
                }
                else
                {
                    var count = _updateTrainingSettingsForTool.Execute(NewDataOperation(), settings, toolId);
                    // Zero rows updated means no trainer row exists yet. That is recorded as an
                    // error so the insert below can create the row.
                    if (count == 0)
                    {
                        ex = new ArgumentOutOfRangeException("Tool ID of " + toolId.ToString(CultureInfo.InvariantCulture) +
                                                            " does not exist, cannot update training settings.");
                    }
                }
            }
            catch (Exception outerEx)
            {
                ex = outerEx;
            }

            // Any failure above, including an exception from the delete path, leads to an insert
            // attempt. The method only throws when that insert also fails, and then both
            // exceptions are reported together.
            if (ex != null)
            {
                try
                {
                    // The insert result is not checked, so a false return here goes unreported.
                    NewDataOperation().Insert(new classifytoolstrainer() { cltrainsettings = settings, cltoolnum = toolId });
                }
                catch (Exception innerEx)
                {
                    throw new AggregateException("Error updating training settings for tool " + toolId.ToString(CultureInfo.InvariantCulture),
                        new Exception[] { ex, innerEx });
                }
            }
        }

        #endregion

        #region Sub-Document Types

        #region addDocSubTypes

        /// <summary>
        /// This method adds a Sub-Document Types to system stored in the database
        /// </summary>
        /// <param name="groupId">The specific Classification Group</param>
        /// <param name="subTypes">The sub-types to add. Any with an ID less than zero get a database generated ID.</param>
        /// <returns>An array containing any new ids created.</returns>
        public long[] AddDocSubTypes(long groupId, ClassifySubDocTypeList subTypes)
        {
            // first remove all previous sub-document types for this group
            _getDocSubTypesByGroupID.ExecuteListAs<ClassifySubDocTypeList>(NewDataOperation(), groupId)
                .Select(p => p.ID).ToList().ForEach(id => _deleteSubDocTypeByID.Execute(NewDataOperation(), id));

            // now we can safely add
            foreach (var p in subTypes)
            {
                // set a database generated id
                if (p.ID < 0)
                {
                    // Zero tells the insert to take a database-generated ID. Non-negative IDs are
                    // inserted as given.
                    p.ID = 0;
                }
                // A failure part-way leaves the earlier deletes and inserts in place.
                if (!NewDataOperation().Insert(p))
                {
                    throw new DataLayerException(
                            string.Format(CultureInfo.InvariantCulture, 
                            "AddDocSubTypes for Sub Document Type Name '{0}' for Document Type ID '{1}' failed!", p.Name, p.ClassifyDocTypeID));
                }
            }

            DCLoggingManager.Logger.Diagnostics(string.Format(CultureInfo.InvariantCulture,
                "Classification: AddDocSubTypes: {0} sub-types added", subTypes.Count));

            // return the newly generated Sub Document Type Ids
            return subTypes.Select(p => p.ID).ToArray();
        }

        #endregion

        #region getSubDocTypesByName

        /// <summary>
        /// Gets the sub-document type by name.
        /// </summary>
        /// <param name="name">The name</param>
        /// <returns>classifysubdoctypes object</returns>
        public ClassifySubDocType GetSubDocumentType(string name)
        {
            // A missing name throws rather than returning null; the ID overload below behaves the
            // same way.
            var result = _getSubDocTypeByName.ExecuteAs<ClassifySubDocType>(NewDataOperation(), name);
            if (result == null)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture, "GetSubDocType '{0}' not found", name));
            }

            DCLoggingManager.Logger.Diagnostics(string.Format(CultureInfo.InvariantCulture,
                "Classification: GetSubDocType: name '{0}', ID '{1}', document type ID '{2}'", result.Name, result.ID.ToString(), result.ClassifyDocTypeID.ToString()));

            return result;
        }

        /// <summary>
        /// Gets the ClassifySubDocType given its ID
        /// </summary>
        /// <param name="id">The ID</param>
        /// <returns>clasifysubdoctypes object</returns>
        public ClassifySubDocType GetSubDocumentType(long id)
        {
            var result = _getSubDocTypeByID.ExecuteAs<ClassifySubDocType>(NewDataOperation(), id);
            if (result == null)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture, "GetSubDocType ID '{0}' not found", id.ToString()));
            }

            DCLoggingManager.Logger.Diagnostics(string.Format(CultureInfo.InvariantCulture,
                "Classification: GetSubDocType: ID '{0}', name '{1}', document type ID '{2}'", result.ID.ToString(), result.Name, result.ClassifyDocTypeID.ToString()));
            
            return result;
        }

        #endregion

        #region getSubDocTypesForClassificationGroup

        /// <summary>
        /// Gets the sub-document types and document types for the classification group.
        /// </summary>
        /// <param name="systemId">The classification group.</param>                
        /// <returns>IEnumerable of AggregateDataObject</returns>
        public IEnumerable<AggregateDataObject> GetSubDocumentTypesAndDocumentTypesForClassificationGroup(long systemId)
        {
            // The rows are returned as the query gives them, without mapping, for callers that
            // need both joined objects.
            return _getDocSubTypeAndDocTypesByGroupID.ExecuteList(NewDataOperation(), systemId);
        }

        /// <summary>
        /// Gets the sub-document types for the classification group.
        /// </summary>
        /// <param name="systemId">The classification group.</param>                
        /// <returns>One ClassifySubDocTypeList containing all the sub-document types.</returns>
        public ClassifySubDocTypeList GetSubDocumentTypesForClassificationGroup(long systemId)
        {
            return _getDocSubTypesByGroupID.ExecuteListAs<ClassifySubDocTypeList>(NewDataOperation(), systemId);
        }

        #endregion

        #region updateSubDocTypeName

        /// <summary>
        /// Gets the name of a sub-document type
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns>The name.</returns>
        public string GetSubDocTypeName(long id)
        {
            // This throws ArgumentOutOfRangeException through GetSubDocumentType when the ID is
            // missing.
            var subType = GetSubDocumentType(id);
            return subType.Name;
        }

        /// <summary>
        /// Sets the name of the sub-document type id to name.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="name">The name.</param>
        /// <exception cref="ArgumentOutOfRangeException">SetSubDocTypeName ID '0' not found!</exception>
        public void SetSubDocTypeName(long id, string name)
        {
            DCLoggingManager.Logger.Diagnostics(string.Format(CultureInfo.InvariantCulture,
                "Classification: SetSubDocTypeName: ID '{0}', name '{1}'", id.ToString(), name));

            // Fewer than one row updated means the ID is absent. Arguments follow placeholder
            // order, name before id.
            if (_updateSubDocTypeName.Execute(NewDataOperation(), name, id) < 1)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture, "SetSubDocTypeName ID '{0}' not found!", id.ToString()));
            }
        }

        #endregion

        #region updateSubDocTypeEquation

        /// <summary>
        /// Gets the equation for a sub-document type
        /// </summary>
        /// <param name="id">The ID.</param>                
        /// <returns>The equation.</returns>
        public string GetSubDocTypeEquation(long id)
        {
            // This throws through GetSubDocumentType when the ID is missing, so it never returns
            // an equation for an unknown ID.
            var subType = GetSubDocumentType(id);
            return subType.Equation;
        }

        /// <summary>
        /// Sets the equation of the sub-document type id to equation
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="equation">The equation.</param>                
        /// <exception cref="ArgumentOutOfRangeException">SetSubDocTypeEquation ID '0' not found!</exception>
        public void SetSubDocTypeEquation(long id, string equation)
        {
            DCLoggingManager.Logger.Diagnostics(string.Format(CultureInfo.InvariantCulture,
                "Classification: SetSubDocTypeEquation: ID '{0}', equation '{1}'", id.ToString(), equation));

            // Arguments follow placeholder order, equation before id. Zero rows updated is treated
            // as a missing ID.
            if (_updateSubDocTypeEquation.Execute(NewDataOperation(), equation, id) < 1)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture, "SetSubDocTypeEquation ID '{0}' not found!", id.ToString()));
            }
        }
        #endregion

        #region deleteSubDocType

        /// <summary>
        /// Removes the document sub-type.
        /// </summary>
        /// <param name="id">The ID.</param>        
        public void DeleteSubDocType(long id)
        {
            DCLoggingManager.Logger.Diagnostics(string.Format(CultureInfo.InvariantCulture,
                "Classification: DeleteSubDocTypeID '{0}'", id.ToString()));

            // Unlike the bulk delete in AddDocSubTypes, deleting nothing here is an error.
            var rows = _deleteSubDocTypeByID.Execute(NewDataOperation(), id);
            if (rows < 1)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture, "DeleteSubDocType ID '{0}': no rows deleted", id.ToString()));
            }
        }

        #endregion
        #endregion

        #region ClassifyReports

        #region addVerificationReport

        /// <summary>
        /// Adds a verification report
        /// </summary>
        /// <param name="groupId">The group to which the report is linked</param>
        /// <param name="documentId">The document (item number) that was verified</param>
        /// <param name="hasError">True if errors were found while verifying</param>
        /// <returns>The report ID.</returns>
        /// <exception cref="ArgumentException">
        /// Group ID '0' does not exist
        /// or
        /// Document ID '0' does not exist
        /// </exception>
        /// <exception cref="DataLayerException">AddVerificationReport with Group ID " + groupId + " and Document ID " + documentId + " failed!</exception>
        public long AddVerificationReport(long groupId, long documentId, bool hasError)
        {
            // The Group is validated first so a bad Group is reported before the document check.
            var group = GetSystem(groupId);

            if (group == null)
            {
                throw new ArgumentException("Group ID " + groupId.ToString(CultureInfo.InvariantCulture) +
                                            " does not exist.");
            }

            // ClassifySDK will validate the document ID the same way we are here so that we can generate
            // an error. But there is no harm in verifying here as well.

            if(_getDocumentByID.ExecuteList(NewDataOperation(), documentId) == null)
            {
                throw new ArgumentException("Document ID " + documentId.ToString(CultureInfo.InvariantCulture) + 
                    " does not exist.");
            }

            // The report's ID is read after Insert, so the value returned is whatever the insert
            // assigned.
            var report = new ClassifyReport(groupId, documentId, hasError);

            if (!NewDataOperation().Insert(report))
            {
                throw new DataLayerException("AddVerificationReport with Group ID " +
                                             groupId.ToString(CultureInfo.InvariantCulture) + " and Document ID" +
                                             documentId.ToString(CultureInfo.InvariantCulture) + " failed!");
            }
            
            return report.ID;
        }

        #endregion

        #region getVerificationReports

        private List<ClassifyReport> GetVerificationReports(long groupId, long count)
        {
            // The single Value placeholder is bound to groupId. Rows come newest first by report
            // number, capped at count.
            var query =
                Select
                    .From<classifyreports>()
                    .Where
                    .MAXROWCOUNT((int)count)
                    .And.Column(classifyreports.Columns.CLSYSTEMNUM)
                    .Equals.Value
                    .OrderDescendingBy.Column(classifyreports.Columns.CLASSIFYREPORTNUM)
                    .EndQuery;

            return query.ExecuteList(NewDataOperation(), groupId)
                .Select(
                    d =>
                        new ClassifyReport(d.GetDataObject<classifyreports>().classifyreportnum,
                            d.GetDataObject<classifyreports>().clsystemnum,
                            d.GetDataObject<classifyreports>().itemnum, d.GetDataObject<classifyreports>().haserror,
                            d.GetDataObject<classifyreports>().isread, d.GetDataObject<classifyreports>().dateread))
                .ToList();
        }

        #endregion

        #region getVerificationReportsData

        public List<ClassifyReportExtended> GetVerificationReportsData(long groupId, long count)
        {
            // The inner join drops reports whose item number has no itemdata row, so fewer than
            // count rows can come back.
            var query =
                Select
                    .Columns(classifyreports.Columns.All,
                        itemdata.Columns.All)
                    .From<classifyreports>()
                    .InnerJoin<itemdata>()
                    .On.Column(classifyreports.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                    .Where
                    .MAXROWCOUNT((int)count)
                    .And.Column(classifyreports.Columns.CLSYSTEMNUM)
                    .Equals
                    .Value
                    .OrderDescendingBy.Column(classifyreports.Columns.CLASSIFYREPORTNUM)
                    .EndQuery;

            return query.ExecuteList(NewDataOperation(), groupId)
                .Select(
                    d =>
                        new ClassifyReportExtended(d.GetDataObject<classifyreports>().classifyreportnum,
                            d.GetDataObject<classifyreports>().clsystemnum,
                            d.GetDataObject<classifyreports>().itemnum, d.GetDataObject<classifyreports>().haserror,
                            d.GetDataObject<classifyreports>().isread, d.GetDataObject<classifyreports>().dateread,
                            d.GetDataObject<itemdata>().itemname, d.GetDataObject<itemdata>().datestored,
                            d.GetDataObject<itemdata>().itemdate))
                .ToList();
        }

        #endregion

        #region getVerificationReport

        /// <summary>
        /// Gets a classifyreports object given its ID.
        /// </summary>
        /// <param name="id">The ID.</param>                
        /// <returns>Classifyreports object</returns>
        /// <exception cref="ArgumentOutOfRangeException">GetVerificationReport: no report with ID '0' was found</exception>
        public ClassifyReport GetVerificationReport(long id)
        {
            // A missing report throws rather than returning null.
            var result = _getClassifyReportByID.ExecuteAs<ClassifyReport>(NewDataOperation(), id);
            
            if (result == null)
            {
                throw new ArgumentOutOfRangeException("GetVerificationReport: no report with ID " +
                    id.ToString(CultureInfo.InvariantCulture) + " was found!");
            }
            
            return result;
        }

        #endregion

        #region SetVerificationReportRead

        /// <summary>
        /// Sets the verification report for a given ID to show it has been read in the settings, and sets the
        /// date it was read.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="dateRead">The date read.</param>
        /// <exception cref="ArgumentOutOfRangeException">SetVerificationReportRead for ID " + id +
        ///                                                      " is not in the classifyreports table</exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void SetVerificationReportRead(long id, DateTime dateRead)
        {
            // The 1 is the read flag value, written together with the read date for the given ID,
            // in placeholder order.
            var count =
                _updateClassifyReport.Execute(NewDataOperation(), 1, dateRead,
                    id);
            if (count < 1)
            {
                throw new ArgumentOutOfRangeException("SetVerificationReportRead for ID " + id.ToString(CultureInfo.InvariantCulture) +
                    " is not in the classifyreports table");
            }

            // More than one row means the ID matched duplicates. The update has already been
            // applied to all of them before this throws.
            if (count != 1)
            {
                throw new InvalidOperationException("SetVerificationReportRead: Expected to update 1 row but actually updated " +
                    count.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion

        #endregion
    }
}
