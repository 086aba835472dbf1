using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Meldanix.WorkView.Core.Extensions;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes
{
    /// <summary>
    /// ConstrainFilter operation type resolver / scripter
    /// </summary>
    internal class ConstrainFilterResolver : IOperationTypeResolver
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
            if (properties.Any(o => o.Value == null) ||
                properties["target"] == null || properties["constraint"] == null)
                return string.Empty;

            // "constraint" must be a string of digits; other text makes Convert.ToInt64 throw.
            string targetID = (string)properties["target"];
            long constraintSetID = System.Convert.ToInt64((string)properties["constraint"]);
            IComponent targetComponent = resolver.GetComponent(targetID);

            // Build javascript
            string targetJavascript = "'" + HttpUtility.JavaScriptStringEncode(targetComponent.Name) + "'";
            // The emitted script clears existing constraints first, so the filter ends up with
            // exactly this set's constraints.
            IConstraintSet constraintSet = resolver.GetConstraintSetFromId(constraintSetID);
            string targetFilterJavascript = $"Screen.CurrentView.Filters({targetJavascript})";
            StringBuilder sb = new StringBuilder();
            sb.Append(targetFilterJavascript + ".ClearConstraints();");
            foreach (var constraint in constraintSet.Constraints)
            {
                // Each constraint becomes one AddConstraint call in set order; the heading name and
                // the value are escaped, the flags are inserted as they come.
                string filterAttributeName = resolver.GetFilterViewAttributeHeadingName(constraint);
                sb.Append(targetFilterJavascript +
                    $".AddConstraint('{HttpUtility.JavaScriptStringEncode(filterAttributeName)}', " +
                    $"'{constraint.Operator.ToSQLString()}', " +
                    $"'{HttpUtility.JavaScriptStringEncode(System.Convert.ToString(constraint.AttributeValue))}', " +
                    $"'{constraint.ConnectorFlags.ToSQLString()}', " +
                    $"'{constraint.GroupingFlags.ToSQLString()}');");
            }
            // Refresh comes last so the filter reloads once with all constraints applied.
            sb.Append(targetFilterJavascript + ".Refresh();");
            return sb.ToString();
        }
    }
}
