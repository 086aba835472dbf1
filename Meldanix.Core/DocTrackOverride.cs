/*
 * Wraps one stored document tracking override row and reads and writes each field straight through
 * the data object, with private setters so changes go only through the methods here. Lookups,
 * saves and deletes each create a data access service from DocTrackDataAccessRegistry for a data
 * source name. Each changing method first compares the new values with the current ones and
 * returns on no change. On a change it updates the fields and saves an audit entry at once, while
 * the row itself is stored only by a later SaveDocTrackOverride.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Model.DocumentTracking;
    using Meldanix.Core.Audit;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Per-folder, per-document-type override of due date, expiration and tracked count. The
    /// Override, Clear and SetNumTracked methods change fields and write audit entries but do not
    /// persist; SaveDocTrackOverride must be called afterwards.
    /// </summary>
    public class DocTrackOverride : CoreDataObjectContainerDataSourceBased<doctrackoverride>
    {
        /// <summary>
        /// Does nothing and writes no audit entry when no due-date override is set.
        /// </summary>
        public void ClearExpectedOverride(Session session, Folder childFolder)
        {
            if (this.IsDocumentDueDateOverridden)
            {
                this.IsDocumentDueDateOverridden = false;
                // Puts DuePeriod back to 0, the value CreateDocTrackOverride starts with.
                this.DuePeriod = 0L;
                LogDocTrackItem.ExpectedDateOverrideRemoved entry = AuditEntry.NewEntry<LogDocTrackItem.ExpectedDateOverrideRemoved>(session);
                // The audit entry is filed under the child folder's parent folder, not under this
                // override's FolderID.
                entry.FolderID = childFolder.ParentFolderID;
                entry.ChildFolder = childFolder;
                // The document type is looked up in the session data source's type list by this
                // override's DocumentTypeID.
                entry.DocType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(this.DocumentTypeID);
                // The audit entry is saved here, on its own, before and apart from any
                // SaveDocTrackOverride call.
                entry.Save();
            }
        }

        /// <summary>
        /// Resets every expiration field to its NONE or empty value so a cleared override carries
        /// no stale settings.
        /// </summary>
        public void ClearExpirationOverride(Session session, Folder childFolder)
        {
            if (this.IsDocumentExpirationOverridden)
            {
                this.IsDocumentExpirationOverridden = false;
                this.ExpirationPeriod = 0L;
                this.WarningPeriod = 0L;
                this.ExpirationCycle = DocTrackExpirationCycleType.NONE;
                // Resets to BelviZaEmptyTime.Value, the same value CreateDocTrackOverride uses, so
                // a cleared override matches a new one.
                this.ExpirationMonthDay = BelviZaEmptyTime.Value;
                this.ExpirationType = DocTrackExpirationType.NONE;
                LogDocTrackItem.ExpirationOverrideRemoved entry = AuditEntry.NewEntry<LogDocTrackItem.ExpirationOverrideRemoved>(session);
                entry.FolderID = childFolder.ParentFolderID;
                entry.ChildFolder = childFolder;
                entry.DocType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(this.DocumentTypeID);
                entry.Save();
            }
        }

        /// <summary>
        /// Builds an unsaved override with no due-date or expiration override and one tracked
        /// document; nothing is stored until SaveDocTrackOverride.
        /// </summary>
        public static DocTrackOverride CreateDocTrackOverride(string datasourceName, Folder folder, long documentTypeID) =>
            new DocTrackOverride { 
                FolderID = folder.ID, DocumentTypeID = documentTypeID, NumTracked = 1L, OptionalTracking = false, IsDocumentDueDateOverridden = false, IsDocumentExpirationOverridden = false, DuePeriod = 0L, ExpirationPeriod = 0L, 
                WarningPeriod = 0L, ExpirationCycle = DocTrackExpirationCycleType.NONE, ExpirationMonthDay = BelviZaEmptyTime.Value, ExpirationType = DocTrackExpirationType.NONE, DataSourceName = datasourceName
            };

        /// <summary>
        /// Removes the stored row through the service for this object's DataSourceName. Unlike the
        /// setters, it checks no field and writes no audit entry.
        /// </summary>
        public void DeleteDocTrackOverride()
        {
            DocTrackDataAccessRegistry.Instance.GetService().Create(base.DataSourceName).DeleteDocTrackOverride(this);
        }

        /// <summary>
        /// Returns whatever the data access service finds for this folder and document type pair.
        /// </summary>
        public static DocTrackOverride GetDocTrackOverride(string datasourceName, long folderID, long documentTypeID) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackOverride(folderID, documentTypeID);

        /// <summary>
        /// Returns the overrides the data access service finds for the given folder.
        /// </summary>
        public static DocTrackOverrideList GetDocTrackOverridesForFolder(string datasourceName, long folderID) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackOverridesForFolder(folderID);

        /// <summary>
        /// Example: with no override and DuePeriod 0, a call with 0 still counts as a first
        /// override. It sets the flag and writes an audit entry. A second call with 0 then changes
        /// nothing.
        /// </summary>
        public void OverrideExpectedDate(Session session, Folder childFolder, long expectedDays)
        {
            // Audits only on a real change: a first override, or a different number of days.
            // Re-applying the same value is a no-op.
            if (!this.IsDocumentDueDateOverridden || (this.DuePeriod != expectedDays))
            {
                this.IsDocumentDueDateOverridden = true;
                this.DuePeriod = expectedDays;
                LogDocTrackItem.ExpectedDateOverridden entry = AuditEntry.NewEntry<LogDocTrackItem.ExpectedDateOverridden>(session);
                entry.FolderID = childFolder.ParentFolderID;
                entry.ChildFolder = childFolder;
                entry.DocType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(this.DocumentTypeID);
                entry.Save();
            }
        }

        public void OverrideExpirationDate(Session session, Folder childFolder, DocOverrideSettingsModel model)
        {
            // Returns without auditing only when an override already exists and all five
            // expiration settings match the model; any single difference rewrites all of them.
            if ((this.IsDocumentExpirationOverridden && (this.ExpirationPeriod == model.ExpirationNumberOfDays)) && ((this.WarningPeriod == model.WarningPeriod) && ((this.ExpirationCycle == model.ExpirationCycle) && ((this.ExpirationMonthDay == model.ExpirationMonthDay) && (this.ExpirationType == model.ExpirationType)))))
            {
                return;
            }
            this.IsDocumentExpirationOverridden = true;
            // The model's ExpirationNumberOfDays is stored as ExpirationPeriod, and the no-change
            // test above compares these two.
            this.ExpirationPeriod = model.ExpirationNumberOfDays;
            this.WarningPeriod = model.WarningPeriod;
            this.ExpirationCycle = model.ExpirationCycle;
            this.ExpirationMonthDay = model.ExpirationMonthDay;
            this.ExpirationType = model.ExpirationType;
            Meldanix.Core.Audit.LogDocTrackItem.ExpirationOverridden overridden = AuditEntry.NewEntry<Meldanix.Core.Audit.LogDocTrackItem.ExpirationOverridden>(session);
            overridden.FolderID = childFolder.ParentFolderID;
            overridden.ChildFolder = childFolder;
            overridden.DocType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(this.DocumentTypeID);
            overridden.Save();
        }

        /// <summary>
        /// Stores the whole object through the service for base.DataSourceName.
        /// CreateDocTrackOverride fills that name from its datasourceName argument.
        /// </summary>
        public void SaveDocTrackOverride()
        {
            DocTrackDataAccessRegistry.Instance.GetService().Create(base.DataSourceName).SaveDocTrackOverride(this);
        }

        /// <summary>
        /// Audits only when the count actually changes.
        /// </summary>
        public void SetNumTracked(Session session, Folder childFolder, long numTracked)
        {
            // Example: a new override has NumTracked 1. Setting 3 stores it and audits. Setting 3
            // again does nothing.
            if (this.NumTracked != numTracked)
            {
                this.NumTracked = numTracked;
                Meldanix.Core.Audit.LogDocTrackItem.NumTrackedOverridden overridden = AuditEntry.NewEntry<Meldanix.Core.Audit.LogDocTrackItem.NumTrackedOverridden>(session);
                overridden.FolderID = childFolder.ParentFolderID;
                overridden.ChildFolder = childFolder;
                overridden.DocType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(this.DocumentTypeID);
                overridden.Save();
            }
        }

        /// <summary>
        /// Unlike the other setters this saves immediately and writes no audit entry; it is a no-op
        /// when the value is unchanged.
        /// </summary>
        public void SetOptionalTracking(bool enableOptionalTracking)
        {
            // The save passes the whole object, so changes still pending from the other setters
            // are stored with it.
            if (enableOptionalTracking != this.OptionalTracking)
            {
                this.OptionalTracking = enableOptionalTracking;
                this.SaveDocTrackOverride();
            }
        }

        /// <summary>
        /// Only CreateDocTrackOverride assigns this. The audit entries use it to find the document
        /// type.
        /// </summary>
        public long DocumentTypeID
        {
            get => 
                base.dataObject.itemtypenum;
            private set => 
                base.dataObject.itemtypenum = value;
        }

        /// <summary>
        /// Holds the days passed to OverrideExpectedDate, and 0 when there is no due-date override.
        /// </summary>
        public long DuePeriod
        {
            get => 
                base.dataObject.dueperiod;
            private set => 
                base.dataObject.dueperiod = value;
        }

        /// <summary>
        /// Holds the model's ExpirationNumberOfDays while an expiration override is set, and 0
        /// after it is cleared.
        /// </summary>
        public long ExpirationPeriod
        {
            get => 
                base.dataObject.expirationperiod;
            private set => 
                base.dataObject.expirationperiod = value;
        }

        /// <summary>
        /// Stored as a long column but read through Int32, so a stored value outside the Int32
        /// range throws OverflowException on read.
        /// </summary>
        public DocTrackExpirationCycleType ExpirationCycle
        {
            get => 
                ((DocTrackExpirationCycleType) Convert.ToInt32(base.dataObject.expirationcycle));
            private set => 
                base.dataObject.expirationcycle = Convert.ToInt64(value);
        }

        public System.DateTime ExpirationMonthDay
        {
            get => 
                base.dataObject.expiredate;
            private set => 
                base.dataObject.expiredate = value;
        }

        /// <summary>
        /// Read through Int32 like ExpirationCycle, and written back as a long.
        /// </summary>
        public DocTrackExpirationType ExpirationType
        {
            get => 
                ((DocTrackExpirationType) Convert.ToInt32(base.dataObject.expirationtype));
            private set => 
                base.dataObject.expirationtype = Convert.ToInt64(value);
        }

        /// <summary>
        /// Set from folder.ID on creation. It is the key that GetDocTrackOverride and
        /// GetDocTrackOverridesForFolder search by.
        /// </summary>
        public long FolderID
        {
            get => 
                base.dataObject.foldernum;
            private set => 
                base.dataObject.foldernum = value;
        }

        /// <summary>
        /// Stored as 1 or 0; any nonzero stored value reads as true.
        /// </summary>
        public bool IsDocumentDueDateOverridden
        {
            get => 
                (base.dataObject.docduedateoverride != 0L);
            private set => 
                base.dataObject.docduedateoverride = value ? ((long) 1) : ((long) 0);
        }

        public bool IsDocumentExpirationOverridden
        {
            get => 
                (base.dataObject.docexpiredateoverride != 0L);
            private set => 
                base.dataObject.docexpiredateoverride = value ? ((long) 1) : ((long) 0);
        }

        /// <summary>
        /// Starts at 1 on a new override and changes only through SetNumTracked.
        /// </summary>
        public long NumTracked
        {
            get => 
                base.dataObject.numtracked;
            private set => 
                base.dataObject.numtracked = value;
        }

        /// <summary>
        /// Stored as 1 or 0 like the override flags, so any nonzero stored value reads as true.
        /// </summary>
        public bool OptionalTracking
        {
            get => 
                (base.dataObject.optionaltracking != 0L);
            private set => 
                base.dataObject.optionaltracking = value ? ((long) 1) : ((long) 0);
        }

        /// <summary>
        /// Copied from the model together with the other expiration settings, and reset to 0 when
        /// the expiration override is cleared.
        /// </summary>
        public long WarningPeriod
        {
            get => 
                base.dataObject.warningperiod;
            private set => 
                base.dataObject.warningperiod = value;
        }
    }
}
