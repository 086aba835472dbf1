/*
 * Scripts read-only state for fields. Each target gets a ReadOnly assignment and a
 * ShowLookupButton assignment with the opposite value, so making a field read-only also hides its
 * lookup button. Any null property gives an empty string.
 */
using System.Linq;
using System.Web;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes
{
    /// <summary>
    /// SetReadonly operation type resolver / scripter
    /// </summary>
    internal class SetReadonlyResolver : IOperationTypeResolver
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
            bool readOnly = (bool)properties["value"];
            // bool.ToString yields True or False, and lowercasing turns these into the JavaScript
            // literals true and false.
            string readOnlyString = readOnly.ToString().ToLower();
            // For value true, the targets get ReadOnly = true and ShowLookupButton = false; for
            // value false, the reverse.
            string showLookupButton = (!readOnly).ToString().ToLower(); // reverse logic
            string targetJavascript = string.Empty;
            // Two statements are added per target in list order, and an empty target list returns
            // an empty string.
            foreach (string targetID in targetIDs)
            {
                IComponent targetComponent = resolver.GetComponent(targetID);
                string targetName = "'" + HttpUtility.JavaScriptStringEncode(targetComponent.Name) + "'";
                targetJavascript += $"Screen.CurrentView.Fields({targetName}).ReadOnly = {readOnlyString};";
                targetJavascript += $"Screen.CurrentView.Fields({targetName}).ShowLookupButton = {showLookupButton};";
            }

            return targetJavascript;
        }
    }
}
