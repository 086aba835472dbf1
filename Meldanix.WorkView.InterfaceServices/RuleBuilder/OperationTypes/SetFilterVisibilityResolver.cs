/*
 * Builds filter visibility script by writing one Hidden or Collapse assignment on
 * Screen.CurrentView.Filters for each target component. A null property yields an empty string, as
 * does an empty target list.
 */
using System.Linq;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes
{
    /// <summary>
    /// SetFilterVisibility operation type resolver / scripter
    /// </summary>
    internal class SetFilterVisibilityResolver : IOperationTypeResolver
    {
        /// <summary>
        /// Generate the javascript for the operation.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <param name="ruleID">The rule identifier.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="branches">The branches.</param>
        public string GenerateJavaScriptForOperation(RuleBuilderResolver resolver,
            string ruleID, IDictionary<string, object> properties,
            IDictionary<string, object> branches)
        {
            // Null checks
            if (properties.Any(property => property.Value == null))
                return string.Empty;

            var targetIDs = (List<object>)properties["target"];
            // The visibility value is cast directly to string rather than converted, so any other
            // type throws.
            string visibility = (string)properties["visibility"];
            string visibilityProperty = string.Empty;
            // hide gives Hidden = true, show Hidden = false, collapse Collapse = true and expand
            // Collapse = false. Two targets with hide therefore yield two statements, each ending
            // in .Hidden = true;.
            switch (visibility)
            {
                case "hide":
                    visibilityProperty = "Hidden = true";
                    break;
                case "show":
                    visibilityProperty = "Hidden = false";
                    break;
                case "collapse":
                    visibilityProperty = "Collapse = true";
                    break;
                case "expand":
                    visibilityProperty = "Collapse = false";
                    break;
            }

            string targetJavascript = string.Empty;
            // Target entries are cast to string one by one, and each resolved component name is
            // escaped and single-quoted before use.
            foreach (string targetID in targetIDs)
            {
                IComponent targetComponent = resolver.GetComponent(targetID);
                string targetName = "'" + HttpUtility.JavaScriptStringEncode(targetComponent.Name) + "'";
                targetJavascript += $"Screen.CurrentView.Filters({targetName}).{visibilityProperty};";
            }

            return targetJavascript;
        }
    }
}
