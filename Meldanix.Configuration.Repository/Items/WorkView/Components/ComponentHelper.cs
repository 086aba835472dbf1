using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Utility class with some helper functions for the WVD Componant
    /// </summary>
    public static class ComponentHelper
    {
        /// <summary>
        /// Validate the tab index is not out of bounds
        /// </summary>
        public static IValidationIssue ValidateTabIndex(long tabIndex)
        {
            // Valid range is -1 through 32767; for example -1 and 32767 pass while -2 and 32768
            // return an error issue.
            if (tabIndex < -1 || tabIndex > Int16.MaxValue)
            {
                return new ValidationIssueImpl(ValidationCategories.WVConfigurationIssue, Strings.GetString("STR_WVD_COMP_INVALID_TAB_INDEX", tabIndex), ValidationIssueSeverity.Error);
            }
            // Null means no validation issue.
            return null;
        }

        /// <summary>
        /// Validate that the preceding components 
        /// are allowed to be deleted.
        /// </summary>
        public static async Task<bool> IsTemplateReadyToDeleteAsync(WVTemplateComponent template, WVComponentBase componentToDelete)
        {
            List<WVComponentBase> PrecedingReferences = await template.GetComponentsPointingToThisTemplateAsync();
            // Remove the component about to be deleted
            PrecedingReferences.Remove(componentToDelete);
            return (PrecedingReferences.Count == 0);
        }
    }
}
