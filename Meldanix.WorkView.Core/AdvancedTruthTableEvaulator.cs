using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Evaluates Truth Table constraints group into a single expression, handling all special wvGroupings
    /// </summary>
    public class AdvancedTruthTableEvaulator
    {
        /// <summary>
        /// List of valid expressions that will evlauate to true or false
        /// </summary>
        private static Dictionary<string, string> _validExpressions;

        /// <summary>
        /// Build the inital list of valid Truth Table expressions
        /// </summary>
        static AdvancedTruthTableEvaulator()
        {
            // Rewrite table used by Evaluate: each key is replaced by its value until a lone True
            // or False is left. Keys must use the exact casing of bool.TrueString and
            // bool.FalseString ("True"/"False"), since matching is an ordinal substring search.
            _validExpressions = new Dictionary<string, string>();
            _validExpressions.Add("(False)", bool.FalseString);
            _validExpressions.Add("(True)", bool.TrueString);
            _validExpressions.Add(bool.FalseString + "&&" + bool.FalseString, bool.FalseString);
            _validExpressions.Add(bool.FalseString + "&&" + bool.TrueString, bool.FalseString);
            _validExpressions.Add(bool.TrueString + "&&" + bool.FalseString, bool.FalseString);
            _validExpressions.Add(bool.TrueString + "&&" + bool.TrueString, bool.TrueString);
            _validExpressions.Add(bool.FalseString + "||" + bool.FalseString, bool.FalseString);
            _validExpressions.Add(bool.FalseString + "||" + bool.TrueString, bool.TrueString);
            _validExpressions.Add(bool.TrueString + "||" + bool.FalseString, bool.TrueString);
            _validExpressions.Add(bool.TrueString + "||" + bool.TrueString, bool.TrueString);
        }

        /// <summary>
        /// Evaluates an expression thought the Truth Table process.
        /// </summary>
        /// <param name="expression">Expression to evaluate</param>
        /// <returns></returns>
        public static TruthTableResult Evaluate(string expression)
        {
            if (expression == null)
                return TruthTableResult.Error;

            // Loop ends only when the whole string is exactly "True" or "False"; "(True)" or
            // "True&&True" still needs another pass.
            while (string.Compare(expression, bool.TrueString) != 0 && string.Compare(expression, bool.FalseString) != 0)
            {
                bool contains_grouping = false;
                // One pass applies every rule in dictionary order. For example,
                // "(True&&False)||True" becomes "(False)||True" and then "False||True", then the
                // next pass gives "True".
                foreach (var valid_expression in _validExpressions.Keys)
                {
                    if (expression.Contains(valid_expression))
                    {
                        // Replace rewrites every occurrence at once and works left to right with
                        // no precedence. "True||False&&False" first becomes "True||False" and then
                        // "True", not the strict left-to-right result.
                        expression = expression.Replace(valid_expression, _validExpressions[valid_expression]);
                        contains_grouping = true;
                    }
                }

                // no grouping left to evaluate
                if (!contains_grouping)
                    return TruthTableResult.Error;
            }

            // Only "True" or "False" can reach here, so Convert.ToBoolean cannot throw.
            if (Convert.ToBoolean(expression))
                return TruthTableResult.Exists;

            return TruthTableResult.NotExist;
        }

        /// <summary>
        /// For Secrutiy purposes, evaluate list of constraints are a given object
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvObject"></param>
        /// <param name="constraints"></param>
        /// <returns></returns>
        public static TruthTableResult EvaluateConstraintsForObject(ISession session, IObject wvObject, IReadOnlyList<ITruthTableConstraint> constraints, Meldanix.WorkView.Internal.IMacroStringManager macroMgr)
        {
            StringBuilder expression = new StringBuilder(100);
            int i = 0;
            foreach (var constraint in constraints)
            {
                // DataAddress on the evaluated object gives the left side of the comparison; the
                // result may be null.
                var attrValue = wvObject.GetAttributeValue(constraint.DataAddress);
                string constraintAttributeValue = constraint.AttributeValue;
                // A value written as "~[address]" takes the current value of another attribute on
                // the same object. Substring drops the leading "~[" and the final character. A
                // missing correlated value compares as an empty string.
                if (constraintAttributeValue.StartsWith("~["))
                {
                    // value corrleated to value of another attribute
                    string attrAddr = constraintAttributeValue.Substring(2, constraintAttributeValue.Length - 3);
                    var correlatedVal = wvObject.GetAttributeValue(attrAddr);
                    constraintAttributeValue = correlatedVal == null ? "" : correlatedVal.Value;
                }
                else
                {
                    // new, which is applicable for all other comparisons
                    constraintAttributeValue = macroMgr.ResolveMacros(constraintAttributeValue);
                }

                // chop off time stamp is EQUAL comparison only because, users cannot enter time, so compare just on date
                if (attrValue != null && attrValue.Attribute != null && attrValue.Attribute.Type == AttributeType.Date &&
                    constraintAttributeValue.IndexOf(' ') > 0 && constraint.AttributeValue.ToUpperInvariant().StartsWith("%D"))
                    constraintAttributeValue = WorkViewUtility.RemoveTimeStampFromDateString(constraintAttributeValue);

                // Each constraint becomes one literal, True or False, so the expression string
                // holds only literals, parentheses and connectors.
                bool preds_match = WorkViewUtility.CompareAttributeValue(attrValue, constraint.Operator, constraintAttributeValue);
                // A constraint carries either a left or a right parenthesis, never both, because
                // each flag is tested with equality.
                if (constraint.GroupingFlags == wvGrouping.LeftParens)
                    expression.Append("(");
                if (preds_match)
                    expression.Append(bool.TrueString);
                else
                    expression.Append(bool.FalseString);
                if (constraint.GroupingFlags == wvGrouping.RightParens)
                    expression.Append(")");

                // only put a connector after expression which it means all but last
                if (i++ != constraints.Count - 1)
                {
                    // Any connector other than AND is written as OR.
                    if (constraint.ConnectorFlags == wvConnector.AndConnector)
                        expression.Append("&&");
                    else
                        expression.Append("||");
                }
            }

            string expr = expression.ToString();
            // An empty constraint list would leave an empty string, which Evaluate would treat as
            // an Error. It returns Exists instead, so no constraints means no restriction.
            if (constraints.Count() > 0)
                return AdvancedTruthTableEvaulator.Evaluate(expr);

            return TruthTableResult.Exists;
        }

        /// <summary>
        /// For Secrutiy purposes, evaluate list of constraints are a given object
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvObject"></param>
        /// <param name="constraints"></param>
        /// <returns></returns>
        public static TruthTableResult EvaluateConstraintsForObject(ISession session, IFilter filter, IObject wvObject, Meldanix.WorkView.Internal.IMacroStringManager macroMgr)
        {
            // The filter itself is not null-checked here; only macroMgr is.
            Meldanix.Common.Guard.VerifyArgumentNotNull(macroMgr, "macroMgr");
            // The fixed constraints are evaluated in filter order, and that order decides where
            // the connectors and parentheses fall.
            return AdvancedTruthTableEvaulator.EvaluateConstraintsForObject(session, wvObject, filter.FixedConstraints.ToList(), macroMgr);
        }
    }
}
