namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>An XML attribute of an ebRIM element.</summary>
    public interface IXmlAttribute
    {
        string Name { get; }

        string Value { get; }
    }
}
