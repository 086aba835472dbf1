/*
 * Declares data-source-scoped reads of document type associations: by ID, all of them, or filtered
 * by filter, class, class and AssociationType, or application.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IDocTypeAssociationProvider : IProviderBase
    {
        IDocTypeAssociation FromID(string dataSourceName, long docTypeAssociationID);
        ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociations(string dataSourceName);
        ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForFilter(string dataSourceName, long filterID);
        ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForClass(string dataSourceName, long classID);
        ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForClassAndType(string dataSourceName, long classID, AssociationType associationType);
        /// <summary>
        /// Needs extendsClassID and ClassFlags in addition to the class ID, like the matching
        /// folder query.
        /// </summary>
        ICoreObjectList<IDocTypeAssociation> GetInheritedFormDocTypeAssociationsForClass(string dataSourceName, long classID, long extendsClassID, ClassFlags flags);
        ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForApplication(string dataSourceName, long applicationID);
        /// <summary>
        /// docTypeID is optional and is 0 when omitted.
        /// </summary>
        ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsByAssociationType(string dataSourceName, AssociationType assocType, long docTypeID = 0);
    }
}
