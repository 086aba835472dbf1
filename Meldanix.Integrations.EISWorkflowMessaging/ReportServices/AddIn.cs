using System.Runtime.CompilerServices;
using Meldanix.Common;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Integrations.EISWorkflowMessaging.ReportServices;

namespace Meldanix.Integrations.EISWorkflowMessaging.ReportServices
{
	/// <summary>
	/// Concrete ReportServicesAddIn class for EIS Workflow Messaging module.
	/// This class registers the query engines to the ReportServices engine.
	/// </summary>
	class AddIn : ReportServicesAddInBase
	{
		#region Public methods and properties

		/// <summary>
		/// Returns the QueryEngines in at the EIS Workflow Messaging module level.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<QueryEngine> GetQueryEngines()
		{
			// Registration order is the order in which the engines are handed to ReportServices.
			yield return new EisActiveMsgItemsQueryEngine();
			yield return new EisCompletedMsgItemsQueryEngine();
			yield return new EisMsgItemArchiveTimestampQueryEngine();
		}

		#endregion
	}
}
