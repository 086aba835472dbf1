/*
 * Declares how a rule builder rule, or one operation inside it, is turned into JavaScript text,
 * with each identified by string id. It also declares lookups of components and constraint sets,
 * and the heading name for a constraint.
 */
using Meldanix;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.RuleBuilder;
using Meldanix.WorkView.Solutions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;

namespace Meldanix.WorkView.RuleBuilder
{
    /// <summary>
    /// The members of RuleBuilderResolver that its callers use.
    /// </summary>
    public interface IRuleBuilderResolver
    {
        string GenerateJavaScriptForRuleId(string ruleID);
        string GenerateJavaScriptForOperation(string ruleID, string operationID);
        IComponent GetComponent(string componentID);
        IConstraintSet GetConstraintSetFromId(long constraintSetId);
        string GetFilterViewAttributeHeadingName(IConstraint constraint);
    }
}
