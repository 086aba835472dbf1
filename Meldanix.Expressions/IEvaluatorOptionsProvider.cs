namespace Meldanix.Expressions
{
    public interface IEvaluatorOptionsProvider
    {
        /// <summary>
        /// New options that the caller may change before creating an evaluator.
        /// </summary>
        EvaluatorOptions CreateEvaluatorOptions();

        /// <summary>
        /// The shared read-only default options.
        /// </summary>
        EvaluatorOptions GetDefaultEvaluatorOptions();
    }
}
