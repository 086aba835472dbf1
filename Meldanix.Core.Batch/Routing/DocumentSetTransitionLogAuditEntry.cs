using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// An entry into the audit log for the transition of a document or set of documents between steps.
    /// Note: some values have been copied in from the audit logging code to allow for fast inspection,
    /// these are not to be kept synced with the Core DB audit logging mechanism.
    /// </summary>
    public class DocumentSetTransitionLogAuditEntry : DBAuditBase<transitionlog>
    {
        /// <summary>
        /// These values are accepted from the audit base but held only in memory; only LogTime and
        /// Action map onto the transitionlog row.
        /// </summary>
        private long _userId = 0,
            _workstationId = 0,
            _severityFlag = 0,
            _traceLvl = 0,
            _subaction = 0;
        
        /// <summary>
        /// ctor for serializer use only
        /// </summary>
        public DocumentSetTransitionLogAuditEntry()
        {
        }

        /// <summary>
        /// A copy constructor for turning audit driver data object schema objects into containers
        /// </summary>
        /// <param name="tl">This is the core database driver object that will be converted into a container.</param>
        public DocumentSetTransitionLogAuditEntry(transitionlog tl)
        {
            this.LogID = tl.transitionlognum;
            this.BatchID = tl.batchnum;
            this.EvaluatorID = tl.evaluatornum;
            this.TargetSetID = tl.targetsetnum;
            this.SourceStepID = tl.sourcestepnum;
            this.TargetStepID = tl.targetstepnum;
            this.DocumentCount = tl.documentcount;
            // setaction is cast through int, so a stored value outside the enum yields an
            // undefined DocumentSetAction rather than an error.
            this.DocSetAction = (DocumentSetAction)(int)tl.setaction;
            this.LogTime = tl.logdate;
        }

        /// <summary>
        /// The ID of the document set transition log entry
        /// </summary>
        public long LogID
        {
            get { return DataObject.transitionlognum; }
            private set { DataObject.transitionlognum = value; }
        }

        /// <summary>
        /// The ID of the batch containing the documents of this set.
        /// </summary>
        public long BatchID
        {
            get { return DataObject.batchnum; }
            internal set { DataObject.batchnum = value; }
        }

        /// <summary>
        /// The ID of the evaluator that caused this document set to be sent to its target step.
        /// </summary>
        public long EvaluatorID
        {
            get { return DataObject.evaluatornum; }
            internal set { DataObject.evaluatornum = value; }
        }

        /// <summary>
        /// The ID of the set to which the document set being transitioned was sent.
        /// </summary>
        public long TargetSetID
        {
            get { return DataObject.targetsetnum; }
            internal set { DataObject.targetsetnum = value; }
        }

        /// <summary>
        /// The source step from which the set was pulled.
        /// </summary>
        public long SourceStepID
        {
            get { return DataObject.sourcestepnum; }
            internal set { DataObject.sourcestepnum = value; }
        }

        /// <summary>
        /// The target step into which the set was pushed.
        /// </summary>
        public long TargetStepID
        {
            get { return DataObject.targetstepnum; }
            internal set { DataObject.targetstepnum = value; }
        }

        /// <summary>
        /// The number of documents in this document set movement.
        /// </summary>
        public long DocumentCount
        {
            get { return DataObject.documentcount; }
            internal set { DataObject.documentcount = value; }
        }

        /// <summary>
        /// The document set action that resulted in the log entry.
        /// </summary>
        public DocumentSetAction DocSetAction
        {
            // DocSetAction is a typed view over the base Action, which is stored in the setaction
            // column.
            get { return (DocumentSetAction) (int) this.Action; }
            internal set { this.Action = Convert.ToInt64(value); }
        }

        #region Audit logging data

        /// <summary>
        /// Write-only overrides absorb audit fields this table has no column for.
        /// </summary>
        protected sealed override long UserId
        {
            set { this._userId = value; }
        }

        protected sealed override long WorkstationId
        {
            set { this._workstationId = value; }
        }

        protected sealed override DateTime LogTime
        {
            set { this.DataObject.logdate = value; }
        }

        protected sealed override long Action
        {
            get { return DataObject.setaction; }
            set { DataObject.setaction = value; }
        }

        protected sealed override long SubAction
        {
            get { return this._subaction; }
            set { this._subaction = value; }
        }

        protected sealed override long SeverityFlag
        {
            set { this._severityFlag = value; }
        }

        protected sealed override long TraceLvl
        {
            set { this._traceLvl = value; }
        }

        #endregion
    }
}
