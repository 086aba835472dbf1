/*
 * Validates a multiple-property-values task by reporting one error, tied to PropertyNames, when
 * its XML is missing, equals the default property XML, or lacks a Properties element.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    internal class ValidationService
        : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            Guard.VerifyArgumentNotNull(args, nameof(args));

            IValidationResult result = Create<IValidationResult>();

            string xml = args.Configuration.Xml;
            string defaultXML = XMLPropertyConfig.DEFAULT_XML;

            // Null is tested first so Contains is never called on null. Contains looks for the
            // exact text "<Properties>", so a Properties element written with attributes or as an
            // empty element is reported as well.
            if (xml == null
                || xml == defaultXML
                || !xml.Contains("<Properties>"))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_PROPERTY_NAMES_CONFIGURED"), ValidationIssueSeverity.Error, "PropertyNames");
            }

            return Task.FromResult(result);
        }
    }
}
