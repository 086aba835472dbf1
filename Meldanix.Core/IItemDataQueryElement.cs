using Meldanix.Data.StaticQuery;

namespace Meldanix.Core
{
    /// <summary>
    /// Query element that can be narrowed by document type or by document type group.
    /// </summary>
    public interface IItemDataQueryElement: IQueryElement, System.ICloneable
    {
        /// <summary>
        /// Restricts search to a single document type
        /// </summary>
        void AddDocumentType(DocumentType docType);

        /// <summary>
        /// Restricts search to a list of document type groups
        /// </summary>
        void AddDocumentTypeGroups(DocumentTypeGroupList groups);
    }
}
