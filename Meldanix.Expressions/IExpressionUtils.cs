namespace Meldanix.Expressions
{
    /// <summary>
    /// Helpers for language extensions and function implementations.
    /// </summary>
    public interface IExpressionUtils
    {
        /// <summary>
        /// Adds each public method of <paramref name="functionImplementer"/> that carries a
        /// <see cref="Attributes.FunctionAttribute"/> to the definition as a function.
        /// </summary>
        void AddFunctions(ILanguageDefinition langDef, object functionImplementer);

        bool ConvertToBoolean(IEvaluateContext context, object value);

        string ConvertObjectValueToStringWithDataType(object value, bool encloseValueInSingleQuotes = true);

        void TraceFunctionCall(IEvaluateContext context, string functionName, object result, params object[] args);

        void TraceFunctionCallWithMessage(IEvaluateContext context, string functionName, string message, object result, params object[] args);

        object HandleArrayValue(object value);

        string BuildClassesRegexString(RegexClass includeClasses);

        string ConvertValueToDisplayString(object value);
    }
}
