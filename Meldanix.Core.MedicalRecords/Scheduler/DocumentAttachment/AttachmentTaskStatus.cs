/*
 * Tracks the document IDs currently queued for processing, together with a fixed priority level,
 * and guards every read and write of them with one lock. IDs are added in batches and removed one
 * at a time, and Count reads the total under the same lock, so threads that add, remove and count
 * never see the collection mid-change.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;

using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    sealed internal class AttachmentTaskStatus : IAttachmentTaskStatus
    {
        #region Properties
        public PriorityLevel Priority { get; }
        public long Count
        {
            get
            {
                lock (_processingIDsLock)
                {
                    return _processingIDs.Count;
                }
            }
        }
        #endregion

        #region Variables
        private object _processingIDsLock = new object();
        /// <summary>
        /// The collection keeps duplicates, and Remove drops only the first match, so an ID added
        /// twice stays counted until it has been removed twice.
        /// </summary>
        private ICollection<long> _processingIDs = new System.Collections.ObjectModel.Collection<long>();
        #endregion

        #region Constructor
        public AttachmentTaskStatus(PriorityLevel priority)
        {
            Priority = priority;
        }
        #endregion

        #region Public API
        public void AddProcessingIDs(IEnumerable<long> IDs)
        {
            lock (_processingIDsLock)
            {
                CollectionUtils.AddRange(_processingIDs, IDs);
            }
        }

        public void RemoveProcessingID(long ID)
        {
            lock(_processingIDsLock)
            {
                _processingIDs.Remove(ID);
            }
        }
        #endregion
    }
}
