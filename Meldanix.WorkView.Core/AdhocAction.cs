/*
 * Extends Action with a settable QueueID and passes every constructor argument unchanged to the
 * base Action.
 */
using System;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core
{
	public class AdhocAction : Action, IAdhocAction
	{
		public AdhocAction( string dataSourceName,
			rmaction action,
			IDataObjectHelper dataObjectHelper,
			IObjectDataAccess objectDataAccess,
			IReportProcessorFactory reportProcessorFactory )
			: base( dataSourceName, action, dataObjectHelper, objectDataAccess, reportProcessorFactory )
		{
		}

		#region IAdhocAction Members

		/// <summary>
		/// Auto-property that stays 0 until a caller assigns it; no constructor sets it.
		/// </summary>
		public long QueueID { get; set; }

		#endregion
	}
}
