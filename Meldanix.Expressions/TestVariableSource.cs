namespace Meldanix.Expressions
{
    /// <summary>
    /// Where the value of a test variable came from.
    /// </summary>
    public enum TestVariableSource
    {
        Unknown,
        Resource,
        Client,
    }
}
