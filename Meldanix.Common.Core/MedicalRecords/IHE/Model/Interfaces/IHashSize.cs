namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>The hash and size of a document's content, as IHE metadata carries them.</summary>
    public interface IHashSize
    {
        string Hash { get; }

        long Size { get; }
    }
}
