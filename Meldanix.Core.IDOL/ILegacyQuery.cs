using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common.Core.IDOL;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core.IDOL;

/// <summary>
/// Represents a legacy results parser that can prepare a IDOL legacy protocol query
/// to be passed to an instance of IDolConnector.
/// </summary>
public interface ILegacyQuery
{
    /// <summary>
    /// Gets or sets whether the query results should be sorted in ascending order
    /// </summary>
    bool SortAscending { get; set; }
    
    /// <summary>
    /// If set, is the field to sort by, to be used in conjunction with the SortAscending parameter
    /// ## NOTE ##
    /// If set, this value will override the effective sort that is built from SortAttributes or SortKeywordTypes.
    /// This is only included for backwards compatibility, the expected usability is to support a single effective sort.
    /// </summary>
    string SortField { get; set; }

    /// <summary>
    /// Builds and adds a CustomQueryConstraint based on a CustomQuery, returns whether a constraint was created and added
    /// </summary>
    /// <param name="customQuery">CustomQuery representing keyword constraints</param>
    /// <returns>Whether or not a constraint was created/added</returns>
    bool AddCustomQueryConstraint(CustomQuery customQuery);

    /// <summary>
    /// Adds a StrictDateRangeConstraint that constrains the query to documents that are strictly within the start date
    /// and end date (inclusive)
    /// </summary>
    /// <param name="startDate">Start of the date range</param>
    /// <param name="endDate">End of the date range</param>
    /// <returns>Whether or not a constraint was created/added</returns>
    bool AddDateRangeConstraint(DateTime startDate, DateTime endDate);

    /// <summary>
    /// Adds the given display attribute to the list of attributes that the query will retrieve
    /// </summary>
    /// <param name="attribute">Attribute to retrieve</param>
    bool AddDisplayAttribute(DisplayItemAttribute attribute);
    
    /// <summary>
    /// Adds the requested keyword type to the display keyword types to request
    /// </summary>
    /// <param name="id">Keyword type id</param>
    bool AddDisplayKeywordType(long id);

    /// <summary>
    /// Sets the document ID range to be searched
    /// </summary>
    /// <param name="startID">Id of the first document in the range</param>
    /// <param name="endID">Id of the last document in the range</param>
    void AddDocumentRangeConstraint(long startID, long endID);

    /// <summary>
    /// Adds the documenttypenum to the list of document types to constrain the query to
    /// </summary>
    /// <param name="documentType"></param>
    /// <returns>Returns true if the constraint was added to the query.</returns>
    bool AddDocumentTypeConstraint(DocumentType documentType);

    /// <summary>
    /// Adds the doctypegroupnum to the list of document type groups to constrain the query to
    /// </summary>
    /// <param name="documentTypeGroup"></param>
    /// <returns>Returns true if the constraint was added to the query.</returns>
    bool AddDocumentTypeGroupConstraint(DocumentTypeGroup documentTypeGroup);
    
    /// <summary>
    /// Adds a constraint to the query that limits results to the set of document ids specified.
    /// </summary>
    /// <param name="documentIDs">Document ids to be searched</param>
    void AddIDListConstraint(IEnumerable<long> documentIDs);

    /// <summary>
    /// Adds a keyword/operator/relation constraint to the query. This constraint will be passed on to the query as it is,
    /// without validation of the type ID, or the compatability of the operator and the keyword data type.
    /// </summary>
    /// <param name="keyword">Keyword with type and data for the constraint</param>
    /// <param name="keywordOperator">Operator to be constrained on</param>
    /// <param name="keywordRelation">Relation on with the constraint evalutes</param>
    /// <returns>True if a valid contraint could be added.</returns>
    bool AddKeywordConstraint(Keyword keyword, KeywordOperator keywordOperator, KeywordRelation keywordRelation);

    /// <summary>
    /// Adds a query record returned from keyword lookup to the keyword
    /// constraints array in the format the protocol requires.
    /// </summary>
    /// <param name="record">The CannedRestoreQueryRecord to be added to the keyword constraints array.</param>
    /// <param name="relation">The KeywordRelation enum object that determines how the query is compared with its keyword.</param>
    /// <returns>True if a valid constraint could be formed around the record and added to the constraints array.</returns>
    bool AddKeywordRecordConstraint(QueryRecord record, KeywordRelation relation);

    /// <summary>
    /// Adds a note constraint to the query.
    /// </summary>
    /// <param name="constraint">Structure containing all pertinent extended constraint information</param>
    /// <returns>True if a valid constraint could be added.</returns>
    bool AddNoteConstraint(NoteConstraint constraint);
    
    /// <summary>
    /// Add an order field for sorting the results
    /// </summary>
    /// <param name="attribute">Attribute that will constitute the order</param>
    /// <param name="order">Which order to sort the data</param>
    bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order);
    
    /// <summary>
    /// Specifies the keyword type id on which the query should sort using the siteded data column
    /// and with which it should display on retrieval.
    /// </summary>
    /// <param name="id">KeywordType id for the sort criteria.</param>
    /// <param name="order">Order which to display sorted results</param>
    bool AddSortKeywordType(long id, DisplayItemOrder order);

    /// <summary>
    /// Executes the legacy v10.x protocol query against a v10.x IDOL server.
    /// </summary>
    ServerResults Execute();

    /// <summary>
    /// Sets the search string to the legacy query.
    /// </summary>
    /// <param name="searchTerm">FullText search term used on query.</param>
    void SetSearchTerm(string searchTerm);

    /// <summary>
    /// Gets or sets whether the query results should be consumed (or deleted).
    /// </summary>
    /// <remarks>
    /// Results that are consumed should runtime exceptions occur while processing hits,
    /// the results would need to be run again and the work would need to be redone.
    /// </remarks>
    bool ConsumeQuery { get; set; }

    /// <summary>
    /// Gets or sets how many pages with hits the search returns for each document (0 for none).
    /// </summary>
    long PagesWithHits { get; set; }
}
