/*
 * Turns a field-comparison rule operation into a JavaScript if/else statement that tests a field
 * of the current view and then runs the scripts of either the then or the else operations. Both
 * branches are scripted by calling back into the RuleBuilderResolver for each operation ID, so
 * nested operations are expanded recursively. A missing target or operator, or a missing value for
 * a comparing operator, makes it return an empty string.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder.OperationTypes
{
    /// <summary>
    /// CompareFieldValue operation type resolver / scripter
    /// </summary>
    internal class CompareFieldValueResolver : IOperationTypeResolver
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
            if (properties["target"] == null ||
                properties["operator"] == null)
                return string.Empty;

            string whereOperator = properties["operator"].ToString();
            // An empty operator produces no script. IsEmpty, !IsEmpty, true and false need no
            // value, but any other operator needs one.
            if (string.IsNullOrEmpty(whereOperator))
                return string.Empty;
            else if (whereOperator != "!IsEmpty" &&
                whereOperator != "IsEmpty" &&
                whereOperator != "true" &&
                whereOperator != "false" &&
                properties["value"] == null)
                return string.Empty;

            string targetID = (string)properties["target"];
            IComponent targetComponent = resolver.GetComponent(targetID);
            // The component name is escaped and goes into the script between single quotes.
            string targetJavaScript = "'" + HttpUtility.JavaScriptStringEncode(targetComponent.Name) + "'";

            var thenOperations = branches["then"] as IDictionary<string, object>;
            var elseOperations = branches["else"] as IDictionary<string, object>;
            // Each branch's operation IDs come from the first element of its operationIds
            // enumerable, which is then iterated dynamically. The script for each ID is appended
            // in order, so an empty list gives an empty branch body.
            var thenOperationsIDs = EnumerableUtils.AsEnumerable<object>(thenOperations["operationIds"]).FirstOrDefault();
            var elseOperationsIDs = EnumerableUtils.AsEnumerable<object>(elseOperations["operationIds"]).FirstOrDefault();

            StringBuilder thenOperationsJavaScript = new StringBuilder();
            foreach (var s in (dynamic)thenOperationsIDs)
                thenOperationsJavaScript.Append(resolver.GenerateJavaScriptForOperation(ruleID, (string)s));

            StringBuilder elseOperationsJavaScript = new StringBuilder();
            foreach (var s in (dynamic)elseOperationsIDs)
                elseOperationsJavaScript.Append(resolver.GenerateJavaScriptForOperation(ruleID, (string)s));

            string condition;
            if (whereOperator == "IsEmpty" || whereOperator == "!IsEmpty")
            {
                // The field counts as empty when its value is undefined or null, has a length of
                // zero or less, or is 0 without HasValue. A field holding an empty string
                // therefore runs the then branch for IsEmpty.
                condition = $"Screen.CurrentView.Fields({targetJavaScript}).Value === undefined || Screen.CurrentView.Fields({targetJavaScript}).Value === null || (Screen.CurrentView.Fields({targetJavaScript}).Value).length <= 0" +
                    $"|| (Screen.CurrentView.Fields({targetJavaScript}).Value === 0 && !Screen.CurrentView.Fields({targetJavaScript}).HasValue)";
                // For !IsEmpty the same test is kept and the two branch bodies are swapped, so an
                // empty field runs the else operations.
                if (whereOperator == "IsEmpty")
                    return $"if ({condition}) {{ {thenOperationsJavaScript} }} else {{ {elseOperationsJavaScript} }}";
                else
                    return $"if ({condition}) {{ {elseOperationsJavaScript} }} else {{ {thenOperationsJavaScript} }}";  // invert the then/else for !IsEmpty
            }
            else if (whereOperator == "true" || whereOperator == "false")
            {
                // The operator itself, true or false, becomes the literal that the field value is
                // compared against with loose equality.
                return $"if (Screen.CurrentView.Fields({targetJavaScript}).Value == {whereOperator}) {{ {thenOperationsJavaScript} }} else {{ {elseOperationsJavaScript} }}";
            }

            // The value is always escaped and single-quoted, so it is compared as a JavaScript
            // string literal.
            string value = "'" + HttpUtility.JavaScriptStringEncode(properties["value"].ToString()) + "'";

            // Any other operator is inserted as given between the field value and the quoted
            // value. For operator == and value 5 on a component named Amount, the test reads
            // Screen.CurrentView.Fields('Amount').Value == '5'.
            return $"if (Screen.CurrentView.Fields({targetJavaScript}).Value {whereOperator} {value}) {{ {thenOperationsJavaScript} }} else {{ {elseOperationsJavaScript} }}";
        }
    }
}
