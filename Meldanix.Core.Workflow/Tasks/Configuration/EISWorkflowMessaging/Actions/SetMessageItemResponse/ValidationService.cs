/*
 * Checks the set-message-item-response settings: the message text or container item name that the
 * chosen response type requires, and the status-code header value if one is configured.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{ }

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var result = this.Create<IValidationResult>();
			// These are direct casts, so the response type must be stored as a long; the text and
			// the name are read whatever the mode is.
			var messageItemType = (MessageItemResponseType)(long)args.Configuration["messageitemresponsetype"];
			string messageText = (string)args.Configuration["messagetext"];
			string containerItemName = (string)args.Configuration["containeritemname"];

			// Validate Message Item
			if (messageItemType == MessageItemResponseType.MessageText)
			{
				if (string.IsNullOrWhiteSpace(messageText))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_MESSAGE_TEXT"), ValidationIssueSeverity.Error, "messagetext");
				}
			}
			else if (messageItemType == MessageItemResponseType.ContainerItemByName)
			{
				if (string.IsNullOrWhiteSpace(containerItemName))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_CONTAINER_ITEMNAME"), ValidationIssueSeverity.Error, "containeritemname");
				}
			}

			// Validate HeaderInfo
			if (args.Configuration.TryGetValue("hdrCollection", out string headersCfg)
				 && !string.IsNullOrEmpty(headersCfg))
			{
				// If deserialization returns null, the header checks are skipped instead of
				// failing.
				var headerItems = XmlSerializerUtility.Deserialize<HeaderInfoCollection>(headersCfg);
				if (headerItems != null)
				{
					// List.Find returns only the first status-code header, so later ones are not
					// checked. The Enabled flag and the ValueType are also not considered, which
					// means a Property value must parse as a number too.
					var statusCodeItem = headerItems.Headers
						.Find((hd) => hd.HeaderType == MessageItemResponseHeaderType.StatusCode);
					if (statusCodeItem != null)
					{
						long statusCode;
						if (!long.TryParse(statusCodeItem.HeaderValue, out statusCode))
						{
							result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_STATUSCODE_MUST_BE_NUMERIC"), ValidationIssueSeverity.Error, "StatusCode");
						}
						else if (statusCode <= 0 || statusCode > 999)
						{
							result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_STATUSCODE_MUST_BE_BETWEEN"), ValidationIssueSeverity.Error, "StatusCode");
						}
					}
				}

			}

			return Task.FromResult(result);
		}
	}
}
