namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Operators of a keyword in an automation query. The numbers are those of
    /// <see cref="Meldanix.Canvas.Automation.KeywordConstraint.OperatorValue"/>, to which each is mapped.
    /// </summary>
    public enum KeywordOperator
    {
        Equal = 0,
        LessThan = 1,
        GreaterThan = 2,
        LessThanEqual = 3,
        GreaterThanEqual = 4,
        NotEqual = 5,
        Like = 6
    }
}
