namespace Meldanix.Expressions.StandardFunctions
{
    /// <summary>
    /// The standard conversion functions of the expression language, for callers outside the language.
    /// </summary>
    public interface IConversionFunctions
    {
        object CDate(IEvaluateContext context, object[] args);

        object CDbl(IEvaluateContext context, object[] args);

        object CDec(IEvaluateContext context, object[] args);

        object CInt(IEvaluateContext context, object[] args);

        object CLng(IEvaluateContext context, object[] args);

        object CStr(IEvaluateContext context, object[] args);
    }
}
