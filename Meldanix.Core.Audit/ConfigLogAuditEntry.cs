/*
 * Binds the generic audit base to configlog rows: every sealed override reads or writes a
 * DataObject column directly, so a value reaches the inserted row as soon as it is set. A
 * ConfigLogEvent packs the action number into the high bits and the sub-action into the low 16
 * bits. OnBeforeSave runs last in the base's field-filling pass and rewrites that pair through
 * LogAction.
 */
using Meldanix.Data;
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Logging.Audit;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Abstract base class that encapsulates all entries in the Configuration Log
    /// (CONFIGLOG) of the OnBase system
    /// </summary>
    public abstract class ConfigLogAuditEntry : DBAuditBase<configlog>
    {
        /// <summary>
        /// Gets or sets the config action. This is a general combination of the 
        /// ActionNum and SubActionNum fields which identifies the config event.
        /// </summary>
        protected internal virtual ConfigLogEvent LogAction
		{
			// Example: Action 2 and SubAction 5 read back as 0x20005, and setting 0x20005 stores
			// Action 2 and SubAction 5. A SubAction wider than 16 bits overlaps the action bits in
			// the combined value.
			get { return (ConfigLogEvent)((Action << 16) | SubAction); }
			set
			{
                Int64 action = Convert.ToInt64(value) >> 16;
                Int64 subAction = Convert.ToInt64(value) & 0xffff;
				this.Action = action;
				this.SubAction = subAction;
			}
		}

        #region ExtraInfo1 Property

        /// <summary>
        /// These write straight to the row, so they can be set at any time before the insert.
        /// </summary>
        protected Int64 ExtraInfo1
        {
            get { return DataObject.extrainfo1; }
            set { DataObject.extrainfo1 = value; }
        }
        #endregion ExtraInfo1 Property

        #region ExtraInfo2 Property

        protected Int64 ExtraInfo2
        {
            get { return DataObject.extrainfo2; }
            set { DataObject.extrainfo2 = value; }
        }
        #endregion ExtraInfo2 Property

        #region UserId Property

        sealed protected override Int64 UserId
        {
            set { DataObject.usernum = value; }
        }
        #endregion UserId Property

        #region WorkstationId property

        sealed protected override Int64 WorkstationId
        {
            set { DataObject.registernum = value; }
        }
        #endregion WorkstationId Property

        #region LogTime property

        sealed protected override System.DateTime LogTime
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

        #region OnBeforeSave Method

        protected override void OnBeforeSave()
        {
            // Passes the pair through the virtual setter so that overrides run. Any SubAction bits
            // above 0xffff are folded into Action.
            LogAction = LogAction;
        }
        #endregion OnBeforeSave Method
    }
}
