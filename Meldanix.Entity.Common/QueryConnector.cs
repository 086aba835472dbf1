namespace Meldanix.Entity.Common
{
    /// <summary>
    /// How a query constraint joins the one before it; the first constraint has none.
    /// </summary>
    public enum QueryConnector
    {
        None = 0,
        And = 1,
        Or = 2
    }
}
