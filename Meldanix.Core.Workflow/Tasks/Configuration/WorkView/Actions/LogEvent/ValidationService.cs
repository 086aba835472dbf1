/*
 * Validates a Log Event task configuration by passing one validation result through a sequence of
 * checks. First comes the base class check that the resource exists for the application and class,
 * then a required, template-validated EventText, then a numeric check on EventTypeID when it is
 * present. Each check returns the result object, which is handed on to the next.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration;
using Meldanix.Localization;
using System.Threading;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent
{
    class ValidationService : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();

            // Validate the databse resource item exists for the specified class
            result = this.ValidateForApplicationClass(result, args, false);

            // validate the event text
            string eventText = XMLSimpleConfig.LoadSimpleXMLConfig(args.Configuration)["EventText"];
            // An empty or missing EventText is reported as an error on that field, and template
            // validation is skipped.
            if (StringUtils.IsNullOrEmpty(eventText))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_EVENT_TEXT_REQUIRED"), ValidationIssueSeverity.Error, "EventText");
            }
            else
            {
                result = await ValidateTemplatesAsync(result, args, eventText, "EventText", cancellation);
            }

            // Validate the event type id
            if (args.Configuration.TryGetValue("EventTypeID", out eventText))
            {
                result = this.ValidateForNumericValue(result, args, eventText, "EventTypeID");
            }

            return result;
        }
    }

}
