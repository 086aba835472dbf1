/*
 * Supplies the Call WCF Service action's default configuration: property bag values keyed by
 * PropertyNames, plus an empty WebServiceInformation XML root that ConfigurationReportService also
 * uses as its default document.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallWCFService;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWCFService
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags
		{
			get { return true; }
		}

		/// <summary>
		/// With these defaults, ValidationService warns that no service location is set, because
		/// the ID is None and no literal location is stored. It raises no timeout error, because
		/// UseRequestTimeout is false even though RequestTimeout is 0.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// Properties
			args.Configuration.Set(PropertyNames.PROP_ServiceLocationID, ItemID.None);
			args.Configuration.Set(PropertyNames.PROP_UseAuthentication, false);
			args.Configuration.Set(PropertyNames.PROP_BreakProcessingOnFailure, true);
			args.Configuration.Set(PropertyNames.PROP_BreakProcessingOnServiceFault, true);
			args.Configuration.Set(PropertyNames.PROP_UseRequestTimeout, false);
			args.Configuration.Set(PropertyNames.PROP_RequestTimeout, (long)0);
			args.Configuration.Set(PropertyNames.PROP_UseCustomEndPoint, false);

			args.Configuration.Xml = GetDefaultXml();
		}

		public static string GetDefaultXml()
		{
			return "<WebServiceInformation />";
		}
	}
}
