/*
 * Validates a send-HL7-message configuration and adds one error issue per missing setting. The
 * destination and the message are always required. Unless the document handle is appended, the key
 * value parameter name and the keyword type are required too. All checks run on every call, and
 * the result is returned as a completed task.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
   /// <see cref="ValidationServiceBase"/>
   internal class ValidationService : ValidationServiceBase
   {
      /// <summary>
      /// Constructs the <see cref="ValidationService"/>
      /// </summary>
      /// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="ValidationService"/>.</param>
      public ValidationService(ConfigurationModule module) : base(module)
      {
      }

      /// <inheritdoc />
      public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
      {
         IValidationResult result = this.Create<IValidationResult>();

         // Starts at 0, so a missing HL7DestinationID and an ItemID whose DatabaseID is 0 both
         // fail the check below.
         long destinationId = 0;
         
         Meldanix.Common.Core.Configuration.ItemID destinationIDVal = null;
         if (args.Configuration.TryGetValue<Meldanix.Common.Core.Configuration.ItemID>("HL7DestinationID", out destinationIDVal))
         {
            destinationId = destinationIDVal.DatabaseID;
         }

         //validate that the destination has been set.
         if (destinationId == 0)
         {
            result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_DESTINATION_IS_NOT_CONFIGURED"),
               ValidationIssueSeverity.Error, "HL7DestinationID");
         }

         // The same rule as for the destination: an absent id or a database id of 0 means the
         // message is not configured.
         long messageId = 0;
         Meldanix.Common.Core.Configuration.ItemID messageIDVal = null;
         if (args.Configuration.TryGetValue<Meldanix.Common.Core.Configuration.ItemID>("HL7MessageID", out messageIDVal))
         {
            messageId = messageIDVal.DatabaseID;
         }

         //validate that the message has been set.
         if (messageId == 0)
         {
            result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_HL7_MESSAGE_IS_NOT_CONFIGURED"),
               ValidationIssueSeverity.Error, "HL7MessageID");
         }

         // if true, the kw info is not required.
         bool isAppendDocumentHandle = false;
         args.Configuration.TryGetValue("IsAppendDocumentHandle", out isAppendDocumentHandle);
         // The keyword settings are required only while the flag read here is false.
         if (!isAppendDocumentHandle)
         {
            string appendKWParamName = "";
            args.Configuration.TryGetValue("KeyValueParameterName", out appendKWParamName);
            // Null, empty and whitespace-only names all count as not configured.
            if (string.IsNullOrWhiteSpace(appendKWParamName))
            {
               result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                               Strings.GetString("STR_APPEND_KW_PARAM_NAME_NOT_CONFIGURED"),
                               ValidationIssueSeverity.Error,
                               "AppendKeyValueParameterName");
            }

            Meldanix.Common.Core.Configuration.ItemID appendDHKW;
            args.Configuration.TryGetValue<Meldanix.Common.Core.Configuration.ItemID>("KeywordTypeID", out appendDHKW);
            // Both null and ItemID.None mean no keyword type was chosen.
            if (appendDHKW == null || appendDHKW == Meldanix.Common.Core.Configuration.ItemID.None)
            {
               result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                               Strings.GetString("STR_APPEND_KW_TYPE_NOT_CONFIGURED"),
                               ValidationIssueSeverity.Error,
                               "AppendKeywordTypeID");
            }
         }
         

         // Example: with no destination or message, the flag false, a blank parameter name and a
         // None keyword type, four errors are returned. Setting IsAppendDocumentHandle to true
         // removes the last two.
         return Task.FromResult(result);
      }
   }

}
