/*
 * Internal contract that turns one rule-builder operation into JavaScript text, given its rule ID
 * and its properties and branches as name-to-object dictionaries.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.RuleBuilder
{
    internal interface IOperationTypeResolver
    {
        string GenerateJavaScriptForOperation(RuleBuilderResolver resolver, string ruleID, IDictionary<string, object> properties, IDictionary<string, object> branches);
    }
}
