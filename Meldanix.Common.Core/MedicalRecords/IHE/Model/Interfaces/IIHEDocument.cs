namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    public enum IIHEDocument
    {

    }
}
