/*
 * Twelve numeric functions each take the evaluate context and an object array of argument values,
 * and return an object. Because the arguments arrive untyped, any numeric conversion happens
 * inside the implementation. The context's Evaluator exposes the VariantAPI that holds the
 * language's arithmetic and conversion rules.
 */
namespace Meldanix.Expressions.StandardFunctions
{
    /// <summary>
    /// The standard numeric functions of the expression language, for callers outside the language.
    /// </summary>
    public interface INumericFunctions
    {
        object Abs(IEvaluateContext context, object[] args);

        object Ceil(IEvaluateContext context, object[] args);

        object Floor(IEvaluateContext context, object[] args);

        object Max(IEvaluateContext context, object[] args);

        object Min(IEvaluateContext context, object[] args);

        object Pow(IEvaluateContext context, object[] args);

        object Rnd(IEvaluateContext context, object[] args);

        object RndInt(IEvaluateContext context, object[] args);

        object Round(IEvaluateContext context, object[] args);

        object Sqrt(IEvaluateContext context, object[] args);

        object Sum(IEvaluateContext context, object[] args);

        object Truncate(IEvaluateContext context, object[] args);
    }
}
