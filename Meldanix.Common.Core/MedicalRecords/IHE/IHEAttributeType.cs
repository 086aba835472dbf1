/*
 * Kinds of IHE attribute and data type. Members take implicit values by position, from
 * XmlAttribute as 0 to ST as 19.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum IHEAttributeType
    {
        XmlAttribute,
        ClassificationType,
        ExternalIdentifier,
        Slot,
        Name,
        Description,
        Object_Name,
        Object_Description,
        Attribute,
        ClassificationElement,
        ExternalIdentifierElement,
        Coded,
        ExtrinsicObject,
        RegistryPackage,
        Association,
        MXP,
        OID,
        CX,
        TS,
        ST
    }
}
