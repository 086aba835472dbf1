/*
 * Wraps processinglog rows as batch history entries that BatchLogHistorySearch puts in a
 * BatchLogHistoryList, with a plain list type for holding them.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Implementing IBatchLogHistoryEntry lets these share one list with scanning entries.
    /// </summary>
    public class ProcessingLogHistoryEntry : CoreDataObjectContainerDataSourceBased<processinglog>, IBatchLogHistoryEntry
    {
        public ProcessingLogHistoryEntry()
            : base()
        {
        }

        #region Properties

        public System.DateTime LogDate
        {
            get
            {
                return dataObject.logdate;
            }
        }

        public long BatchNum
        {
            get 
            {
                return dataObject.batchnum;
            }
        }

        public string DisplayName
        {
            get
            {
                // Resolved on every read from the per-data-source cached user list rather than
                // stored, so repeated reads repeat the lookup.
                return UserInfoList.GetCachedUserInfo(DataSourceName).Find(dataObject.usernum).DisplayName;
            }
        }

        public string Message
        {
            get
            {
                return dataObject.messagetext;
            }
        }
 
        #endregion Properties
    }

    public class ProcessingLogHistoryResults : DataObjectList<ProcessingLogHistoryEntry>
    {
        public ProcessingLogHistoryResults()
            : base()
        {
        }
    }
}
