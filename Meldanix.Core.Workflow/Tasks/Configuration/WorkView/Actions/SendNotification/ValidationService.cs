/*
 * Checks a send-notification action's configuration and records each problem as an error issue on
 * one result, tagged with the property it concerns. After the base application-and-class check, it
 * checks the notification source, the attachment source, the document-IDs-from-property option and
 * the maximum attachment count, in that order. Each check runs only when its own key is present,
 * so a missing key adds no issue.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification {
    class ValidationService : WVValidationServiceBase
    {

		public ValidationService(ConfigurationModule module) : base(module) {}

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result =
            	Create<IValidationResult>();

            // Every later issue is added to the object returned by this base check.
            result = ValidateForApplicationClass(result, args, false);
            long sourceType = 0;

			// When the value is 1, only a NotificationID is required; any other value, such as 0
			// or 2, requires the four inline fields from the simple XML config instead.
			if (args.Configuration.TryGetValue("NotificationSource", out sourceType)) {
				if (sourceType == 1L) {
		            ItemID notificationID;
		            args.Configuration.TryGetValue("NotificationID", out notificationID);
					if (notificationID == null) {
                    	result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_NOTIFICATION_REQUIRED"), ValidationIssueSeverity.Error, "NotificationID");
					}
				} else {
					// An empty field adds its own error; a non-empty one goes to
					// ValidateTemplatesAsync, whose returned result replaces the current one.
					XMLSimpleConfig xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig(args.Configuration);

					string msgFrom = xmlConfig["From"];
					if (StringUtils.IsNullOrEmpty(msgFrom)) {
						result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_FROM_REQUIRED"), ValidationIssueSeverity.Error, "From");
					} else {
						result = await ValidateTemplatesAsync(result, args, msgFrom, "From", cancellation).ConfigureAwait(false);
					}

					string msgTo = xmlConfig["To"];
					if (StringUtils.IsNullOrEmpty(msgTo)) {
						result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_TO_REQUIRED"), ValidationIssueSeverity.Error, "To");
					} else {
						result = await ValidateTemplatesAsync(result, args, msgTo, "To", cancellation).ConfigureAwait(false);
					}

					string msgSubject = xmlConfig["Subject"];
					if(StringUtils.IsNullOrEmpty(msgSubject)) {
						result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_SUBJECT_REQUIRED"), ValidationIssueSeverity.Error, "Subject");
					} else {
						result = await ValidateTemplatesAsync(result, args, msgSubject, "Subject", cancellation).ConfigureAwait(false);
					}

					string msgMessage = xmlConfig["Message"];
					if(StringUtils.IsNullOrEmpty(msgMessage)) {
						result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_MESSAGE_REQUIRED"), ValidationIssueSeverity.Error, "Message");
					} else {
						result = await ValidateTemplatesAsync(result, args, msgMessage, "Message", cancellation).ConfigureAwait(false);
					}


				}
			}

			long attachmentSourceType = 0;
			if (args.Configuration.TryGetValue("AttachmentSource", out attachmentSourceType)) {
				// id starts as ItemID.All, which the check below counts as unset; a source value
				// outside 1 to 4 leaves both id and propertyName untouched.
				ItemID id = ItemID.All;
				string propertyName = null;
				switch(attachmentSourceType) {
					case 1:
						// With an empty address, id stays ItemID.All and an error is raised on
						// DocAttrDataAddress; with a non-empty address, id becomes ItemID.None and
						// no error is raised.
						string documentAttributeAddress = "";
						args.Configuration.TryGetValue("DocumentAttributeAddress", out documentAttributeAddress);
						if(StringUtils.IsNullOrEmpty(documentAttributeAddress)) {
							propertyName = "DocAttrDataAddress";
						} else {
							id = ItemID.None;
						}
						break;
					case 2:
						args.Configuration.TryGetValue("FolderID", out id);
						propertyName = "FolderID";
						break;
					case 3:
						args.Configuration.TryGetValue("PortfolioID", out id);
						propertyName = "PortfolioID";
						break;
					case 4:
						args.Configuration.TryGetValue("PortfolioTypeID", out id);
						propertyName = "PortfolioTypeID";
						break;
				}

				// For example, source 4 with a lookup that leaves id null raises an error on
				// PortfolioTypeID.
				if ((StringUtils.IsNotNullOrEmpty(propertyName) && id == null) || id == ItemID.All) {
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_REQUIRED"), ValidationIssueSeverity.Error, propertyName);
				}
			}

			bool docIDsFromProperty = false;
			if (args.Configuration.TryGetValue("DocumentIDsFromProperty", out docIDsFromProperty)) {

				// PropertyName is required only when the flag is stored and true; a stored false
				// adds nothing.
				if(docIDsFromProperty){
					string propName = null;
					args.Configuration.TryGetValue("PropertyName", out propName);
					if(StringUtils.IsNullOrEmpty(propName)){
						result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_REQUIRED"), ValidationIssueSeverity.Error, "PropertyName");
					}
				}
			}


			string maxAttachments = null;
			if(args.Configuration.TryGetValue("MaxAttachments", out maxAttachments)) {
				// An empty value is allowed. Any value that does not parse as a 64-bit integer,
				// such as "ten" or "1.5", adds an error, while "-3" parses and passes.
				if(StringUtils.IsNotNullOrEmpty(maxAttachments)) {
					long val = 0;
					if(!Int64.TryParse(maxAttachments, out val)) {
						result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_VALUE_MUST_BE_NUMERIC_OR_EMPTY"), ValidationIssueSeverity.Error, "MaxAttachments");
					}
				}
			}
            return result;
        }
    }
}
