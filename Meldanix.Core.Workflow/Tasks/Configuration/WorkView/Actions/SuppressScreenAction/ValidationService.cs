/*
 * Validates a suppress-screen-action configuration. The base class checks the application and
 * class first. Then the XML must have at least one child under /Config/Settings/ScreenActions;
 * otherwise a "screen actions required" issue is added against "Attributes". A null or empty XML
 * gets that same issue.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction;
using Meldanix.Localization;
using Meldanix.Configuration.Repository;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction {
    class ValidationService : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult validationResult = Create<IValidationResult>();
            validationResult = ValidateForApplicationClass(validationResult, args, false);

            if (StringUtils.IsNotNullOrEmpty(args.Configuration.Xml))
            {
                // With no resolver, loading does not fetch external DTDs or entities.
                XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
                SecureXmlDocument.SecureLoadXml(xmlDoc, args.Configuration.Xml);

                XmlNode screenActionNode = xmlDoc.SelectSingleNode("/Config/Settings/ScreenActions");

                // Example: XML written by Configuration for an empty list holds an empty
                // ScreenActions element with no children, so this issue is added.
                if (screenActionNode == null || !screenActionNode.HasChildNodes)
                {
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, 
                        Strings.GetString("STR_WV_SCREENACTIONS_REQUIRED"), ValidationIssueSeverity.None, "Attributes");
                }
            }
            else
            {
                validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, 
                    Strings.GetString("STR_WV_SCREENACTIONS_REQUIRED"), ValidationIssueSeverity.None, "Attributes");
            }


            // The validation is synchronous, so a completed task is returned.
            return Task.FromResult(validationResult);
        }
    }
}
