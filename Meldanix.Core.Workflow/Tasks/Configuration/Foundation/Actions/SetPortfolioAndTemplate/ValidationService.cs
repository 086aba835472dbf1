/*
 * Validates set-portfolio-and-template configurations and reports which suspended task type the
 * action maps to. Only the keyword mode is checked: it needs a real keyword type. The suspended
 * type is chosen by the SuppressRefresh flag. Both methods finish synchronously and return
 * completed tasks.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPortfolioAndTemplate
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override global::System.Threading.Tasks.Task<global::Meldanix.Common.Core.Workflow.Tasks.IValidationResult> ValidateAsync(global::Meldanix.Common.Core.Repository.ValidationArgs args, global::System.Threading.CancellationToken cancellation)
		{
			IValidationResult validationResult = Create<IValidationResult>();
			bool fromKeyword;
			args.Configuration.TryGetValue("FromKeyword", out fromKeyword);
			// The folder template and portfolio type are not checked, so a configuration outside
			// keyword mode always validates without issues here.
			if (fromKeyword)
			{
				ItemID keywordTypeID;
				// Three cases count as not configured: the key is missing, it holds ItemID.None,
				// or its DatabaseID is 0.
				if (!TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "KeywordTypeID", out keywordTypeID) || keywordTypeID == ItemID.None || keywordTypeID.DatabaseID == 0L)
				{
					validationResult.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
				}
			}
			return Task.FromResult<IValidationResult>(validationResult);
		}

		public override global::System.Threading.Tasks.Task<global::System.Collections.Generic.IEnumerable<global::Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(global::Meldanix.Common.Core.Repository.ValidationArgs args, global::System.Threading.CancellationToken cancellation)
		{
			List<SuspendedTaskType> list = new List<SuspendedTaskType>();
			bool suppressRefresh = false;
			// A missing key leaves the flag false, so the plain SetPortfolioAndTemplate type is
			// returned; exactly one type is returned in either case.
			args.Configuration.TryGetValue("SuppressRefresh", out suppressRefresh);
			if (suppressRefresh)
			{
				list.Add(SuspendedTaskType.SetPortfolioAndTemplateSuppressRefresh);
			}
			else
			{
				list.Add(SuspendedTaskType.SetPortfolioAndTemplate);
			}
			return Task.FromResult<IEnumerable<SuspendedTaskType>>(list);
		}
	}
}
