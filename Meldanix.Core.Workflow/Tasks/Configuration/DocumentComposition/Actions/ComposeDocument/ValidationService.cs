/*
 * Checks a compose-document configuration for missing or unsupported settings and reports which
 * suspended task types it implies. ValidateAsync collects all issues synchronously into one result
 * and returns it as an already completed task. GetSuspendedTaskTypesImplAsync depends only on the
 * Interactive flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument
{
	internal class ValidationService : ValidationServiceBase
	{

		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult validationResult = Create<IValidationResult>();

			// Only an explicit true for LegacyTemplates raises an error, and an absent or false
			// flag passes.
			if (args.Configuration.TryGetValue("LegacyTemplates", out bool legacyTemplates))
			{
				if (legacyTemplates)
				{
					validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_LEGACY_TEMPLATES_NO_LONGER_SUPPORTED"), ValidationIssueSeverity.Error);
				}
			}

			args.Configuration.TryGetValue("TemplateSource", out long templateSourceLongValue);
			DocumentCompositionTemplateSource templateSource = (DocumentCompositionTemplateSource)templateSourceLongValue;
			// Each template source requires its own setting, while Runtime and unrecognised values
			// require none. The Template issue is keyed to TemplateID rather than to the
			// configuration key name.
			switch (templateSource)
			{
				case DocumentCompositionTemplateSource.Template:
					// The key must be present and must not hold the default ItemID.None set by
					// SetDefaultConfiguration.
					if (!args.Configuration.TryGetValue("DocumentTemplateID", out ItemID id) || ItemID.None.Equals(id))
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_DOCUMENT_COMPOSITION_TEMPLATE_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "TemplateID");
					break;
				case DocumentCompositionTemplateSource.Property:
					// A property name made only of whitespace counts as unconfigured.
					if (!args.Configuration.TryGetValue("TemplatePropName", out string templateProp) || string.IsNullOrWhiteSpace(templateProp))
						validationResult.AddIssue(new PropertyNotConfiguredIssue("TemplatePropName"));
					break;
				case DocumentCompositionTemplateSource.Keyword:
					// For the keyword source, presence is enough and the stored ID value is not
					// checked, unlike the template case.
					if (!args.Configuration.TryGetValue("KeywordTypeID", out ItemID keywordTypeID))
						validationResult.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
					break;
			}

			args.Configuration.TryGetValue("ForceDocType", out bool forceDocType);
			if (forceDocType)
			{
				// Presence alone counts here; ItemID.None is accepted and means the type
				// comes from the template.
				if (!args.Configuration.TryGetValue("DocumentTypeID", out ItemID idDocType))
				{
					validationResult.AddIssue(new DocumentTypeIsNotConfiguredIssue("DocumentTypeID"));
				}
			}

			return Task.FromResult(validationResult);
		}

		public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
		{
			List<SuspendedTaskType> suspendedTaskTypes = new List<SuspendedTaskType>();
			// An interactive configuration adds TaskActionHPAutomation, and otherwise the returned
			// list is empty.
			args.Configuration.TryGetValue("Interactive", out bool isUserInteractive);
			if (isUserInteractive)
			{
				suspendedTaskTypes.Add(SuspendedTaskType.TaskActionHPAutomation);
			}
			return suspendedTaskTypes;
		}
	}
}
