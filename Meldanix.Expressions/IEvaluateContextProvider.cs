using System.Collections.Generic;

namespace Meldanix.Expressions
{
    /// <summary>
    /// Creates evaluate contexts for components that call language functions outside an evaluator.
    /// </summary>
    public interface IEvaluateContextProvider
    {
        IEvaluateContext CreateEvalatorContextForExternalComponent(EvaluatorMode mode, TraceDelegate fnTrace);

        IEvaluateContext CreateEvalatorContextForExternalComponent(EvaluatorMode mode, IEnumerable<IModuleEvaluateContext> moduleContextList, TraceDelegate fnTrace);
    }
}
