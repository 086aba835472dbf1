/*
 * Holds the per-folder tracking record and how it changes over time. A factory fills defaults for
 * a new folder, and a static lookup fetches the stored record. Saving, noncompliant-folder queries
 * and status deletions all go through a data access object created from DocTrackDataAccessRegistry
 * for a data source name. Changing the active status saves the record, writes a FolderInactivated
 * or FolderReactivated audit entry, and then either clears the status rows of the subfolders or
 * recomputes the folder through its folder type's checklist.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Core.Audit;
using Meldanix.Workflow;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Utility.Extensions;
using Meldanix.Core.Security;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core.Utility;


namespace Meldanix.Core
{
    /// <summary>
    /// Per-folder tracking state: compliance status, active flag, follow-up data and fiscal year
    /// start.
    /// </summary>
    public class DocTrackDetail : DataObjectContainer<doctrackdetails>
    {
        //DLG only sets valid default values for these properies
        //set them in the factory method
        public static DocTrackDetail CreateNewDocTrackDetail(Folder folder)
        {
            // New details start as Started and Active, with no user, empty-time interaction and
            // follow-up dates, and the folder's own institution. FiscalYearStart is not assigned
            // here, so it keeps whatever default the data object holds until a caller sets it.
            return new DocTrackDetail
            {
                FolderID = folder.ID,
                LastInteractionDate = BelviZaEmptyTime.Value,
                FollowUpDate = BelviZaEmptyTime.Value,
                UserID = 0,
                ComplianceStatus = DocTrackStatus.Started,
                ActiveStatus = DocTrackActiveStatus.Active,
                Institution = folder.Institution,
                Flags = 0
            };
        }

        public static DocTrackDetail GetDocTrackDetail(string datasourceName, Folder f)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackDetail(f);
        }

        /// <summary>
        /// The session supplies both the data source name and the context passed to the data
        /// access; the institution is passed through unchanged as the filter value.
        /// </summary>
        public static FolderList GetNoncompliantFolders(Session session, long institution)
        {
            return DocTrackDataAccessRegistry.Instance.GetService()
                .Create(session.DataSourceName)
                .GetNoncompliantFolders(session, institution);
        }

        public long FolderID
        {
            get { return dataObject.foldernum; }
            // The private setter means only the factory assigns the folder, so a detail cannot be
            // moved to another folder from outside.
            private set { dataObject.foldernum = value; }
        }

        public DateTime LastInteractionDate
        {
            get { return dataObject.lastinteractiondate; }
            set { dataObject.lastinteractiondate = value; }
        }

        public DateTime FollowUpDate
        {
            get { return dataObject.followupdate; }
            set { dataObject.followupdate = value; }
        }

        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        public DocTrackStatus ComplianceStatus
        {
            get { return (DocTrackStatus)dataObject.compliancestatus; }
            // The enum is stored by its numeric value, so renumbering DocTrackStatus members would
            // change the meaning of rows already saved.
            set { dataObject.compliancestatus = (long)value; }
        }

        public DocTrackActiveStatus ActiveStatus
        {
            get { return (DocTrackActiveStatus)dataObject.active; }
            // Private so outside code must go through SetActiveStatus, which also audits and
            // updates the status rows.
            private set { dataObject.active = (long)value; }
        }

        public DateTime FiscalYearStart
        {
            get { return dataObject.fiscalyearstart; }
            set { dataObject.fiscalyearstart = value; }
        }

        public long Institution
        {
            get { return dataObject.institution; }
            // Set only by the factory from the folder, so it always matches the folder's
            // institution at creation.
            private set { dataObject.institution = value; }
        }

        /// <summary>
        /// The setter writes 0 whatever value is passed.
        /// </summary>
        private long Flags
        {
            set { dataObject.flags = 0; }
        }

        /// <summary>
        /// Does nothing when the status is unchanged, so neither audit entries nor recomputation
        /// repeat. The detail is saved before the audit entry and follow-up work.
        /// </summary>
        public void SetActiveStatus(Session session, Folder folder, DocTrackActiveStatus dtStatus)
        {
            if (ActiveStatus != dtStatus)
            {
                ActiveStatus = dtStatus;
                SaveDetail(session.DataSourceName);

                // Any status other than Inactive or Active is saved with no audit entry and no
                // follow-up work.
                if (ActiveStatus == DocTrackActiveStatus.Inactive)
                {
                    Audit.LogDocTrackItem.FolderInactivated EventObject =
                        AuditEntry.NewEntry<Audit.LogDocTrackItem.FolderInactivated>(session);
                    EventObject.Folder = folder;
                    EventObject.Save();
                    // Deactivation removes status rows for every subfolder of this folder;
                    // reactivation rebuilds them by recomputing the whole folder.
                    deleteDocTrackStatusForFolder(session, folder);
                }
                else if (ActiveStatus == DocTrackActiveStatus.Active)
                {
                    Audit.LogDocTrackItem.FolderReactivated EventObject =
                        AuditEntry.NewEntry<Audit.LogDocTrackItem.FolderReactivated>(session);
                    EventObject.Folder = folder;
                    EventObject.Save();

                    // Recomputation runs with the folder's own Session, not the session argument,
                    // and uses the checklist of the folder's folder type.
                    DocTrackChecklist.GetDocTrackChecklist(session.DataSourceName, folder.FolderType)
                        .ComputeFolderComplianceStatus(folder, folder.Session);
                }
            }
        }

        /// <summary>
        /// Takes a data source name rather than a session, so callers must pass the name that
        /// matches the folder's data source.
        /// </summary>
        public void SaveDetail(string datasourceName)
        {
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).SaveDocTrackDetail(this);
        }

        private void deleteDocTrackStatusForFolder(Session session, Folder folder)
        {
            // One data access object is created and reused for every subfolder in the loop.
            IDocTrackDataAccess dataAccess = DocTrackDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            // Security checks are bypassed so subfolders the user cannot see are also cleared.
            using (session.Security.OverrideFolderQuerySecurityChecks())
            {
                FolderQuery folderQuery = new FolderQuery(session);
                folderQuery.AddParentFolder(folder);
                // The results are disposed after the loop, and the security override ends when the
                // outer using block exits.
                using (FolderResults folderResults = folderQuery.Execute())
                {
                    foreach (Folder f in folderResults)
                    {
                        // Rows are deleted by folder ID, so every status row of each matched
                        // folder is removed, whatever its document type.
                        dataAccess.DeleteDocTrackStatusForFolder(f.ID);
                    }
                }
            }
        }
    }
}
