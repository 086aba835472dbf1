/*
 * Writes systemlog rows through a data object. Audit properties go straight to their columns, and
 * a log event is split into an action and a subaction. ExtraInfo1 is held in a field until
 * OnBeforeSave copies it, and only when it is not zero. LogAction rebuilds the event from the
 * stored pair, so setting LogAction and setting Action and SubAction reach the same columns.
 */
using Meldanix.Types;
using System;

namespace Meldanix.Core.Audit
{
	/// <summary>
	/// Creates a System Log item for a standard system log action.
	/// </summary>
	public class SystemLogAuditEntry : DBAuditBase<FenteLor.systemlog>
	{
		#region Parent Types
		internal enum SystemLogEvent : long
		{
			/// <summary>
			/// Server sits in the action half, so this event stores action 7 and subaction 1.
			/// </summary>
			ResetAppServerCache = Server | 0x01
		}

		#endregion

		#region Constants
		private const long Server = 0x00070000;
		#endregion

		#region Private Members
		private long _extraInfo1;
		#endregion

		#region Base Class Overrides

		protected sealed override long UserId
		{
			set { DataObject.usernum = value; }
		}

		protected sealed override long WorkstationId
		{
			set { DataObject.registernum = value; }
		}

		protected sealed override DateTime LogTime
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
		#endregion

		#region Protected Properties
		/// <summary>
		/// Additional information that can be logged based on system log action. (Optional)
		/// </summary>
		protected long ExtraInfo1
		{
			get { return _extraInfo1; }
			set { _extraInfo1 = value; }
		}
		#endregion

		#region Properties

		internal virtual SystemLogEvent LogAction
		{
			// Action is shifted into the bits above 16 and SubAction is ORed into the low bits, so
			// the round trip holds only while SubAction stays within 0xFFFF.
			get { return (SystemLogEvent)((this.Action << 16 | this.SubAction)); }
			set
			{
				var action = Convert.ToInt64(value) >> 16;
				var subAction = Convert.ToInt64(value) & 0xFFFF;

				this.Action = action;
				this.SubAction = subAction;
			}
		}
		#endregion

		#region Protected Methods

		protected override void OnBeforeSave()
		{
			// Writes the rebuilt event back through the setter, so the stored pair is split again
			// from one value before saving.
			LogAction = this.LogAction;

			if (ExtraInfo1 != 0)
			{
				DataObject.extrainfo1 = ExtraInfo1;
			}
		}
		#endregion

		public SystemLogAuditEntry()
		{
		}
	}
}
