/*
 * Event data for a scan queue together with either a user group or a document type. Which one it
 * holds depends on the constructor that is called.
 */
using Meldanix.Configuration.Repository.Items;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class ScanQueueEventArgs : EventArgs
    {
        #region Instance Fields

        private ScanQueue _scanQueue;
        private UserGroup _userGroup;
        private DocumentType _docType;

        #endregion

        /// <summary>
        /// Leaves DocumentType null.
        /// </summary>
        public ScanQueueEventArgs(ScanQueue scanQueue, UserGroup userGroup)
        {
            _userGroup = userGroup;
            _scanQueue = scanQueue;
        }

        /// <summary>
        /// Leaves UserGroup null, so handlers tell the two cases apart by checking which property
        /// is set.
        /// </summary>
        public ScanQueueEventArgs(ScanQueue scanQueue, DocumentType docType)
        {
            _docType = docType;
            _scanQueue = scanQueue;
        }

        public DocumentType DocumentType
        {
            get
            {
                return _docType;
            }
        }

        public UserGroup UserGroup
        {
            get
            {
                return _userGroup;
            }
        }

        public ScanQueue ScanQueue
        {
            get
            {
                return _scanQueue;
            }
        }
    }
}
