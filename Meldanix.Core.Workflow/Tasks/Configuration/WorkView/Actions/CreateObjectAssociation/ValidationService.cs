/*
 * Checks a create-object-association configuration and collects each problem as an error issue
 * instead of stopping at the first one. After the shared application and class check, it requires
 * a class, both related attributes and both source types. It then rejects configurations where
 * both sides use the same attribute, both use the current item, or both read from the same
 * property. Property names are demanded only for sides whose source type is PropertyValue.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    internal class ValidationService : WVValidationServiceBase
    {
        #region Constructors
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }
        #endregion //Constructors

        #region Types

        /// <summary>
        /// Kept in step with the copies in DependencyService and ConfigurationReportService.
        /// </summary>
        private enum ObjectSourceType
        {
            PropertyValue = 103,
            CurrentItem = 104
        }
        #endregion //Types

        #region Methods

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult retVal = Create<IValidationResult>();

            // Issues from the shared application and class check are kept, and the checks below
            // add to the same result.
            retVal = this.ValidateForApplicationClass(retVal, args, false);

            // The class must read as an item ID here, and the issue names it as the association
            // class.
            if (!args.Configuration.TryGetValue("ClassID", out ItemID classID))
            {
                retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "Association Class");
            }
            if (!args.Configuration.TryGetValue("FirstRelatedAttribute", out string relatedAttributeID1) || StringUtils.IsNullOrEmpty(relatedAttributeID1))
            {
                retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "FirstRelatedAttribute");
            }
            if (!args.Configuration.TryGetValue("SecondRelatedAttribute", out string relatedAttributeID2) || StringUtils.IsNullOrEmpty(relatedAttributeID2))
            {
                retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "SecondRelatedAttribute");
            }
            // Compared as strings: when both keys are absent, both values are null and compare
            // equal, so this issue is added alongside the two missing-attribute issues.
            if (relatedAttributeID1 == relatedAttributeID2)
            {
                retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ASSOCIATED_OBJECTS_CANNOT_BOTH_BE_SAME_ATTRIBUTE"), ValidationIssueSeverity.Error, "SecondRelatedAttribute");
            }

            if (!args.Configuration.TryGetValue("ID1SourceType", out long id1SourceType))
            {
                retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "ID1SourceType");
            }
            if (!args.Configuration.TryGetValue("ID2SourceType", out long id2SourceType))
            {
                retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "ID2SourceType");
            }

            // Only two CurrentItem sources (104) are rejected; two PropertyValue sources are
            // allowed but must use different property names, as checked below.
            if ((long)ObjectSourceType.CurrentItem == id1SourceType && id1SourceType == id2SourceType)
            {
                retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_SOURCE_TYPES_CANNOT_BOTH_BE_CURRENT_ITEM"), ValidationIssueSeverity.Error, "ID2SourceType");
            }

            // Holds the first side's property name for the comparison further down, and stays null
            // unless the first side is PropertyValue.
            string newObjectIDPropertyName = null;
            if (id1SourceType == (long)ObjectSourceType.PropertyValue)
            {
                if (!args.Configuration.TryGetValue("ID1FromPropertyName", out newObjectIDPropertyName))
                {
                    retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "ID1FromProperty");
                }
            }

            if (id2SourceType == (long)ObjectSourceType.PropertyValue)
            {
                if (!args.Configuration.TryGetValue("ID2FromPropertyName", out string objectIDPropertyName))
                {
                    retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "ID2FromProperty");
                }
                // The same-property check applies only when both sides are PropertyValue: for
                // example, both reading "OrderID" fails, while "OrderID" and "CustomerID" passes.
                if (id1SourceType == (long)ObjectSourceType.PropertyValue)
                {
                    if (newObjectIDPropertyName == objectIDPropertyName)
                    {
                        retVal.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_WV_SOURCE_TYPES_CANNOT_BOTH_BE_SAME_PROPERTY"), ValidationIssueSeverity.Error, "ID2FromProperty");
                    }
                }
            }

            // Validation runs synchronously, so the result is wrapped in a completed task.
            return Task.FromResult(retVal);
        }
        #endregion //Methods
    }
}
