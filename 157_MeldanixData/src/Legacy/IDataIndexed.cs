namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Marks a data object that data object lists can look up; IDataIndexedById and
    /// IDataIndexedByName give the keys.
    /// </summary>
    public interface IDataIndexed
    {
    }
}
