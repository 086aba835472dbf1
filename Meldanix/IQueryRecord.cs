namespace Meldanix
{
    /// <summary>
    /// A keyword record that a query matches as one group.
    /// </summary>
    public interface IQueryRecord
    {
    }
}
