/*
 * Validates the set-folder-and-template configuration and reports which suspended task type the
 * action needs. A keyword type is required only when the folder and template come from a keyword.
 * The suspended type depends only on the suppress-refresh flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetFolderAndTemplate
{
	internal class ValidationService : ValidationServiceBase
	{
		#region Constructors

		public ValidationService(ConfigurationModule module)
			: base(module)
		{ }

		#endregion /Constructors

		#region Public Methods

		/// <summary>
		/// Returns a completed task without checking the cancellation token; folder type and
		/// template are not validated, so None for both passes.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			// if using a keyword for the folder and template
			// then verify there is a keyword type configured for it
			args.Configuration.TryGetValue(TaskConfigurationKeys.FromKeyword, out bool fromKeyword);
			if (fromKeyword)
			{
				// A missing key, an explicit None, and an ID whose DatabaseID is 0 are all
				// reported as the same KeywordTypeNotConfiguredIssue.
				if (!args.Configuration.TryGetValue(TaskConfigurationKeys.KeywordTypeID, out ItemID keyTypeID) ||
					keyTypeID == ItemID.None || keyTypeID.DatabaseID == 0)
				{
					result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfigurationKeys.KeywordTypeID));
				}
			}

			return Task.FromResult(result);
		}

		/// <summary>
		/// Always returns exactly one suspended task type, and both possible values match the
		/// attributes declared on Service.
		/// </summary>
		public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var suspendedTaskTypes = new List<SuspendedTaskType>();
			bool suppressScreenRefresh = false;
			args.Configuration.TryGetValue(TaskConfigurationKeys.SuppressRefresh, out suppressScreenRefresh);
			// Example: SuppressRefresh true yields FolderAndTemplateConfirmation, while false or a
			// missing key yields NamesFolder.
			if (suppressScreenRefresh)
			{
				suspendedTaskTypes.Add(SuspendedTaskType.FolderAndTemplateConfirmation);
			}
			else
			{
				suspendedTaskTypes.Add(SuspendedTaskType.NamesFolder);
			}

			return Task.FromResult((IEnumerable<SuspendedTaskType>)suspendedTaskTypes);
		}

		#endregion /Public Methods
	}
}
