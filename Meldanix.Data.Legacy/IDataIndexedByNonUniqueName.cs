namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A data object that DataObjectListBase&lt;T&gt; indexes by a name several items can share
    /// (Find(string) prefers the IsDefault one, FindAll(string)). The lists find it by this
    /// interface's name and read it through ICoreObjectIndexedByNonUniqueName.
    /// </summary>
    public interface IDataIndexedByNonUniqueName : Meldanix.ICoreObjectIndexedByNonUniqueName
    {
    }
}
