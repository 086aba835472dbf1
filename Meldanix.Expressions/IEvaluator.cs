/*
 * Runs expression text of one language and exposes the language, definition, options and
 * VariantAPI it runs with. Test takes an ITestContext of variable values. The CreateTestContext
 * overloads build one from expression text, from a list of variables, or from text together with
 * another context.
 */
using System.Collections.Generic;

namespace Meldanix.Expressions
{
    /// <summary>
    /// Evaluates, tests and validates expressions of one language.
    /// </summary>
    public interface IEvaluator
    {
        ILanguage Language { get; }

        IReadOnlyLanguageDefinition LanguageDefinition { get; }

        EvaluatorOptions Options { get; }

        IVariantAPI VariantAPI { get; }

        object Evaluate(string expression);

        /// <summary>
        /// The contexts passed here are the module contexts that functions and variables reach
        /// through IEvaluateContext.GetContext.
        /// </summary>
        object Evaluate(string expression, IEnumerable<IModuleEvaluateContext> contextList);

        object Evaluate(string expression, IModuleEvaluateContext context);

        object Test(string expression, ITestContext testContext);

        object Test(string expression, ITestContext testContext, IEnumerable<IModuleEvaluateContext> contextList);

        object Test(string expression, ITrace trace, ITestContext testContext, IEnumerable<IModuleEvaluateContext> contextList);

        bool Validate(string expression, out IValidateResults results);

        ITestContext CreateTestContext(string expression);

        ITestContext CreateTestContext(IEnumerable<ITestVariable> variables);

        ITestContext CreateTestContext(string expression, ITestContext inheritVariableValuesFromContext);

        IVariableToken[] GetVariablesUsedInExpression(string expression);
    }
}
