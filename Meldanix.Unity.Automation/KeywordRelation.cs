namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// How a keyword of an automation query joins the next one. The numbers are those of
    /// <see cref="Meldanix.Canvas.Automation.KeywordConstraint.ConnectorValue"/>, to which each is mapped.
    /// </summary>
    public enum KeywordRelation
    {
        And = 0,
        Or = 1,
        XOr = 2
    }
}
