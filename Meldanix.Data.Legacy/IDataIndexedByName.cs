namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A data object that DataObjectListBase&lt;T&gt; indexes by its unique name (Find(string), SortByName).
    /// The lists read the name through ICoreObjectIndexedByName.
    /// </summary>
    public interface IDataIndexedByName : Meldanix.ICoreObjectIndexedByName
    {
    }
}
