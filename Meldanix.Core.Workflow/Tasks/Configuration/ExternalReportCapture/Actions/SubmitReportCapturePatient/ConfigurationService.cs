/*
 * Configuration service for the submit report-capture patient action that binds the base to its
 * Configuration type and seeds defaults.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient
{
	internal class ConfigurationService : ConfigurationServiceBase<Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient.Configuration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Storing ItemID.None under both keys means the validation service raises no missing-field
		/// notice for them, and it skips its printer check until a real printer is chosen.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("Printer Name", Meldanix.Common.Core.Configuration.ItemID.None);
			args.Configuration.Set("Facility Name", Meldanix.Common.Core.Configuration.ItemID.None);
		}		
	}
}
