/*
 * Two abstract audit-entry bases map audit fields onto their data objects, one for configuration
 * log rows and one for runtime log rows. Each packs a log event into two stored numbers: the upper
 * bits go into the action and the low 16 bits into the sub action. Before saving, each entry
 * writes its subclass's formatted message text and splits the event into those two numbers again.
 */
using Meldanix.Core.Audit;
using System;
using FenteLor;
using Meldanix.Localization;
using Meldanix.Rendering.Convertors;
using Meldanix.Common;

namespace Meldanix.Core.Audit.DocumentComposition
{
	public abstract class DocCompConfigLogAuditEntry : DBAuditBase<dcconfiglog>
	{
		protected abstract string FormatMessage();


		public long CategoryId
		{
			get
			{
				return DataObject.dccategorynum;
			}

			set
			{
				DataObject.dccategorynum = value;
			}
		}

		public long TemplateId
		{
			get
			{
				return DataObject.dctemplatenum;
			}

			set
			{
				DataObject.dctemplatenum = value;
			}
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

		protected virtual DocCompConfigLogEvent LogAction
		{
			get
			{
				// Rebuilds the event by shifting the action up 16 bits and OR-ing in the sub
				// action. For action 3 and sub action 5, this gives 0x30005.
				return (DocCompConfigLogEvent) ((Action << 16) | SubAction);
			}
			set
			{
				// Splits the event the other way: 0x30005 yields action 3 and sub action 5. The
				// mask keeps only the low 16 bits, so the sub action stays within 0 to 65535.
				Action = System.Convert.ToInt64(value) >> 16;
				SubAction = System.Convert.ToInt64(value) & 0xffff;
			}
		}

		protected override void OnBeforeSave()
		{
			DataObject.messagetext = FormatMessage();
			// Reads the event and writes it back, so a value from a subclass override of LogAction
			// ends up in the stored action and sub action fields.
			LogAction = LogAction;
		}
	}

	public abstract class DocCompRuntimeLogAuditEntry : DBAuditBase<dcruntimelog>
	{
		protected abstract string FormatMessage();


		public long TemplateId
		{
			get
			{
				return DataObject.dctemplatenum;
			}

			set
			{
				DataObject.dctemplatenum = value;
			}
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

		protected virtual DocCompRuntimeLogEvent LogAction
		{
			get
			{
				return (DocCompRuntimeLogEvent) ((Action << 16) | SubAction);
			}
			set
			{
				Action = System.Convert.ToInt64(value) >> 16;
				SubAction = System.Convert.ToInt64(value) & 0xffff;
			}
		}

		protected override void OnBeforeSave()
		{
			DataObject.messagetext = FormatMessage();
			// Does the same read-and-write round trip as the configuration entry.
			LogAction = LogAction;
		}
	}
}
