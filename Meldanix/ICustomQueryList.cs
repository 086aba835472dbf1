namespace Meldanix
{
    /// <summary>
    /// A list of custom queries.
    /// </summary>
    public interface ICustomQueryList
    {
    }
}
