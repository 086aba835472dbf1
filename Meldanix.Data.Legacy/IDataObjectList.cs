namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A list of data objects that the legacy loaders can fill.
    /// </summary>
    public interface IDataObjectList
    {
    }
}
