using System.Linq;
using System.Web;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes
{
    /// <summary>
    /// SetRequired operation type resolver / scripter
    /// </summary>
    internal class SetRequiredResolver : IOperationTypeResolver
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
            // "value" must be a boxed bool; lowercasing turns it into a JavaScript literal.
            bool required = (bool)properties["value"];
            string requiredString = required.ToString().ToLower();
            string targetJavascript = string.Empty;
            // One Required assignment per target field, in list order.
            foreach (string targetID in targetIDs)
            {
                IComponent targetComponent = resolver.GetComponent(targetID);
                string targetName = "'" + HttpUtility.JavaScriptStringEncode(targetComponent.Name) + "'";
                targetJavascript += $"Screen.CurrentView.Fields({targetName}).Required = {requiredString};";
            }

            return targetJavascript;
        }
    }
}
