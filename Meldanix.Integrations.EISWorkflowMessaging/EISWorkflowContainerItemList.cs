/*
 * Typed list holding EISWorkflowContainerItem objects, created empty through the base
 * DataObjectList constructor.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards;


namespace Meldanix.Integrations.EISWorkflowMessaging
{
	public class EISWorkflowContainerItemList : DataObjectList<EISWorkflowContainerItem>
	{
		public EISWorkflowContainerItemList() : base() { }
	}
}
