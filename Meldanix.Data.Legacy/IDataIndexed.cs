namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Marks a data object that data object lists can look up; IDataIndexedById and
    /// IDataIndexedByName give the keys. Repository items take it as an ICoreObjectIndexed.
    /// </summary>
    public interface IDataIndexed : Meldanix.ICoreObjectIndexed
    {
    }
}
