namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Kinds of ebRIM identifiable object; None is 0, the value an unset IdentifiableType holds.
    /// </summary>
    public enum EBXmlIdentifiableType
    {
        None,
        Association,
        Classification,
        ExtrinsicObject,
        RegistryPackage,
        AssociationType,
        RegistryPackageType,
        ExtrinsicObjectType,
        ClassificationType
    }
}
