namespace Meldanix.Expressions
{
    /// <summary>
    /// Gets the value of a language variable from the text that named it.
    /// </summary>
    public delegate object GetVariableValueDelegate(IEvaluateContext context, string variableName);
}
