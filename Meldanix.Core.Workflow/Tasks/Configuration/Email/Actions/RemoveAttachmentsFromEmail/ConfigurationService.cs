/*
 * Seeds the remove-attachments defaults: save to the active document, skip embedded attachments,
 * and inherit no keywords, notes or document handles. InheritAllKeywords starts as true, so
 * switching on InheritKeywords without picking types still passes validation.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.RemoveAttachmentsFromEmail
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) :
			base(module, taskTypeService)
		{ }

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
            args.Configuration.Set("IncludeEmbedded", false);
			// Stored as a long because the report and validation services read it back with an out
			// long.
			args.Configuration.Set(nameof(SaveType), (long)SaveType.ActiveDocument);
			args.Configuration.Set("InheritKeywords", false);
			args.Configuration.Set("InheritAllKeywords", true);
			args.Configuration.Set("FillDocumentHandle", false);
            args.Configuration.Set("InheritNotes", false);
        }
	}
}
