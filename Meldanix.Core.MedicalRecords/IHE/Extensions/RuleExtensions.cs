using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using System;
using System.Text;

namespace Meldanix.Core.MedicalRecords.IHE.Extensions
{
    public static class RuleExtensions
    {
        /// <summary>
        /// Returns a string that represents the full rule.
        /// </summary>
        /// <param name="rule">The <see cref="IRuleIdentity" /> to output.</param>
        /// <returns>A formatted string that represents the rule.</returns>
        public static string ToRuleString(this IRuleIdentity rule)
        {
            // Invariant culture keeps the numbers free of locale-specific formatting in log text.
            // The string ends with a trailing space.
            return FormattableString.Invariant($"Rule with ID: {rule.ID}, Community ID: {rule.CommunityID}, Attribute ID: {rule.AttributeID}, Rule Set ID: {rule.RuleSetID} ");
        }

        /// <summary>
        /// Returns a string that represents the short data of the rule.
        /// </summary>
        /// <param name="rule">The <see cref="IRuleData" />.</param>
        /// <returns>A formatted string representing the rule.</returns>
        private static string ToRuleString(this IRuleData rule)
        {
            // The cast picks the IRuleIdentity overload; without it the call would resolve to this
            // same method and recurse without end.
            var ruleString = ((IRuleIdentity)rule).ToRuleString();

            return FormattableString.Invariant($"{ruleString}, MethodType: {rule.MethodType}, Cardinality: {rule.Cardinality} ");
        }

        /// <summary>
        /// Returns a string that represents the full rule.
        /// </summary>
        /// <param name="rule">The <see cref="IRule" />.</param>
        /// <returns>A formatted string.</returns>
        public static string ToLongString(this IRule rule)
        {
            try
            {
                // The cast to IRuleData throws if the rule does not implement it; the catch turns
                // that into an empty string.
                return ((IRuleData)rule).ToRuleString();
            }
            catch
            {
                // Any failure gives an empty string, so these formatting helpers never throw into
                // the logging code that calls them.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a string that represents the minimal rule.
        /// </summary>
        /// <param name="rule">The <see cref="IRule" />.</param>
        /// <returns>A formatted string.</returns>
        public static string ToShortString(this IRule rule)
        {
            try
            {
                // The cast picks the IRuleIdentity formatter; a rule that does not implement it
                // gives an empty string.
                return ((IRuleIdentity)rule).ToRuleString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a string that represents the full rule value.
        /// </summary>
        /// <param name="ruleValue">The <see cref="IRuleValue" />.</param>
        /// <returns>A formatted string.</returns>
        public static string ToLongString(this IRuleValue ruleValue)
        {
            try
            {
                // A null Rule gives a NullReferenceException, which the catch turns into an empty
                // string.
                return FormattableString.Invariant($"Rule value: [{ruleValue.Value}] for {ruleValue.Rule.ToLongString()}");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a string that represents the minimal rule value.
        /// </summary>
        /// <param name="ruleValue">The <see cref="IRuleValue" />.</param>
        /// <returns>A formatted string.</returns>
        public static string ToShortString(this IRuleValue ruleValue)
        {
            try
            {
                return FormattableString.Invariant($"Found value: [{ruleValue.Value}] for {ruleValue.Rule.ToShortString()}");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a string that represents the rules within the <see cref="ILocationRuleSet" />.
        /// </summary>
        /// <param name="ruleSet">The <see cref="ILocationRuleSet" />.</param>
        /// <returns>A formatted string.</returns>
        public static string ToRuleSetString(this ILocationRuleSet ruleSet)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // The parent is written with Append and each child with AppendLine, so the first
                // child follows the parent on the same line.
                sb.Append(FormattableString.Invariant($"Parent {ruleSet.DefaultRule.ToShortString()}"));

                foreach (var childRule in ruleSet.ChildRules)
                {
                    sb.AppendLine(FormattableString.Invariant($" - With child rule: {childRule.ToShortString()}"));
                }

                return sb.ToString();
            }
            catch
            {
                // If the default rule or the child list throws, the whole text is dropped rather
                // than returning partial output.
                return string.Empty;
            }
        }
    }
}
