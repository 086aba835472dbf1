namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Links a field group to its template.
    /// </summary>
    public interface IFieldGroup
    {
        long GroupID { get; }
        long TemplateID { get; }
    }
}
