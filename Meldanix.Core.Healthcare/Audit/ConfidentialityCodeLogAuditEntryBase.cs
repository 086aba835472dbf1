/*
 * Maps the generic audit fields of DBAuditBase onto columns of the mrconfcodelog record. The
 * constructor fixes the data source and sub-action. User, workstation, time, severity, trace,
 * action and sub-action values are written straight into the data object through the overridden
 * properties. Just before saving, the custom message is copied into the message text column.
 */
using System;
using Meldanix.Core.Audit;
using FenteLor;

namespace Meldanix.Core.Healthcare.Audit
{
	public class ConfidentialityCodeLogAuditEntryBase : DBAuditBase<mrconfcodelog>
	{
		#region Enums

		/// <summary>
		/// Values stored in the action column; the derived entries use Patient.
		/// </summary>
		protected enum LogAction : long
		{
			Undefined = 0,
			Patient = 1,
			Chart = 2,
			Document = 3
		}

		#endregion

		#region Properties

		protected override long UserId
		{
			set { DataObject.usernum = value; }
		}

		protected override long WorkstationId
		{
			set { DataObject.registernum = value; }
		}

		protected override DateTime LogTime
		{
			set { DataObject.logdate = value; }
		}

		protected override long SeverityFlag
		{
			set { DataObject.severityflag = value; }
		}

		protected override long TraceLvl
		{
			set { DataObject.tracelvl = value; }
		}

		protected override long Action
		{
			get { return DataObject.actionnum; }
			set { DataObject.actionnum = value; }
		}

		protected override long SubAction
		{
			get { return DataObject.subactionnum; }
			set { DataObject.subactionnum = value; }
		}

		#endregion

		#region Constructor

		protected ConfidentialityCodeLogAuditEntryBase(string dataSourceName, ConfidentialityCodeLogAction subaction)
		{
			DataSourceName = dataSourceName;
			SubAction = (long)subaction;
		}

		#endregion

		#region Overridden methods

		protected override void OnBeforeSave()
		{
			DataObject.messagetext = CustomMessage;
		}

		#endregion
	}
}
