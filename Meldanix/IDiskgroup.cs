namespace Meldanix
{
    /// <summary>
    /// A disk group: where documents' files are stored, found by its ID or name.
    /// </summary>
    public interface IDiskgroup : ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
    }
}
