/*
 * Validates the action's configuration and reports which suspended task types it can cause.
 * ValidateAsync requires at least one of three things: display of the new object, copying of
 * common attribute values, or a non-empty Attributes node whose Attribute setters the base class
 * then checks. If none is present, it adds an error. It then passes the result to the base
 * application and class check. GetSuspendedTaskTypesImplAsync returns DisplayForAction only when
 * DisplayNewObject is set.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    class ValidationService : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            bool isValidAttributeSetting = false;
            if (StringUtils.IsNotNullOrEmpty(args.Configuration.Xml))
            {
                XmlDocument xmlDocument = new XmlDocument() { XmlResolver = null };
                SecureXmlDocument.SecureLoadXml(xmlDocument, args.Configuration.Xml);

                XmlNode attributesNode = xmlDocument.SelectSingleNode("/Config/Settings/Attributes");

                //First, check that we at least populated something.
                if (attributesNode != null && attributesNode.HasChildNodes)
                {
                    // The flag becomes true whenever the node has child nodes, whatever issues the
                    // setter check adds to result.
                    result = await ValidateForAttributeSettersAsync(result, args, "/Config/Settings/Attributes/Attribute", cancellation);
                    isValidAttributeSetting = true;
                }
            }

            // Displaying the new object, copying common attributes or attribute setters must be selected.
            bool displayNewObject = false;
            // The results of TryGetValue are not checked; each flag is whatever the out parameter
            // holds afterwards.
            args.Configuration.TryGetValue("DisplayNewObject", out displayNewObject);
            bool copyCommonAttributeValues = false;
            args.Configuration.TryGetValue("CopyCommonAttributeValues", out copyCommonAttributeValues);
            // For example, DisplayNewObject false, CopyCommonAttributeValues false and a missing
            // or empty Attributes node add one error on Attributes. Setting any one of the three
            // avoids it.
            if (!displayNewObject && !copyCommonAttributeValues && !isValidAttributeSetting)
            {
                result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
                    Meldanix.Localization.Strings.GetString("STR_WV_ATTRIBS_COPY_BLANK_REQUIRED"),
                    ValidationIssueSeverity.Error, "Attributes");
            }

            // The method returns whatever ValidateForApplicationClass returns, with true as its
            // last argument, rather than result itself.
            return ValidateForApplicationClass(result, args, true);
        }

        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var suspendedTaskTypes = new List<SuspendedTaskType>();
            bool displayNewObject = false;
            args.Configuration.TryGetValue("DisplayNewObject", out displayNewObject);
            if (displayNewObject)
            {
                // DisplayForAction matches the SuspendedTaskType attribute on this action's
                // Service class.
                suspendedTaskTypes.Add(Meldanix.Workflow.Tasks.SuspendedTaskType.DisplayForAction);
            }

            return Task.FromResult<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>>(suspendedTaskTypes);
        }
    }
}
