/*
 * Declares the query operations reached through IUserDefinedCustomQueryModule.Query. It covers
 * creating, updating and reading user-defined custom queries by ID, and looking up the document
 * type groups, keyword types, keyword record configuration, display columns and sort columns for a
 * query or for chosen groups and document types.
 */
using System.Collections.Generic;
using Meldanix.UserDefinedCustomQuery.Models;

namespace Meldanix.UserDefinedCustomQuery.Modules
{
    using IDocumentType = Meldanix.UserDefinedCustomQuery.Models.IDocumentType;
    using IDocumentTypeGroup = Meldanix.UserDefinedCustomQuery.Models.IDocumentTypeGroup;

    public interface IQueryModule
    {
        IQuery CreateUserDefinedCustomQuery(IQueryParameters parameters);
        IQuery UpdateUserDefinedCustomQuery(long customQueryID, IQueryParameters userDefinedCustomQueryParameters);
        IQuery GetUserDefinedCustomQuery(long customQueryID);
        IEnumerable<IQuery> GetUserDefinedCustomQueries();
        IEnumerable<IDocumentTypeGroup> GetDocumentTypeGroups(long customQueryID);
        /// <summary>
        /// Document type groups and individual document types are passed as two separate sequences,
        /// the same pair that the configuration, display column and sort column lookups below take.
        /// </summary>
        IEnumerable<IKeywordType> GetKeywordTypes(IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes);

        ICoreKeywordRecordConfiguration GetCoreKeywordRecordConfigurationExcludingEncrypted(IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes);
        IQueryKeywordRecordConfiguration GetQueryKeywordRecordConfiguration(long customQueryID);
        IEnumerable<IDisplayItem> GetDisplayColumns(long queryID, IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes);
        IEnumerable<ISort> GetSortColumns(long queryID, IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes);
    }
}
