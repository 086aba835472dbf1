namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A data object that DataObjectListBase&lt;T&gt; indexes by ID (Find(long), ContainsID, SortByID).
    /// The lists read the ID through ICoreObjectIndexedById.
    /// </summary>
    public interface IDataIndexedById : Meldanix.ICoreObjectIndexedById
    {
    }
}
