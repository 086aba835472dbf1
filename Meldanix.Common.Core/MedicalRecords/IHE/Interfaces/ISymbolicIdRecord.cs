namespace Meldanix.Common.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>Pairs the symbolic ID a submission uses for an entry with the UUID given to the new entry.</summary>
    public interface ISymbolicIdRecord
    {
        string SymbolicId { get; }

        string NewEntryUUID { get; }
    }
}
