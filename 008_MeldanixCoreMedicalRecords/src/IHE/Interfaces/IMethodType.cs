namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Flags that classify how a rule produces its value.
    /// </summary>
    public interface IMethodType
    {
        bool IsDefaultRule { get; }
        bool IsStaticCodedValueDefaultRule { get; }
        bool IsDocumentTypeCodedValueDefaultRule { get; }
        bool IsCodeRule { get; }
        bool IsCodingSchemeRule { get; }
        bool IsDisplayNameRule { get; }
        bool IsStaticAttributeRule { get; }
        bool IsTemplateRule { get; }
        bool IsCodedValueMapDefaultRule { get; }
    }
}
