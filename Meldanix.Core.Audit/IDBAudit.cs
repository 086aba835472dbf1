namespace Meldanix.Core.Audit
{
    /// <summary>
    /// An audit entry that writes itself to the database, whatever its table.
    /// </summary>
    public interface IDBAudit
    {
        void Save();
    }
}
