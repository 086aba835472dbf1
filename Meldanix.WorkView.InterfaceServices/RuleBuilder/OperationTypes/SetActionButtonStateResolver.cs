/*
 * Scripts a button-state change by emitting one assignment on Screen.CurrentView.Buttons for each
 * target component, setting Hidden, Collapse or Disable according to the chosen state. Any null
 * property makes it return an empty string, and the statements for several targets are joined in
 * list order.
 */
using System.Linq;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes
{
    /// <summary>
    /// SetActionButtonState operation type resolver / scripter
    /// </summary>
    internal class SetActionButtonStateResolver : IOperationTypeResolver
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
            string state = properties["state"].ToString();
            string stateProperty = string.Empty;
            // hide and show set Hidden, collapse and expand set Collapse, and disable and enable
            // set Disable. For state disable on a button named Submit, the output is
            // Screen.CurrentView.Buttons('Submit').Disable = true;.
            switch (state)
            {
                case "hide":
                    stateProperty = "Hidden = true";
                    break;
                case "show":
                    stateProperty = "Hidden = false";
                    break;
                case "collapse":
                    stateProperty = "Collapse = true";
                    break;
                case "expand":
                    stateProperty = "Collapse = false";
                    break;
                case "disable":
                    stateProperty = "Disable = true";
                    break;
                case "enable":
                    stateProperty = "Disable = false";
                    break;
            }

            string targetJavascript = string.Empty;
            // Each target entry is cast to string, so a non-string ID throws, and an empty target
            // list returns an empty string.
            foreach (string targetID in targetIDs)
            {
                IComponent targetComponent = resolver.GetComponent(targetID);
                // The component name is escaped and single-quoted before it is used as the button
                // key.
                string targetName = "'" + HttpUtility.JavaScriptStringEncode(targetComponent.Name) + "'";
                targetJavascript += $"Screen.CurrentView.Buttons({targetName}).{stateProperty};";
            }

            return targetJavascript;
        }
    }
}
