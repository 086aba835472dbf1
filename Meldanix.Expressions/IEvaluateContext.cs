namespace Meldanix.Expressions
{
    /// <summary>
    /// The context of one evaluation, handed to every function and variable of the language.
    /// </summary>
    public interface IEvaluateContext
    {
        /// <summary>
        /// The evaluator that runs the expression.
        /// </summary>
        IEvaluator Evaluator { get; }

        /// <summary>
        /// The mode of the evaluation.
        /// </summary>
        EvaluatorMode Mode { get; }

        /// <summary>
        /// The language that defines the expression.
        /// </summary>
        ILanguage Language { get; }

        /// <summary>
        /// The language definition that defines the expression.
        /// </summary>
        IReadOnlyLanguageDefinition LanguageDefinition { get; }

        /// <summary>
        /// All additional module contexts that were passed in.
        /// </summary>
        IModuleEvaluateContext[] ModuleContexts { get; }

        /// <summary>
        /// The trace of the evaluation.
        /// </summary>
        ITrace Trace { get; }

        /// <summary>
        /// The expression text.
        /// </summary>
        string ExpressionText { get; }

        /// <summary>
        /// Gets the context of the given type, or null when none was passed in.
        /// </summary>
        T GetContext<T>() where T : IModuleEvaluateContext;
    }
}
