/*
 * Names the contexts an IHE attribute or ebRIM object can belong to. Members take implicit values
 * by position, with None as 0, so a RegistryObjectModel whose Context is never set reads as None.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum AttributeContextType
    {
        None,
        DocumentEntry,
        SubmissionSet,
        ExtrinsicObject,
        ExtrinsicObjectAttribute,
        SubmissionSetAttribute,
        FolderAttribute,
        AssociationAttribute,
        DocumentRelationshipAttribute,
        Document,
        DocumentRelationship,
        HasMember,
        Folder,
        Relationship,
        IheClassification,
        IheDocumentRelationship,
        Association,
        BindingObject,
        BindingObjectId,
        RimObject,
        RegistryPackage,
        Transaction
    }
}
