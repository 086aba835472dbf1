/*
 * Describes a doctrack log query and runs it or counts its matches. DocTrackLogHistorySearchDetail
 * is built by one of three constructors, each setting a subset of fields, and every private setter
 * also updates a bit in a DetailCriteria mask so the mask tracks which fields hold a supplied
 * value. The search class hands the detail to a DocTrackLogHistoryDataAccess created for the
 * session's data source on each call.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.Audit;

namespace Meldanix.Core
{
    public class DocTrackLogHistorySearch
    {
        private Session _session;

        public DocTrackLogHistorySearch(Session session)
        {
            this._session = session;
        }

        public DocTrackLogHistoryResults Execute(DocTrackLogHistorySearchDetail searchDetail)
        {
            // A new data access object per call, so Execute and ExecuteCount share no state
            // between them.
            Core.Data.DocTrackLogHistoryDataAccess dataAccess = new Core.Data.DocTrackLogHistoryDataAccess(_session.DataSourceName);
            return dataAccess.Execute(searchDetail);
        }

        public Int64 ExecuteCount(DocTrackLogHistorySearchDetail searchDetail)
        {
            Core.Data.DocTrackLogHistoryDataAccess dataAccess = new Core.Data.DocTrackLogHistoryDataAccess(_session.DataSourceName);
            return dataAccess.ExecuteCount(searchDetail);
        }
    }

    public class DocTrackLogHistorySearchDetail
    {
        /// <summary>
        /// Each criterion has its own bit so several can be combined; Uninitialized is the empty
        /// mask a new detail starts with.
        /// </summary>
        [Flags]
        internal enum DetailCriteria : long
        {
            Uninitialized = 0x0L,
            FolderID = 0x01L,
            ActionNum = 0x02L,
            SubactionNum = 0x04L,
            ChildFolderID = 0x08L,
            ItemTypeID = 0x10L,
            AfterDate = 0x20L,
            DocumentID = 0x40L
        }

        private DetailCriteria _criteria;

        private long _folderID;
        private long _actionNum;
        private long _subactionNum;
        private long _childFolderID;
        private long _itemTypeID;
        /// <summary>
        /// MinValue is the no-date value: the AfterDate setter marks the criterion only for other
        /// dates.
        /// </summary>
        private DateTime _afterDate = DateTime.MinValue;
        private long _documentID;

        public DocTrackLogHistorySearchDetail(long folderID)
        {
            FolderID = folderID;
        }

        public DocTrackLogHistorySearchDetail(long folderID, 
            DocTrackLogAuditEntry.DocTrackLogEvent eventType, DateTime afterDate)
        {
            FolderID = folderID;

            // The event value packs action and subaction: 0x00030002 gives ActionNum 3 from the
            // shift and SubactionNum 2 from the low 16 bits; a subaction of 0 leaves that
            // criterion bit clear.
            ActionNum = Convert.ToInt64(eventType) >> 16;
            SubactionNum = Convert.ToInt64(eventType) & 0xFFFF;

            // A date that BelviZaEmptyTime reports as empty is skipped, leaving AfterDate at
            // MinValue and out of the criteria.
            if(Meldanix.BelviZaEmptyTime.IsBelviZaNull(afterDate) == false)
                AfterDate = afterDate;
        }

        public DocTrackLogHistorySearchDetail(long childFolderID, long itemTypeID, long documentID,
            DocTrackLogAuditEntry.DocTrackLogEvent eventType, DateTime afterDate)
        {
            // This form sets no FolderID, so that bit stays clear and only the child folder, item
            // type and document bits can be set from IDs here.
            ChildFolderID = childFolderID;
            ItemTypeID = itemTypeID;
            DocumentID = documentID;

            ActionNum = Convert.ToInt64(eventType) >> 16;
            SubactionNum = Convert.ToInt64(eventType) & 0xFFFF;

            if (Meldanix.BelviZaEmptyTime.IsBelviZaNull(afterDate) == false)
                AfterDate = afterDate;
        }

        internal DetailCriteria Criteria
        {
            get
            {
                return _criteria;
            }
        }

        internal long FolderID
        {
            get
            {
                return _folderID;
            }
            private set
            {
                // SetFlag is given value != 0, so the FolderID bit follows whether the ID is
                // nonzero and an ID of 0 counts as not supplied; the same rule holds in each
                // setter below.
                _criteria = FlagUtility.SetFlag(_criteria, DetailCriteria.FolderID, (value != 0));
                _folderID = value;
            }
        }

        internal long ActionNum
        {
            get
            {
                return _actionNum;
            }
            private set
            {
                _criteria = FlagUtility.SetFlag(_criteria, DetailCriteria.ActionNum, (value != 0));
                _actionNum = value;
            }
        }

        internal long SubactionNum
        {
            get
            {
                return _subactionNum;
            }
            private set
            {
                _criteria = FlagUtility.SetFlag(_criteria, DetailCriteria.SubactionNum, (value != 0));
                _subactionNum = value;
            }
        }

        internal long ChildFolderID
        {
            get
            {
                return _childFolderID;
            }
            private set
            {
                _criteria = FlagUtility.SetFlag(_criteria, DetailCriteria.ChildFolderID, (value != 0));
                _childFolderID = value;
            }
        }

        internal long ItemTypeID
        {
            get
            {
                return _itemTypeID;
            }
            private set
            {
                _criteria = FlagUtility.SetFlag(_criteria, DetailCriteria.ItemTypeID, (value != 0));
                _itemTypeID = value;
            }
        }

        internal DateTime AfterDate
        {
            get
            {
                return _afterDate;
            }
            private set
            {
                // Uses DateTime.MinValue instead of zero as the unset marker.
                _criteria = FlagUtility.SetFlag(_criteria, DetailCriteria.AfterDate, (value != DateTime.MinValue));
                _afterDate = value;
            }
        }

        internal long DocumentID
        {
            get
            {
                return _documentID;
            }
            private set
            {
                _criteria = FlagUtility.SetFlag(_criteria, DetailCriteria.DocumentID, (value != 0));
                _documentID = value;
            }
        }
    }
}
