namespace Meldanix.Expressions
{
    /// <summary>
    /// Calls a language function.
    /// </summary>
    public delegate object CallLanguageFunctionDelegate(IEvaluateContext context, string functionName, object[] args);
}
