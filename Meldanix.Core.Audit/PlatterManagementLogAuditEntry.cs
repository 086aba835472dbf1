/*
 * Audit entry for disk and platter management events kept in pltrmgmtlog. Base-class values go
 * straight to their columns, while disk group, volume, copy and user response are held in fields
 * and only copied to the row in OnBeforeSave. The packed LogAction code is split into action and
 * subaction there too, which lets the Critical, Failure and Warning subclasses fix the code
 * through their getter alone.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Audit
{
    public class PlatterManagementLogAuditEntry : DBAuditBase<pltrmgmtlog>
    {
        #region Private and Protected Fields

        private long _diskGroupID;
        private long _volumeID;
        private long _copyID;
        private long _userResponse;

        /// <summary>
        /// Each code packs the action in the high 16 bits and the subaction in the low 16: Critical
        /// 0x00010001 is action 1, subaction 1; Warning 0x00010004 is action 1, subaction 4.
        /// </summary>
        internal enum PlatterManagementLogEvent : long
        {
            Critical = 0x00010001,
            Failure = 0x00010002,
            Warning = 0x00010004
        }

        private const long ErrorAction = 0x00010000;
        private const long MessageAction = 0x00020000;

        #endregion Private and Protected Fields

        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }
        protected sealed override long WorkstationId
        {
            set { DataObject.registernum = value; }
        }
        protected sealed override System.DateTime LogTime
        {
            set { DataObject.logdate = value; }
        }
        protected sealed override long SeverityFlag
        {
            set { DataObject.severityflag = value; }
        }
        protected sealed override long TraceLvl
        {
            set { DataObject.tracelvl = value; }
        }
        protected sealed override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }
        protected sealed override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }
        private long UserResponse
        {
            get { return _userResponse; }
            set { _userResponse = value; }
        }

        internal long DiskGroupID
        {
            get { return _diskGroupID; }
            set { _diskGroupID = value; }
        }
        internal long VolumeID
        {
            get { return _volumeID; }
            set { _volumeID = value; }
        }
        internal long CopyID
        {
            get { return _copyID; }
            set { _copyID = value; }
        }
        /// <summary>
        /// The getter rebuilds the code from the stored halves and the setter splits it, so
        /// 0x00010002 becomes Action 1 and SubAction 2. Subclasses override only the getter and
        /// inherit this setter.
        /// </summary>
        internal virtual PlatterManagementLogEvent LogAction
        {
            get { return (PlatterManagementLogEvent)(Action << 16 | SubAction); }
            set
            {
                long primAction = System.Convert.ToInt64(value) >> 16;
                long subaction = System.Convert.ToInt64(value) & 0xFFFF;
                Action = primAction;
                SubAction = subaction;
            }
        }

        protected override void OnBeforeSave()
        {
            SetActionAndSubaction();
            WriteTransientValues();
        }

        private void SetActionAndSubaction()
        {
            // Reading then writing LogAction pushes whatever the most derived getter returns into
            // Action and SubAction; for a Critical item that writes 1 and 1 even if nothing set
            // LogAction before.
            LogAction = LogAction;
        } 

        private void WriteTransientValues()
        {
            DataObject.userresponse = UserResponse;
            DataObject.diskgroupnum = DiskGroupID;
            DataObject.logicalplatternum = VolumeID;
            DataObject.physicalplatternum = CopyID;
        }
    }
}
