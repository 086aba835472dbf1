using System.Collections.Generic;

namespace Meldanix.WorkView.UniversalDocument
{
    /// <summary>
    /// Interface for querying for Workview objects UD rows.
    /// </summary>
    public interface IUniversalDocumentQuery
    {
        ///<summary>
        /// Add a simple constraint to the query.
        ///</summary>
        ///<param name="keyName">The name of the key to use.</param>
        ///<param name="value">The value to constrain on.</param>
        ///<param name="operator">The operator to use for the constraint.</param>
        ///<param name="connector">The connector to use between this constraint and others.</param>
        void AddConstraint(string keyName, string value, wvOperator @operator, wvConnector connector = wvConnector.AndConnector);

        ///<param name="connector">The connector to use between this constraint and others.</param>
        void AddDocType(long docTypeID, wvConnector connector = wvConnector.AndConnector);

        /// <summary>
        /// Gets a collection of <see cref="IObjectDocument"/>.
        /// </summary>
        /// <returns>An <see cref="ICoreObjectList{T}">ICoreObjectList</see> 
        /// containing <see cref="IObjectDocument"/> items.</returns>
        ICoreObjectList<IObjectDocument> Execute();

        ///<param name="connector">The connector to use between this constraint and others.</param>
        void AddDocType(IDocumentType docType, wvConnector connector = wvConnector.AndConnector);

        /// <summary>
        /// Adds search criteria drawn from the object. The tuple pairs a document source type with
        /// its folder document types.
        /// </summary>
        void AddSearchCriteriaFromObject(ISession session, IObject wvObject,
            (DocumentSourceType, List<IDocFolderDocType>) docCriteria);
    }
}
