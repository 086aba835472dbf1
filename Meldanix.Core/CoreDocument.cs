using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.ServiceLocators;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Meldanix.Common.Core;
using Meldanix.DocLock;
using Meldanix.Keywords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a stored OnBase document.  This is a top-level business object, and should consist mostly of properties and business methods.
	/// </summary>
    [ComVisible(true)]
    [Guid("21E3FF06-9464-11D3-B744-00A0C9051CFB")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Meldanix.OnBaseObjs.1")]
    [Serializable]
    public class CoreDocument : Document, IPropertyContainer
    {
        #region Private Variables
        /// <summary>
        /// Cached commit state; null until IsCommitted first computes it, and never reset
        /// afterwards.
        /// </summary>
        private bool? _committed;
        #endregion Private Variables

        #region Constructors
        /// <summary>Initializes a new instance of the 
        /// Document class that represents an OnBase Document but does 
        /// not populate the Document with empty rows.  Non empty helper tables will 
        /// still be instantiated.</summary>
        /// <remarks>This overload is to be used by the COM Interop layer.</remarks>
        [Obsolete("Do not Use", true)]
        public CoreDocument() : base(null, null, false)
        { }

        /// <summary>Initializes a new instance of the 
        /// Document class that represents an OnBase Document, creating an empty 
        /// document row.</summary>
        /// <param name="session">Logged in session.</param>	
        /// <param name="dt">The document type to tie to this Document instance.</param>	
        internal CoreDocument(Session session, DocumentType dt)
            : base(session, dt, true)
        { }

        /// <summary>Initializes a new instance of the 
        /// Document class that represents an OnBase Document.</summary>
        /// <param name="session">Logged in session.</param>	
        /// <param name="dt">The document type to tie to this Document instance.</param>
        public CoreDocument(Session session, DocumentType dt, bool verifyDocumentType)
            : base(session, dt, verifyDocumentType)
        { }

        /// <summary>Initializes a new instance of the 
        /// Document class that represents an OnBase document.  This should not
        /// be called by the developer because instances of this type are to only
        /// be created by the server.  </summary>
        /// <param name="session">Logged in session.</param>	
        /// <param name="it">The underlying incapsulated database row.</param>	
        internal CoreDocument(Session session, itemdata it)
            : base(session, null, false)
        {
            // Remember the stored document type so a later change of type can be detected against
            // it.
            dataObject = it;
            PreviousDocumentTypeID = it.itemtypenum;
        }
        #endregion Constructors

        #region overrides
        /// <summary>Gets the revisions for this document</summary>
        public override RevisionList Revisions
        {
            get
            {
                //Revisions WILL be null for a new document
                if (_revisions == null)
                {
                    // A new document has nothing to load, so an empty list is created; other
                    // methods expect it to exist when the document is new.
                    if (IsNew)
                    {
                        //New documents have no revisions at this point, unless the API 
                        //  user calls this accessor.  (Which means they are either binding to a revision list 
                        //  or they are going to add revisions)
                        //  Force the creation of a RevisionList other API methods will assume 
                        //  the revision list exists if it is null AND the document is new.
                        _revisions = new RevisionList();
                    }
                    else
                    {
                        DocumentDataAccess ddac = new DocumentDataAccess(Session);
                        //Load the minimal amount of revision information we can.
                        _revisions = ddac.LoadRevisions(this, LoadMinimalRevisionInformation); 
                        // When ad hoc conversion is licensed, the loaded revisions are passed
                        // through it and the converted list replaces the one just loaded.
                        if (SingletonServiceLocator<LicenseManagerProvider>.GetInstance().GetLicenseManager(Session.DataSourceName).IsProductLicensed(ProductType.F3AdHocConv))
                        {
                            var adHocConversion = F3ProductionFactory.GetF3AdHocConversionService(Session);
                            _revisions = adHocConversion.PerformConversion(this, _revisions, LoadMinimalRevisionInformation);
                        }
                        // Runs only after revisions are loaded from the database, never for new
                        // documents.
                        CheckForCertificateOfDestruction();
                    }
                }

                // Callers always get the privilege-filtered view, not the cached _revisions.
                return filterRevisionsForVersions();
            }
        }

        /// <summary>Gets the ID of the latest revision in this document.</summary>
        public override long LatestRevisionID
        {
            get
            {

                //when versioning and the user may not see all versions, the latest revision comes from the version information
                if (DocumentType.Options.AllowVersioning &&
					GetVersioningPrivilegeLevel() <= VersionPrivilegeLevel.All)
                {
                    // throws exception on failure
                    Version latestVersion;
                    Revision latestRevision;
                    // With versioning, the latest revision the user may see comes from version
                    // information rather than the highest revision number.
                    getVersionInformation(out latestVersion, out latestRevision);
                    if (latestRevision == null)
                    {
                        // -1 signals that no revision is visible under the current version
                        // information.
                        return -1;
                    }
                    return latestRevision.ID;
                }
                else
                {
                    // otherwise treat the latest revision as the revision created most recently
                    return MaximumRevisionID;
                }
            }
        }

        /// <summary>Gets a value indicating whether this is a core document.</summary>
        /// <returns>A value indicating whether or not this is a core document.</returns>
        public override bool IsCoreDocument
        {
            get
            {
                return true;
            }
        }

        /// <summary>Gets a value indicating whether the document is committed.  If the batch has a status of finished then the document is considered committed.</summary>
        /// <returns>A value indicating whether the document is committed to the database. Not succeptable to system/platter/disk group corruption</returns>
        public override bool IsCommitted
        {
            get
            {
                // Computed once per instance; later batch status changes are not seen.
                if (!_committed.HasValue)
                {
                    // A batch ID of 0 means the document came from no batch, so it counts as
                    // committed.
                    if (BatchID == 0)
                    {
                        _committed = true;
                    }
                    else
                    {
                        // Batch lookup bypasses batch query security so commit state does not
                        // depend on the caller's batch rights.
                        using (Session.Security.OverrideBatchQuerySecurityChecks())
                        {
                            // The ID is tried first as a scan batch, then as a process batch.
                            BatchScan scan = BatchScan.FromID(Session, BatchID);
                            if (scan != null)
                            {
                                _committed = scan.Status == BatchStatus.Committed;
                            }
                            else
                            {
                                BatchProcess process = BatchProcess.FromID(Session, BatchID);
                                if (process != null)
                                {
                                    _committed = process.Status == BatchStatus.Committed;
                                }
                            }
                        }
                    }
                    // If neither batch record exists, the document is treated as committed.
                    if (!_committed.HasValue)
                    {
                        _committed = true;
                    }
                }

                return _committed.Value;
            }
        }
        #endregion overrides

        #region versioning support
        private RevisionList filterRevisionsForVersions()
        {
            RevisionList ret = null;

            // if we are not versioning, we only return the latest revision.  
            if (!DocumentType.Options.AllowVersioning)
            {
                // Without versioning, users who may purge versions (by privilege or a per-document
                // override) see every revision; others see only the latest.
                if (User.GetDocumentTypePrivileges(Session, DocumentPrivilege.PurgeVersions, DocumentType.ID) == true || // if we can purge versions
                    Session.Security.IsDocumentPrivilegeOverridden(ID, DocumentPrivilege.PurgeVersions)) // or if we currently allow purging versions on this doc
                {
                    //return everything
                    ret = _revisions;
                }
                else
                {
                    //return just the last rev loaded 
                    ret = new RevisionList();
                    // Indexes by revision ID, not by position.
                    ret.Add(_revisions[LatestRevisionID]);
                }
            }
            else
            {  // we are versioning
                // Above All, or for documents destroyed by records management or retention, every
                // revision is returned unfiltered.
                var versioningPrivLevel = GetVersioningPrivilegeLevel();
                // full privs (& user has privs to see all) or if the doc is destroyed
                if (versioningPrivLevel > VersionPrivilegeLevel.All || IsDestroyedByRecordsManagement || IsDestroyedByDocumentRetention)
                {
                    //return everything
                    ret = _revisions;
                }
                else
                { // the user is not allowed to see everything.
                    ret = new RevisionList();
                    using (ret.WritableContext())
                    {
                        // throws exception on failure
                        Version latestVersion;
                        Revision latestRevision;
                        // Fills ret with the revisions visible for the versions the user may see.
                        getVersionInformation(out latestVersion, out latestRevision, ret);

                        // if we are not supposed to see anything do not add the last revision of the last version
                        if ((latestVersion?.ID ?? 0) > 0 && versioningPrivLevel == VersionPrivilegeLevel.None)
                        {
                            ret.Clear();
                            ret.Add(latestRevision);
                        }
                    }
                }
            }
            return ret;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets a value indicating whether all of the document pages have been loaded.
        /// This method always assumes API privileges are turned off.
        /// </summary>
        /// <returns>A value indicating whether or not all of the document page information has been loaded.</returns>
        public override bool PagesLoaded
        {
            get
            {
                // Pages are checked with retrieve and page data rights overridden so the answer
                // does not depend on the caller's privileges.
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>(new DocumentPrivilege[] { DocumentPrivilege.Retrieve, DocumentPrivilege.UsePageData })))
                {
                    // False while revisions were never loaded, even if the document has pages
                    // stored.
                    return _revisions != null && DefaultRenditionOfLatestRevision.PagesLoaded;
                }
            }
        }

        /// <summary>
        /// Creates a CoreDocument from an existing itemdata row.
        /// </summary>
        /// <remarks>This function is for internal use only.</remarks>
        /// <param name="session"></param>
        /// <param name="it"></param>
        /// <returns></returns>
        [Obsolete("Do not use")]
        public static CoreDocument CreateCoreDocument(Session session, itemdata it)
        {
            return new CoreDocument(session, it);
        }

        /// <summary>
        /// Internal API only. Do not call in client code, or list member may change at any time without notice.
        /// Adds a revision object to the document.
        /// </summary>
        /// <remarks>This method may or may not be supported in future Meldanix Healthcare products.</remarks>
        /// <param name="revision"></param>
        [Obsolete("Do not use")]
        public void AddRevisionToDocument(Revision revision)
        {
            AddRevision(revision);
        }

        /// <summary>
        /// Links the document to another document by the keyword.
        /// </summary>
        /// <param name="document">The Document to Link with.</param>
        public override void LinkDocumentByKeyword(Document document)
        {
            Session session = Session;
            // Keyword type 19 holds the linked document's ID as a decimal; it is added in memory
            // and saved straight away, not at the next Save.
            Meldanix.Common.Core.Keywords.Keyword keyword = KeywordType.GetKeywordTypes(session.DataSourceName).Find(19).CreateKeyword(session);
            keyword.SetValue<decimal>(Convert.ToDecimal(document.ID));
            AddKeyword(keyword);
            KeywordDataAccess kda = new KeywordDataAccess(session);
            kda.SaveKeyword(keyword, Meldanix.Keywords.KeyQueryType.Document, ID);
        }

        /// <summary>Gets the disposition date of the document.</summary>
        /// <remarks> Computed at runtime currently.
        /// Client code should call this method to translate Document retention attributes to Disposition date.
        /// Internal OnBase code should use RetentionUtility.
        /// </remarks>
        /// <returns>The disposition date of the document.</returns>
        public override DateTime GetDispositionDate()
        {
            DocumentDataAccess dda = new DocumentDataAccess(Session);
            return dda.GetDispositionDate(this);
        }

        /// <summary>
        /// Checks to see if the retention period has expired for this document.
        /// </summary>
        ///	<remarks>
        /// Criteria for destroying a document include: having an Expiration Date of type Calendar Date and whose Disposition date is greater than or equal to today's date;
        /// having an Expiration Date of type Rolling Date and whose Disposition date is greater than or equal to the date immediately preceding the Expirtation date;
        /// and not having an active Exclusion on the document. If retention settings are present on the Disposition Group, then expiration is
        /// also considered to have occurred if the disposition group is retained until a date that has passed.
        /// </remarks>
        /// <returns>Bool indicating whether or not the retention has expired for this document. Does not indicate whether there
        /// are no criteria on disposition of this document.</returns>
        public override bool HasRetentionExpired()
        {
            RetentionType ret = GetRetentionType();
            // Permanent retention never expires; no dates or exclusions are checked.
            if (ret == RetentionType.Permanent)
            {
                return false;
            }


            bool hasExpired = true;

            // Compared with the data source clock, not the local machine, and by date only; e.g.
            // disposition 2020-05-01 14:00 counts as expired on 2020-05-01.
            DateTime ts = DataSource.GetDataSourceTime(Session.DataSourceName);
            DateTime dispDate = GetDispositionDate();

            if (ret == RetentionType.CalendarDate || ret == RetentionType.Dynamic)
            {
                hasExpired = (ts.Date >= dispDate.Date);
            }
            else if (ret == RetentionType.ScheduledDynamic)
            {
                // Scheduled dynamic retention never expires through this check.
                hasExpired = false;
            }
            else
            {
                throw new Exception("The current document has an invalid retention type setting.");
            }

            // Not considering based on end of year info here, since that is not dependent on the doc itself.
            //  The disposition date for obnonia with an EOY retention period would never be checked without
            //  EOY forcing a calc and an update of that rows dates.  We can just use that info here then

            //check to see if an exclusion is in effect.
            if (hasExpired && new DocumentDataAccess(Session).CheckRetentionExclusion(this))
            {
                hasExpired = false;
            }

            return hasExpired;
        }

        /// <summary>Gets the Retention Period type defined on this document's document type.</summary>
        ///	<remarks>This property can return Dynamic.  If this is the case, the retention period is dependent 
        ///	on content of the currently assigned keywords.  GetDispositionDate will have highly variable results in
        ///	this case</remarks>
        /// <returns>The RetentionType of the document.</returns>
        public override Common.Core.RetentionType GetRetentionType()
        {
            return DocumentType.GetRetentionType();
        }

        /// <summary>Gets the location of where the expiration information would come from for this item.</summary>
        /// <returns>The location of where the expiration information would come from for this item.</returns>
        public override RetentionSource GetRetentionSource()
        {
            return DocumentType.GetRetentionSource();
        }

        /// <summary>Checks to see if an exclusion is in effect for this document.</summary>
        /// <returns>Bool indicating whether or not the document has an exclusion in effect.</returns>
        public override bool CheckRetentionExclusion()
        {
            DocumentDataAccess dda = new DocumentDataAccess(Session);
            return dda.CheckRetentionExclusion(this);
        }

        /// <summary>
        /// Excludes the document from all Document Disposition Policies, removing it from any
        /// Disposition actions that were stated in the policy.
        /// </summary>
        /// <param name="reason">A string containing the user's reason for the exclusion.</param>
        /// <returns>True if exclusion is successful.</returns>
        public override bool ExcludeFromRetention(string reason)
        {
            // Don't set the exclusion if we can't possibly have one.
            if (DocumentType.GetRetentionType() != Common.Core.RetentionType.Permanent)
            {
                DocumentDataAccess dda = new DocumentDataAccess(Session);
                bool ret = dda.ExcludeFromRetention(ID, reason);
                if (ret)
                {
                    var retentionExclusion = AuditEntry.NewEntry<AddDocumentRetentionExclusion>(Session);
                    retentionExclusion.Document = this;
                    retentionExclusion.Save();
                }
                return ret;
            }

            return true;
        }

        /// <summary>
        /// Removes a document from all Document Disposition Policy exclusion tables.
        /// This action must be invoked by a user with the Remove Document From Disposition
        /// Policy preference set.
        /// </summary>
        /// <returns>True if removal is successful.</returns>
        public override bool RemoveRetentionExclusion()
        {
            bool ret = false;

            // Don't remove if there is nothing to remove.
            if (DocumentType.GetRetentionType() != Common.Core.RetentionType.Permanent)
            {
                // For permanent retention nothing is removed and false is returned.
                DocumentDataAccess dda = new DocumentDataAccess(Session);
                ret = dda.RemoveRetentionExclusion(ID);
                if (ret)
                {
                    var removeRetentionExclusion = AuditEntry.NewEntry<RemoveDocumentRetentionExclusion>(Session);
                    removeRetentionExclusion.Document = this;
                    removeRetentionExclusion.Save();
                }

                // Dynamic retention is flagged for re-evaluation even when no exclusion was
                // removed.
                if (GetRetentionType() == Common.Core.RetentionType.Dynamic)
                {
                    dda.SetDynamicRetentionStatusToUpdateIfExpired(ID);
                }
            }
            return ret;
        }

        /// <summary>
        /// Changes dynamic retention status to yeildpurge.
        /// This action must be invoked by a user with the Remove Document From Disposition Policy preference set.
        /// VERSIONING is completely ignored for this method, and when updating the status when the method is called
        /// the document department and auto-delete settings are stored in the newly created row in drretentiondocs.
        /// These values will be used instead of the current values of the document during the purge.  If this action 
        /// has not run before yield purge is run, the system will calculate the values based upon the
        /// document's current state.
        /// </summary>
        /// <returns>True if yieldpurge is successfully set; otherwise, false.</returns>
        public override bool MarkDynamicRetentionItemForPurge()
        {
            // Every dynamic retention operation below returns false without touching the database
            // for other retention types.
            if (GetRetentionType() == Common.Core.RetentionType.Dynamic)
            {
                DocumentDataAccess dda = new DocumentDataAccess(Session);
                return dda.MarkDynamicRetentionItemForPurge(ID);
            }

            return false;
        }

        /// <summary>
        /// Changes the dynamic retention status to ready to udpate.
        /// This is intended to be used during lifecycle testing, or after a large amount
        /// of indexing has completed.
        /// </summary>
        /// <returns>True if status is successfully updated; otherwise, false.</returns>
        public override bool SetDynamicRetentionStatusToUpdate()
        {
            if (GetRetentionType() == Common.Core.RetentionType.Dynamic)
            {
                DocumentDataAccess dda = new DocumentDataAccess(Session);
                return dda.SetDynamicRetentionStatusToUpdate(ID);
            }

            return false;
        }

        /// <summary>
        /// Changes the expiration date recorded for the dynamic retention document.
        /// This is intended to be used during lifecycle testing, or after large indexing
        /// has completed.
        /// </summary>
        /// <param name="newdate">New date to use as the expiration date.</param>
        /// <returns>True if the expiration date is successfully updated; otherwise, false.</returns>
        public override bool SetDynamicRetentionExpirationDate(DateTime newdate)
        {
            if (GetRetentionType() == Common.Core.RetentionType.Dynamic)
            {
                DocumentDataAccess dda = new DocumentDataAccess(Session);
                return dda.SetDynamicRetentionExpirationDate(ID, newdate);
            }

            return false;
        }

        internal override DigitalSignature GetMostRecentCertificateBasedDigitalSignature()
        {
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>(new DocumentPrivilege[] { DocumentPrivilege.Retrieve, DocumentPrivilege.UsePageData })))
            {
                return DefaultRenditionOfLatestRevision.GetMostRecentCertificateBasedDigitalSignature();
            }
        }

        /// <summary>
        /// Gets the digital signatures of the given type on the DefaultRenditionOfLatestRevision.
        /// </summary>
        /// <param name="sigType">Values are either Silnais, CertificateBased or AllTypes.</param>
        /// <returns>Collection of digital signatures, will be empty if no digital signatures are 
        /// found or sigType does not match.</returns>
        public override DigitalSignatureList GetDigitalSignaturesByType(DigitalSignature.SignatureTypes sigType)
        {
            // Client rescan and edit rights are overridden so signatures can be read without them.
            using (Session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege>(new ClientPrivilege[] { ClientPrivilege.UseClientRescan, ClientPrivilege.EditDocument })))
            {
                return DefaultRenditionOfLatestRevision.GetDigitalSignaturesByType(sigType);
            }
        }


        /// <summary>
        /// Updates the digital signature record 
        /// </summary>
        /// <param name="sig">The DigitalSignature to update</param>
        /// <param name="op">The Operation to perform</param>
        public override void UpdateDigitalSignature(DigitalSignature sig, DigitalSignature.Operation op)
        {
            DocumentDataAccess dda = new DocumentDataAccess(Session);
            switch (op)
            {
                // New and updated signatures both recount usage before writing the row; upgrades
                // leave the count alone.
                case DigitalSignature.Operation.AddNew:
                    {
                        dda.UpdateDigSigUsageCount(sig);
                        dda.Insert(sig);
                        break;
                    }
                case DigitalSignature.Operation.UpdateExisting:
                    {
                        dda.UpdateDigSigUsageCount(sig);
                        dda.UpdateDigSig(sig);
                        break;
                    }
                case DigitalSignature.Operation.UpgradeExisting:
                    {
                        dda.UpgradeDigSig(sig);
                        break;
                    }
                default:
                    {
                        throw new InvalidOperationException("An invalid signing operation was specified.");
                    }
            }
        }

        /// <summary>
        /// Refreshes the document's keywords and revision information from the database.
        /// </summary>
        public override void Refresh()
        {
            // Refreshing needs a stored row, so an unsaved document (ID 0) is rejected first.
            if (ID == 0)
            {
                CommonCoreGuard.ThrowOptionalInvalidOperationException("Cannot Refresh an unsaved Document");
            }

            base.Refresh();
            // Clearing the cache makes the next Revisions access reload from the database.
            _revisions = null;
            RefreshKeywords();
        }

        /// <summary>
        /// Refreshes the document's keywords from the database.
        /// </summary>
        public override void RefreshKeywords()
        {
            InvalidatePackage();
        }

        /// <summary>
        /// Saves the document.  If the document is changed but this method is not called, changes could be lost.
        /// </summary>
        public override void Save()
        {
            // Nothing to do unless the document, or any loaded rendition, has changes or the
            // document is new.
            if (!IsDirty && !IsNew && !hasDirtyRendition)
            {
                return;
            }

            if (!IsNew)
            {
                ThrowIfActionNotAllowed(DocumentLockActions.Save);
            }

            long fileTypeID = DocumentType.FileTypeID;

            // Revisions never loaded cannot have changes, so this step is skipped.
            if (_revisions != null)
            {
                bool firstRevision = true;
                foreach (Revision r in _revisions)
                {
                    bool renditionTypeChanged = false;
                    foreach (Rendition rendition in r.Renditions)
                    {
                        long currentRenditionFileTypeID = rendition.FileTypeID;

                        // rendition.Save() will return false if the rendition is not new 
                        // and no non-page data has changed, or if no changes have been made since retrieved from the server.
                        if (rendition.Save())
                        {
                            if (rendition.Pages.Count > 0)
                            {
                                fileTypeID = rendition.Pages[0].FileTypeID;
                            }
                            firstRevision = false;
                        }

                        // A rendition whose file type differs from the one in effect marks its
                        // revision for a rebuild of the rendition list.
                        if (fileTypeID != currentRenditionFileTypeID)
                        {
                            renditionTypeChanged = true;
                        }
                    }

                    if (renditionTypeChanged)
                    {
                        // The list is cloned, cleared and refilled with the clones, so each
                        // revision ends up holding copies of its renditions.
                        RenditionList clonedRenditions = r.Renditions.Clone() as RenditionList;
                        r.Renditions.Clear();
                        r.Renditions.AddRange(clonedRenditions);
                    }

                    // If no rendition in this revision was saved, a revision note is created once;
                    // the flag stops repeats for later revisions.
                    if (firstRevision)
                    {
                        //create a new revision if necessary.
                        updateRevision(fileTypeID, ArchivalComment);
                        firstRevision = false;
                    }
                }
            }

            // Captured before SaveDocument, which may clear IsNew.
            bool wasNew = IsNew;

            DocumentDataAccess ddac = new DocumentDataAccess(Session);
            ddac.SaveDocument(this);
            // A date change is audited only for existing documents where SetDocumentDate was
            // called, comparing dates without the time part.
            if (wasNew == false && SetDocumentDateCalled)
            {
                if (PreviousItemDate.HasValue)
                {
                    //get the old
                    DateTime newDate = DocumentDate;
                    newDate = newDate.Date;
                    //compare old to new
                    if (!newDate.Equals(PreviousItemDate.Value.Date))
                    {
                        DocModChangedDocumentDate entry = AuditEntry.NewEntry<DocModChangedDocumentDate>(Session);
                        entry.Document = this;
                        entry.OldDocumentDate = PreviousItemDate.Value;
                        entry.Save();
                    }
                }
                SetDocumentDateCalled = false;
            }

            StoreNotes();

            // Records what was saved so later changes of type or file type can be detected.
            PreviousDocumentTypeID = DocumentTypeID;
            PreviousFileTypeID = fileTypeID;

            AutoNameChanged = false;
        }

        /// <summary>
        /// Stores the keywords of this document in the database.
        /// </summary>
        /// <returns>True if the keywords were stored, False otherwise.</returns>
        public override bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties keywordProperties)
        {
            return StoreKeywords(keywordProperties, true); 
        }

        internal override bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties keywordProperties, bool notifyListeners)
        {
            return StoreKeywords(keywordProperties, notifyListeners, true);
        }

        internal override bool StoreKeywords(DocumentStorageProperties.DSPKeywordProperties keywordProperties, bool notifyListeners, bool refreshKeywords)
        {
            // Without a loaded keyword package there is nothing to store; only the auto-name is
            // refreshed and false returned.
            if (IsKeywordPackageLoaded == false)
            {
                AutoName();
                return false;
            }

            ThrowIfActionNotAllowed(DocumentLockActions.Keywords);

            if (IsNew == false)
            {
                // Listeners are notified before keywords are saved, and only for existing
                // documents; workflow is skipped.
                applyInstitutionalData();
                if (notifyListeners)
                {
                    var session = Session;
                    EventManager.DocumentEventProperties eventProps = new EventManager.DocumentEventProperties();
                    eventProps.StoreDocumentOptions = StorageOptions.SkipWorkflow;
                    EventManager.OnDocumentEvent(session, this, EventManager.DocumentEventType.UpdateDocument, EventManager.DocumentEventFlags.Keywords, eventProps);
                }
            }

            if (ID == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(ID), ID, "Cannot store keywords on a document with ID of 0");
            }

            // Auto-name runs both before and after saving so the name reflects the stored
            // keywords.
            AutoName();

            KeywordValidationProperties props = new KeywordValidationProperties();
            props.KeywordStorageValidationOptions = keywordProperties.KeywordStorageValidationOptions;
            props.HashedRestrictedKeywords = keywordProperties.RestrictedKeywordsHash;
            props.HashedKeywordDataOptions = keywordProperties.HashedKeywordDataOptions;

            bool ret = SaveKeywordPackageChanges(props);

            AutoName();

            if (refreshKeywords)
            {
                // Dropping the package makes the next read reload keywords from the database.
                RefreshKeywords();
            }
            return ret;
        }

        #endregion Methods


        #region Internal Methods
        internal void Conversion_ResetDocument()
        {
            // Clears revisions and the maximum ID so conversion can rebuild the first revision
            // with ID 0.
            _revisions = new RevisionList();
            MaximumRevisionID = 0;
        }

        internal void Conversion_ReCreateFirstRevision(long fileTypeID)
        {
            CreateRevision(fileTypeID);
        }

        internal override void RefreshRevisions()
        {
            _revisions = null;
        }

        internal override void SetDocumentType(DocumentType docType, bool removeInvalidKeywords)
        {
            Guard.VerifyArgumentNotNull(docType, nameof(docType));
            ThrowIfActionNotAllowed(DocumentLockActions.ChangeDocType);

            // Keywords are removed and type fields changed only when the type really differs; the
            // type revision is always updated.
            if (docType.ID != DocumentTypeID)
            {
                if (removeInvalidKeywords)
                {
                    DeleteKeywordsOnDocumentByType(docType, false);
                }
                DocumentTypeGroupID = docType.DocumentTypeGroupID;
                DocumentTypeID = docType.ID;
                DocumentType = docType;
            }

            DocumentTypeRevisionID = docType.RevisionID;
        }

        internal override void DeleteKeywordsByType(DocumentType otherDocumentType)
        {
            DeleteKeywordsOnDocumentByType(otherDocumentType, true);
        }

        internal override void AddRevision(Revision revision)
        {
            ThrowIfActionNotAllowed(DocumentLockActions.AddRevision);
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateRevision))
            {
                // Revisions is read inside the override so loading does not fail for callers
                // without create-revision rights.
                using (Revisions.WritableContext())
                {
                    Revisions.Add(revision);
                }
            }
        }

        internal override Revision CreateRevision(long? fileTypeID)
        {
            long fileTypeIDToUse = fileTypeID ?? DocumentType.FileTypeID;
            long nextRevisionID = 0;

            ThrowIfActionNotAllowed(DocumentLockActions.AddRevision);

            RevisionList revisions;
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateRevision))
            {
                revisions = Revisions;
            }

            // The first revision of a document gets ID 0; later ones take the next revision ID.
            if (revisions.Count != 0)
            {
                nextRevisionID = GetNextRevisionID();
            }

            Revision ret = new Revision(Session, this, nextRevisionID, fileTypeIDToUse);

            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateRevision))
            {
                using (Revisions.WritableContext())
                {
                    Revisions.Add(ret);
                }
            }

            return ret;
        }
        #endregion Internal Methods

        #region Private Members
        private bool hasDirtyRendition
        {
            get
            {
                if (_revisions != null)
                {
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateRevision))
                    {
                        foreach (Revision rev in Revisions)
                        {
                            foreach (Rendition rendition in rev.Renditions)
                            {
                                if (rendition.IsDirty)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        private void updateRevision(long fileTypeID, string archivalComment)
        {
            DocumentType.DocumentTypeOptions dtOptions = DocumentType.Options;
            // Document types that are neither revisable nor renditionable get no revision notes.
            if (!dtOptions.Revisable && !dtOptions.Renditionable)
            {
                return;
            }

            // New documents skip the lookup and always get a note.
            long howManyRevNotes = 0; // default to new revision for new documents
            DocumentDataAccess dda = new DocumentDataAccess(Session);
            if (!IsNew)
            {
                howManyRevNotes = dda.GetNumberOfItemsInRevnoteTableForDocument(this);
            }
            //If there are no revision notes for this document with that revision number,
            //then we need to create a revision because it hasn't been done yet.
            if (howManyRevNotes == 0)
            {
                //create the revision for this document
                revnotetable revnote = new revnotetable();
                revnote.IsNew = true;
                revnote.itemnum = ID;
                // The note is tied to the current highest revision number.
                revnote.docrevnum = MaximumRevisionID;
                revnote.usernum = Session.User.ID;

                revnote.publishdate = 0;

                if (!IsNew)
                {
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>(new DocumentPrivilege[] { DocumentPrivilege.Retrieve, DocumentPrivilege.UsePageData })))
                    {
                        // For stored documents the file type comes from the first page of the
                        // latest default rendition when it has pages.
                        if (DefaultRenditionOfLatestRevision.Pages.Count > 0)
                        {
                            fileTypeID = DefaultRenditionOfLatestRevision.Pages[0].FileTypeID;
                        }
                    }
                }
                revnote.filetypenum = fileTypeID;

                revnote.notetext = archivalComment;

                // Release, effective and superseded dates start as the empty time marker; only the
                // revision date is set, from the data source clock.
                revnote.releasedate = BelviZaEmptyTime.Value;
                revnote.effectivedate = BelviZaEmptyTime.Value;
                revnote.supercededdate = BelviZaEmptyTime.Value;
                revnote.docrevdate = DataSource.GetDataSourceTime(Session.DataSourceName);

                //insert it
                dda.Insert(revnote);
            }
        }
        #endregion Private Members

    }
}
