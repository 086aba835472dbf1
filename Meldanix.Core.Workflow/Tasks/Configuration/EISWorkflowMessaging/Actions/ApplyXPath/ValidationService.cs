/*
 * Checks that the XPath action has something to apply. When it does not, it reports a single error
 * against the collection key. A stored non-empty collection counts only if it deserializes to at
 * least one entry. Without a collection, the separate keys count as configured when either ID is
 * above zero or a result property name is given.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			Guard.VerifyArgumentNotNull(args, "args");
			var result = Create<IValidationResult>();
			bool xpathcollectionconfigured = false;
			string collection;
			if (args.Configuration.TryGetValue(Common.XPathCollection, out collection) &&
				!string.IsNullOrEmpty(collection))
			{
				var xpathCollection = XmlSerializerUtility.Deserialize<XPathInfoCollection>(collection);
				if (xpathCollection != null && xpathCollection.XPaths.Count > 0)
				{
					xpathcollectionconfigured = true;
				}
			}
			else
			{
                string resultHolderPropName;
                args.Configuration.TryGetValue(Common.ResultHolderPropName, out resultHolderPropName);
                ItemID msgItemType, msgItemXPath;

				args.Configuration.TryGetValue(Common.MessageItemTypeNum, out msgItemType);
				args.Configuration.TryGetValue(Common.MessageItemTypeXPathNum, out msgItemXPath);
				// Any one of the three is enough. For example, a message item type ID of 12 with
				// no XPath and no property name still passes.
				if (msgItemType.DatabaseID > 0 || msgItemXPath.DatabaseID > 0 || !string.IsNullOrWhiteSpace(resultHolderPropName))
				{
					xpathcollectionconfigured = true;
				}
			}
			if (!xpathcollectionconfigured)
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_XPATHLIST_NOT_CONFIGURED"), ValidationIssueSeverity.Error, Common.XPathCollection);
			}
			// The check is synchronous, so the result is wrapped in a completed task and the
			// cancellation token is not read.
			return Task.FromResult(result);
		}
	}
}
