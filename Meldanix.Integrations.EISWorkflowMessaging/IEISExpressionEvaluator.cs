namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// The result output can differ from inValue, so callers should read result rather than reuse
    /// the input. For a collection input, the return value depends on the individual element
    /// results, not on one overall expression result.
    /// </summary>
    public interface IEISExpressionEvaluator
    {
        /// <summary>
        /// Evaluates an expression and returns a result. Provides leniency for truthiness of expressions by only requiring
        /// a single false as opposed to all results being false as is traditionally the case for expressions.
        /// </summary>
        /// <param name="expression">Expression to evaluate</param>
        /// <param name="inValue">Input value(s) supplied to the expression</param>
        /// <param name="result">Output value from the expression, possibly different from inValues</param>
        /// <returns>true if expression is true, or at least one element of the inValue array is true if inValue is a collection</returns>
        bool EvaluateExpression(string expression, object inValue, out object result);
    }
}
