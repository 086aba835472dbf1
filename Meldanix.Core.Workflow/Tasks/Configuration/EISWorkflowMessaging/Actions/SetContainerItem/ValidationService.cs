/*
 * Checks the set-container-item settings and reports an error when the item is to be chosen by
 * name but no usable name is stored.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem
{
	internal class ValidationService : ValidationServiceBase
	{
		#region Constructors
		public ValidationService(ConfigurationModule module)
			: base(module)
		{ }
		#endregion

		#region Overridden Methods
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			Guard.VerifyArgumentNotNull(args, "args");
			var result = this.Create<IValidationResult>();
			long value = 0;

			// If the type key is missing, value stays 0 and is compared as it is, because the
			// result of TryGetValue is not checked.
			args.Configuration.TryGetValue(Common.SetContainerItemType, out value);
			if(value == (long)ContainerItemType.ItemByName)
			{
				// A missing key and a null, empty or whitespace name raise the same error, which
				// is tied to the ContainerItemName key.
				if(!args.Configuration.TryGetValue(Common.ContainerItemName, out string itemName) || string.IsNullOrWhiteSpace(itemName))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_CONTAINER_ITEMNAME"), ValidationIssueSeverity.Error, Common.ContainerItemName);
				}
			}
			return Task.FromResult(result);
		}
		#endregion
	}
}
