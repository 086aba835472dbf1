/*
 * Checks a task's configuration, adding an error when no property mappings are read from its XML
 * and another when no DocTypeID can be read; both checks run, and the result comes back as an
 * already completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module ) : base( module )
		{
		}

		public override Task<IValidationResult> ValidateAsync( Meldanix.Common.Core.Repository.ValidationArgs args, CancellationToken cancellation )
		{
			var result = Create<IValidationResult>();

			MappingConfiguration mappingConfiguration = MappingConfiguration.FromConfiguration( args.Configuration );

			// Missing XML or a missing PropertyMappings element leaves an empty, non-null
			// collection, which fails here.
			if(!mappingConfiguration.PropertyMappings.HasItems())
			{
				result.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_WF_MAPPING_NOT_CONFIGURED"),
					ValidationIssueSeverity.Error,
					"MetadataMappings"); 
			}

			// Only whether a DocTypeID value can be read matters; the value itself is not
			// examined.
			if( !args.Configuration.TryGetValue("DocTypeID", out ItemID docType) )
			{
				result.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_RC_WF_NO_DOCUMENT_TYPE"), 
					ValidationIssueSeverity.Error,
					"DocTypeID");
			}

			return Task.FromResult<IValidationResult>(result);
		}
	}
}
