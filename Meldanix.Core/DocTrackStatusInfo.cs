/*
 * Wraps one tracking status data row, exposing its identifying IDs, its status and its three dates
 * as properties that read and write the underlying data object directly. Every query, save and
 * delete follows one path: take the service from the registry, create an accessor for the named
 * data source and delegate to it. Static methods take the data source name as an argument. The
 * instance save and delete use the name held by the base class, so a record must carry a data
 * source name before either is called. GetDocTypeDueDate and GetUIItemStatus derive summary values
 * from status rows in memory, without touching storage.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Common.Core;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// One tracking status row for a folder, document type and document, with the status and its
    /// due, warning and expiration dates.
    /// </summary>
    public class DocTrackStatusInfo : CoreDataObjectContainerDataSourceBased<doctrackstatus>
    {
        /// <summary>
        /// The identity properties have private setters, so only code in this class can assign
        /// them. In the shown code they are set only by the initializer in
        /// CreateDocTrackStatusInfo.
        /// </summary>
        public long FolderID
        {
            get
            {
                return base.dataObject.foldernum;
            }
            private set
            {
                base.dataObject.foldernum = value;
            }
        }

        /// <summary>
        /// Reads and writes the itemtypenum column of the row.
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return base.dataObject.itemtypenum;
            }
            private set
            {
                base.dataObject.itemtypenum = value;
            }
        }

        /// <summary>
        /// Zero means no document is linked yet; new records start at zero.
        /// </summary>
        public long DocumentID
        {
            get
            {
                return base.dataObject.itemnum;
            }
            set
            {
                base.dataObject.itemnum = value;
            }
        }

        /// <summary>
        /// For new records this comes from the folder's parent folder, not from the folder itself.
        /// </summary>
        public long Institution
        {
            get
            {
                return base.dataObject.institution;
            }
            private set
            {
                base.dataObject.institution = value;
            }
        }

        /// <summary>
        /// For new records this is copied from the folder's folder type.
        /// </summary>
        public long ParentFolderTypeID
        {
            get
            {
                return base.dataObject.parentfoldertypenum;
            }
            private set
            {
                base.dataObject.parentfoldertypenum = value;
            }
        }

        /// <summary>
        /// Stored as a number and cast back to the enum, so values outside the enum pass through
        /// unchecked.
        /// </summary>
        public Meldanix.Common.Core.DocTrackItemStatus DocumentStatus
        {
            get
            {
                return (Meldanix.Common.Core.DocTrackItemStatus) base.dataObject.documentstatus;
            }
            set
            {
                // Convert.ToInt64 on an enum value converts its underlying number, and the getter
                // casts that number back.
                base.dataObject.documentstatus = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// New records hold the empty-time marker here until a real due date is set;
        /// IsDocTrackingNullDate detects that state.
        /// </summary>
        public DateTime DocumentDueDate
        {
            get
            {
                return base.dataObject.docduedate;
            }
            set
            {
                base.dataObject.docduedate = value;
            }
        }

        public DateTime DocumentWarningDate
        {
            get
            {
                return base.dataObject.docwarningdate;
            }
            set
            {
                base.dataObject.docwarningdate = value;
            }
        }

        /// <summary>
        /// GetDocTypeDueDate reads this date instead of the due date for Expired rows.
        /// </summary>
        public DateTime DocumentExpirationDate
        {
            get
            {
                return base.dataObject.docexpiredate;
            }
            set
            {
                base.dataObject.docexpiredate = value;
            }
        }

        public static bool AnyDocumentsImported(string datasourceName, long folderID, long documentTypeID)
        {
            // Each call creates a fresh accessor for the named data source; this class keeps no
            // accessor between calls.
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).AnyDocumentsImported(folderID, documentTypeID);
        }

        public static bool AnyDocumentsNoncompliant(string datasourceName, long folderID)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).AnyDocumentsNonCompliant(folderID);
        }

        public static bool AnyDocumentsWithStatus(string datasourceName, long folderID, Meldanix.Common.Core.DocTrackItemStatus docStatus)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).AnyDocumentsWithStatus(folderID, docStatus);
        }

        /// <summary>
        /// Builds an unsaved record for a folder and document type with no document, status None
        /// and all dates set to the empty-time marker; SaveDocTrackStatusInfo persists it.
        /// </summary>
        public static DocTrackStatusInfo CreateDocTrackStatusInfo(string datasourceName, Folder folder, long documentTypeID)
        {
            // The folder, its parent folder and its folder type are all dereferenced, so none of
            // them may be null. The data source name is set here so the later instance save and
            // delete reach the same data source.
            DocTrackStatusInfo info = new DocTrackStatusInfo {
                FolderID = folder.ID,
                DocumentTypeID = documentTypeID,
                DocumentID = 0L,
                Institution = folder.ParentFolder.Institution,
                ParentFolderTypeID = folder.FolderType.ParentFolderTypeID,
                DocumentStatus = Meldanix.Common.Core.DocTrackItemStatus.None,
                DocumentDueDate = Meldanix.BelviZaEmptyTime.Value,
                DocumentWarningDate = Meldanix.BelviZaEmptyTime.Value,
                DocumentExpirationDate = Meldanix.BelviZaEmptyTime.Value,
                DataSourceName = datasourceName
            };
            return info;
        }

        public void DeleteDocTrackStatus()
        {
            // Deletes only this record and uses the base class data source name, which must
            // already be set.
            DocTrackDataAccessRegistry.Instance.GetService().Create(base.DataSourceName).DeleteDocTrackStatus(this);
        }

        public static void DeleteDocTrackStatuses(string datasourceName, long folderID, long documentTypeID)
        {
            // Unlike DeleteDocTrackStatus, this removes every status row for the folder and
            // document type pair.
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).DeleteDocTrackStatuses(folderID, documentTypeID);
        }

        public static DocTrackStatusInfoList GetDocTrackStatusInfo(string datasourceName, long folderID, long documentTypeID)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackStatuses(folderID, documentTypeID);
        }

        public static DocTrackStatusInfoList GetDocTrackStatusInfoForFolder(string datasourceName, long folderID)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackStatusesForFolder(folderID);
        }

        public static DocTrackStatusInfoList GetDocTrackStatusInfoForFolderAndStatus(string datasourceName, Folder folder, Meldanix.Common.Core.DocTrackItemStatus docStatus)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackStatusesForFolderAndStatus(folder, docStatus);
        }

        /// <summary>
        /// DocTrackReport uses this list to decide which institutions get a report section. An
        /// institution with no status rows gets no section.
        /// </summary>
        public static List<long> GetDocTrackStatusInstitutions(string datasourceName)
        {
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackStatusInstitutions();
        }

        /// <summary>
        /// Picks one due date by priority: the earliest due date among Delayed items, else the
        /// earliest expiration among Expired items, else the earliest due date among not imported,
        /// not indexed or not signed items. Returns the empty-time marker when none match or the
        /// list is empty.
        /// </summary>
        public static DateTime GetDocTypeDueDate(DocTrackStatusInfoList infoList)
        {
            // Example: take rows Delayed due on day 10, Expired expiring on day 2, and NotSigned
            // due on day 1. The Delayed list is not empty, so the method returns day 10 and never
            // looks at the other two rows.
            List<DocTrackStatusInfo> delayedList = (from info in infoList
                where info.DocumentStatus == Meldanix.Common.Core.DocTrackItemStatus.Delayed
                select info).ToList<DocTrackStatusInfo>();
            if (delayedList.HasItems<DocTrackStatusInfo>())
            {
                // Only Delayed items are used here, even if others have earlier dates.
                return delayedList.Min<DocTrackStatusInfo, DateTime>(info => info.DocumentDueDate);
            }
            // This step is reached only when no row is Delayed.
            List<DocTrackStatusInfo> expiredList = (from info in infoList
                where info.DocumentStatus == Meldanix.Common.Core.DocTrackItemStatus.Expired
                select info).ToList<DocTrackStatusInfo>();
            if (expiredList.HasItems<DocTrackStatusInfo>())
            {
                // Expired items use the expiration date, not the due date.
                return expiredList.Min<DocTrackStatusInfo, DateTime>(info => info.DocumentExpirationDate);
            }
            // Rows that are Warning, Pending, Rejected, Waived, NotStarted, Valid or None never
            // feed the result at any step.
            List<DocTrackStatusInfo> incompleteList = (from info in infoList
                where ((info.DocumentStatus == Meldanix.Common.Core.DocTrackItemStatus.NotImported) || (info.DocumentStatus == Meldanix.Common.Core.DocTrackItemStatus.NotIndexed)) || (info.DocumentStatus == Meldanix.Common.Core.DocTrackItemStatus.NotSigned)
                select info).ToList<DocTrackStatusInfo>();
            if (incompleteList.HasItems<DocTrackStatusInfo>())
            {
                return incompleteList.Min<DocTrackStatusInfo, DateTime>(info => info.DocumentDueDate);
            }
            // This marker is returned for an empty list and for a list whose rows all have
            // statuses outside the three groups.
            return Meldanix.BelviZaEmptyTime.Value;
        }

        /// <summary>
        /// Maps the stored status to the UI status; None, Valid and any unlisted value show as
        /// Complete.
        /// </summary>
        public Meldanix.Common.Core.DocTrackUIItemStatus GetUIItemStatus()
        {
            // Every switch branch assigns a value, so this initial value is always overwritten.
            Meldanix.Common.Core.DocTrackUIItemStatus itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Complete;
            switch (this.DocumentStatus)
            {
                case Meldanix.Common.Core.DocTrackItemStatus.None:
                case Meldanix.Common.Core.DocTrackItemStatus.Valid:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Complete;
                    break;
                }
                case Meldanix.Common.Core.DocTrackItemStatus.NotImported:
                case Meldanix.Common.Core.DocTrackItemStatus.NotIndexed:
                case Meldanix.Common.Core.DocTrackItemStatus.NotSigned:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Incomplete;
                    break;
                }
                case Meldanix.Common.Core.DocTrackItemStatus.Delayed:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Delayed;
                    break;
                }
                case Meldanix.Common.Core.DocTrackItemStatus.Expired:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Expired;
                    break;
                }
                // The stored Pending status is shown in the UI as pending countersignature.
                case Meldanix.Common.Core.DocTrackItemStatus.Pending:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.PendingCounterSig;
                    break;
                }
                case Meldanix.Common.Core.DocTrackItemStatus.NotStarted:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.NotStarted;
                    break;
                }
                case Meldanix.Common.Core.DocTrackItemStatus.Warning:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Warning;
                    break;
                }
                case Meldanix.Common.Core.DocTrackItemStatus.Rejected:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Rejected;
                    break;
                }
                case Meldanix.Common.Core.DocTrackItemStatus.Waived:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Waived;
                    break;
                }
                // This default covers numeric values that pass through the getter's cast without
                // matching a named status.
                default:
                {
                    itemStatus = Meldanix.Common.Core.DocTrackUIItemStatus.Complete;
                    break;
                }
            }
            return itemStatus;
        }

        /// <summary>
        /// Compares only the date part, so any time on the empty-time marker's date counts as
        /// empty.
        /// </summary>
        public static bool IsDocTrackingNullDate(DateTime dt)
        {
            return (dt.Date == Meldanix.BelviZaEmptyTime.Value.Date);
        }

        public void SaveDocTrackStatusInfo()
        {
            // Persists through an accessor for this record's own data source name. A record built
            // by CreateDocTrackStatusInfo already has that name set.
            DocTrackDataAccessRegistry.Instance.GetService().Create(base.DataSourceName).SaveDocTrackStatus(this);
        }

        public static List<Meldanix.Common.Core.DocTrackItemStatus> GetDocTrackStatusStatuses(string datasourceName, long folderID, long documentTypeID)
        {
            // Returns the statuses for the folder and document type pair from the data source.
            return DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocTrackStatusStatuses(folderID, documentTypeID);
        }
    }
}
