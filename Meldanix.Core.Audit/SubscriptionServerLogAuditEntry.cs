/*
 * Maps a subscription server log event onto a subserverlog data object. The event value is split
 * into an action and a subaction. Each overridden audit property, along with the extra info and
 * flag values, is written straight into its matching data object column.
 */
using System;
using Meldanix.Common.Core.SubscriptionServer;
using Meldanix.Types;

namespace Meldanix.Core.Audit
{
	public class SubscriptionServerLogAuditEntry : DBAuditBase<FenteLor.subserverlog>
	{
		/// <summary>
		/// This constructor is marked obsolete as an error, so any code that calls it fails to
		/// compile, and entries must be built from an SSLogEvent.
		/// </summary>
		[Obsolete("Do not use", true)]
		public SubscriptionServerLogAuditEntry()
		{
		}

		public SSLogEvent LogAction { get; set; }

		public SubscriptionServerLogAuditEntry(SSLogEvent logEvent)
		{
			LogAction = logEvent;
			// Bits above 16 become the action and the low 16 bits become the subaction, so
			// 0x00030002 gives action 3 and subaction 2.
			Action = Convert.ToInt64(logEvent) >> 16;
			SubAction = Convert.ToInt64(logEvent) & 0xFFFF;
		}

		protected override long UserId
		{
			set
			{
				DataObject.usernum = value;
			}
		}

		protected override long WorkstationId
		{
			set
			{
				DataObject.registernum = value;
			}
		}

		protected override DateTime LogTime
		{
			set
			{
				DataObject.logdate = value;
			}
		}

		protected override long Action
		{
			get
			{
				return DataObject.actionnum;
			}
			set
			{
				DataObject.actionnum = value;
			}
		}

		protected override long SubAction
		{
			get
			{
				return DataObject.subactionnum;
			}
			set
			{
				DataObject.subactionnum = value;
			}
		}

		protected override long SeverityFlag
		{
			set
			{
				DataObject.severityflag = value;
			}
		}

		protected override long TraceLvl
		{
			set
			{
				DataObject.tracelvl = value;
			}
		}

		public long ExtraInfo1
		{
			get { return DataObject.extrainfo1; }
			set { DataObject.extrainfo1 = value; }
		}

		public long ExtraInfo2
		{
			get { return DataObject.extrainfo2; }
			set { DataObject.extrainfo2 = value; }
		}

		public long Flags
		{
			get { return DataObject.flags; }
			set { DataObject.flags = value; }
		}
	}
}
