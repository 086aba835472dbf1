/*
 * Binds the generic audit base to adminlog rows: each sealed setter writes one DataObject column,
 * so the base's field-filling pass lands in the row that is later inserted. An event is one
 * AdminLogEvent value: the high 16 bits hold the action number and the low 16 bits the sub-action.
 * LogAction splits and joins that value. OnBeforeSave runs last in the pass, re-applies the action
 * pair and copies ExtraInfo1 into the row.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging.Audit;
using FenteLor;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Base class that encapsulates all entries in the Administrative Log (AdminLog) of the system.
    /// </summary>
    public class AdminLogAuditEntry : DBAuditBase<adminlog>
	{
		#region Member variables
        /// <summary>
        /// Category bases: each holds an action number from bit 16 up, e.g. 0x00030000 is action 3,
        /// which leaves the low 16 bits for the sub-action.
        /// </summary>
        private const Int64 ReportAction = 0x00010000;
        private const Int64 LogReportAction = 0x00020000;
        private const Int64 AdminAction = 0x00030000;
        private const Int64 MigrateAction = 0x00040000;
        private const Int64 SunsetTrackingAction = 0x00050000;

		/// <summary>
		/// Kept here rather than in DataObject; it reaches the extrainfo1 column only when
		/// OnBeforeSave copies it, so a value set after that is not saved.
		/// </summary>
		private Int64 _extraInfo1;

        /// <summary>
        /// Enumeration of AdminLog events. This corresponds to a combination of the ActionNum and SubActionNum fields
        /// which identify the admin log event.
        /// </summary>
        internal enum AdminLogEvent : long
        {
            /// <summary>
            /// Each member is a category base plus a sub-action, e.g. PurgeDashboardHistory is
            /// 0x00020004, meaning action 2, sub-action 4.
            /// </summary>
            PurgeDashboardHistory = LogReportAction + 0x00000004,
            PurgeDataProviderHistory = LogReportAction + 0x00000005,
            PurgeRPTExecutionHistory = LogReportAction + 0x00000006,
            PurgeReportHistory = LogReportAction + 0x00000007,

            FullTextIndexSearch = AdminAction + 0x00000001,
            VeritySearch = AdminAction + 0x00000006,
            PurgeDocument = AdminAction + 0x00000009,
            IDOLSearch = AdminAction + 0x0000000A,
            FullTextSearch = AdminAction + 0x0000000B,
            FullTextCatalogCreated = AdminAction + 0x0000000C,
            FullTextCatalogDeleted = AdminAction + 0x0000000D,
            FullTextMigration = AdminAction + 0x0000000E
        };
        #endregion Member variables

        #region Public interface

        #region Properties

        #region UserId Property

        /// <summary>
        /// These are write-only and sealed: the base class assigns them while filling the row, and
        /// subclasses cannot send them to other columns.
        /// </summary>
        sealed protected override long UserId
        {
            set { DataObject.usernum = value; }
        }
        #endregion UserId Property

        #region WorkstationId property

        sealed protected override long WorkstationId
        {
            set { DataObject.registernum = value; }
        }
        #endregion WorkstationId Property

        #region LogTime property

        sealed protected override DateTime LogTime
        {
            set { DataObject.logdate = value; }
        }
        #endregion LogTime Property

        #region SeverityFlag Property

        sealed protected override long SeverityFlag
        {
            set { DataObject.severityflag = value; }
        }
        #endregion SeverityFlag Property

        #region TraceLvl Property

        sealed protected override long TraceLvl
        {
            set { DataObject.tracelvl = value; }
        }
        #endregion TraceLvl Property

        #region Action Property

        /// <summary>
        /// Unlike the other overrides, this one is readable, because the LogAction getter rebuilds
        /// the combined event from Action and SubAction.
        /// </summary>
        sealed protected override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }
        #endregion Action Property

        #region SubAction Property

        sealed protected override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }
        #endregion SubAction Property

        #region ExtraInfo1 Property

        protected long ExtraInfo1
        {
            get { return _extraInfo1; }
            set { _extraInfo1 = value; }
        }
        #endregion ExtraInfo1 Property

        #region LogAction Property

        /// <summary>
        /// Gets or sets the admin log action. This is a general combination of the 
        /// ActionNum and SubActionNum fields which identifies the admin log event.
        /// </summary>
        internal virtual AdminLogEvent LogAction
        {
            // Example: Action 3 and SubAction 0xE give (3 << 16) | 0xE = 0x3000E, which is
            // FullTextMigration. The setter reverses this with a 16-bit shift and a 0xffff mask.
            get { return (AdminLogEvent)((Action << 16) | SubAction); }
            set
            {
                long action = Convert.ToInt64(value) >> 16;
                long subAction = Convert.ToInt64(value) & 0xffff;
                this.Action = action;
                this.SubAction = subAction;
            }
        }
        #endregion LogAction Property
        #endregion Properties

        #region OnBeforeSave Method

        protected override void OnBeforeSave() 
		{
			// Round-trips through the virtual property, so an override's setter runs. A SubAction
			// above 0xffff has its high bits moved into Action.
			LogAction = LogAction;
			DataObject.extrainfo1 = ExtraInfo1;
		}
		#endregion OnBeforeSave Method

        #endregion Public interface
    }
}
