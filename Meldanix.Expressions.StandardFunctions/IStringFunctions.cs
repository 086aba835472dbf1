/*
 * Twenty-eight string functions share one shape: the evaluate context first, then the argument
 * values as an object array, with an object as the result. This is the shape of
 * ILanguageFunction.Invoke, so one implementing object can back the language's functions and can
 * also be called from outside an expression with values already computed.
 */
namespace Meldanix.Expressions.StandardFunctions
{
    /// <summary>
    /// The standard string functions of the expression language, for callers outside the language.
    /// </summary>
    public interface IStringFunctions
    {
        object Append(IEvaluateContext context, object[] args);

        object Capitalize(IEvaluateContext context, object[] args);

        object CapitalizeWords(IEvaluateContext context, object[] args);

        object Captures(IEvaluateContext context, object[] args);

        object CombineArray(IEvaluateContext context, object[] args);

        object EscapeRegex(IEvaluateContext context, object[] args);

        object Format(IEvaluateContext context, object[] args);

        object FormatEx(IEvaluateContext context, object[] args);

        object InStr(IEvaluateContext context, object[] args);

        object InStrRev(IEvaluateContext context, object[] args);

        object IsMatch(IEvaluateContext context, object[] args);

        object LCase(IEvaluateContext context, object[] args);

        object Left(IEvaluateContext context, object[] args);

        object Len(IEvaluateContext context, object[] args);

        object LTrim(IEvaluateContext context, object[] args);

        object Match(IEvaluateContext context, object[] args);

        object Matches(IEvaluateContext context, object[] args);

        object Mid(IEvaluateContext context, object[] args);

        object PadLeft(IEvaluateContext context, object[] args);

        object PadRight(IEvaluateContext context, object[] args);

        object Prepend(IEvaluateContext context, object[] args);

        object Replace(IEvaluateContext context, object[] args);

        object Right(IEvaluateContext context, object[] args);

        object RTrim(IEvaluateContext context, object[] args);

        object Split(IEvaluateContext context, object[] args);

        /// <summary>
        /// Inside a class that implements this member, the simple name String finds this method
        /// before the System.String type, so code there uses the string keyword to reach the type.
        /// </summary>
        object String(IEvaluateContext context, object[] args);

        object Trim(IEvaluateContext context, object[] args);

        object UCase(IEvaluateContext context, object[] args);
    }
}
