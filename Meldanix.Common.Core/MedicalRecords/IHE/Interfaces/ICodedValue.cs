namespace Meldanix.Common.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>A coded value of an IHE coded value set.</summary>
    public interface ICodedValue
    {
        long ID { get; }

        string CodeValue { get; }

        string CodingScheme { get; }

        string LocalizedValue { get; }

        long CodedValueSetID { get; }
    }
}
