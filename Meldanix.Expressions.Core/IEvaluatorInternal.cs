using System.Collections.Generic;

namespace Meldanix.Expressions.Core;

/// <summary>
/// internal evaluator interface required for testing parts
/// </summary>
internal interface IEvaluatorInternal : IEvaluator
{
    /// <summary>
    /// technically the behavior of this should be identical to IEvaluator.Evaluate.
    /// </summary>
    object Evaluate(EvaluatorMode mode, string expression, ITrace trace, IEnumerable<IModuleEvaluateContext> contextList);
}
