/*
 * Eleven general functions share the signature of ILanguageFunction.Invoke. Code outside an
 * expression can call them directly with values already worked out and an evaluate context from an
 * IEvaluateContextProvider, and gets back an untyped result.
 */
namespace Meldanix.Expressions.StandardFunctions
{
    /// <summary>
    /// The standard general functions of the expression language, for callers outside the language.
    /// </summary>
    public interface IGeneralFunctions
    {
        object ArrayValue(IEvaluateContext context, object[] args);

        object IndexOf(IEvaluateContext context, object[] args);

        object ConvWildcardToRegEx(IEvaluateContext context, object[] args);

        object Count(IEvaluateContext context, object[] args);

        object Eval(IEvaluateContext context, object[] args);

        object GetSegment(IEvaluateContext context, object[] args);

        object IIf(IEvaluateContext context, object[] args);

        object IsNull(IEvaluateContext context, object[] args);

        object Sort(IEvaluateContext context, object[] args);

        object First(IEvaluateContext context, object[] args);

        object Last(IEvaluateContext context, object[] args);
    }
}
