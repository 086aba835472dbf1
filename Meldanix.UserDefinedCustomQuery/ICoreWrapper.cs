/*
 * Declares the bridge between the query library's model types and the core. A query is built by
 * getting an ICustomQueryPropertiesWrapper from CreateCustomQueryProperties, passing it to the Add
 * methods to collect groups, document types, keyword records, keywords, display items and sorts,
 * and then handing it to CreateUserDefinedCustomQuery or UpdateUserDefinedCustomQuery. Reading
 * goes the other way: GetCustomQuery loads an ICustomQueryWrapper by ID, which the GetQuery
 * methods split into IDs and keyword record configuration. Keyword type and configuration lookups
 * come in unfiltered and filtered overloads.
 */
using System;
using System.Collections.Generic;
using Meldanix.UserDefinedCustomQuery.Models;
using Meldanix.UserDefinedCustomQuery.Models.Enumerations;
using Meldanix.UserDefinedCustomQuery.Models.Wrappers;

namespace Meldanix.UserDefinedCustomQuery
{
    using IDocumentType = Meldanix.UserDefinedCustomQuery.Models.IDocumentType;
    using IDocumentTypeGroup = Meldanix.UserDefinedCustomQuery.Models.IDocumentTypeGroup;

    /// <summary>
    /// An interface to encapsulate core interactions that have not been exposed thru the Meldanix <see cref="Api"/>.
    /// Included in the <see cref="QueryAPI.Modules"/> interface will allow <see cref="CustomQueryModule"/> to gain unmanaged access to the core.
    ///
    /// Combined with the <see cref="ICoreWrapper"/> interface, any object that interacts with default core objects will be
    /// considered a wrapper class and maintain an interface.
    /// This will allow for future updates of the software and new core objects to maintain compatibility.
    /// Anything that inherits <see cref="ICoreWrapper"/> will contain an Object property that allows direct interactions with the core
    /// </summary>
    public interface ICoreWrapper
    {
        IEnumerable<IDisplayItem> GetDocumentProperties();
        /// <summary>
        /// Bool return plus out parameter, in the try style; C# requires the implementation to
        /// assign sequenceNum on every path, so callers always receive a value, even when the
        /// result is false.
        /// </summary>
        bool GetSortSequence(IQueryTokenWrapper existingSort, out int sequenceNum);
        SortOrder GetDisplayItemSortOrder(IQueryTokenWrapper queryToken);
        /// <summary>
        /// DisplayItemColInfo defaults to null, so callers matching only by token type and display
        /// item can leave it out; its string type matches what GetColumnInfoFromDisplayAttributeNum
        /// returns.
        /// </summary>
        bool IsSpecifiedDisplayItem(IQueryTokenWrapper queryTokenWrapper, CustomQueryTokenType tokenType, IDisplayItem displayItem, string DisplayItemColInfo = null);
        bool IsSpecifiedKeywordType(IQueryTokenWrapper queryTokenWrapper, CustomQueryTokenType tokenType, IDisplayItem displayItem);
        bool IsDisplayItemSelected(IQueryTokenWrapper queryTokenWrapper, out int sequenceNum);
        IEnumerable<IQueryTokenWrapper> GetCurrentDisplayColumnsAsTokens(IQuery query);
        IEnumerable<IQueryTokenWrapper> GetCurrentSortColumnsAsTokens(IQuery query);
        /// <summary>
        /// First of two conversion steps: the IUserDefinedQueryKeywordWrapper returned here is the
        /// input CreateQueryKeyword needs, so the two run in this order to get from an IKeyword to
        /// an IQueryKeywordWrapper.
        /// </summary>
        IUserDefinedQueryKeywordWrapper CreateUserDefinedQueryKeyword(IKeyword keyword);
        IQueryKeywordWrapper CreateQueryKeyword(IUserDefinedQueryKeywordWrapper userDefinedQueryKeyword);
        ICustomQueryPropertiesWrapper CreateCustomQueryProperties(
            string name,
            IDocumentDate documentDate,
            CustomQueryFlags flags
        );
        void AddDocumentTypeGroup(
            ICustomQueryPropertiesWrapper customQueryProperties,
            IDocumentTypeGroup documentTypeGroup
        );
        void AddDocumentType(
            ICustomQueryPropertiesWrapper customQueryProperties,
            IDocumentType documentType
        );
        bool HasDocumentTypeGroup(
            ICustomQueryPropertiesWrapper customQueryProperties,
            IDocumentType documentType
        );
        void AddKeywordRecord(
            ICustomQueryPropertiesWrapper customQueryProperties,
            IKeywordRecord keywordRecord
        );
        void AddKeyword(ICustomQueryPropertiesWrapper customQueryProperties, IKeyword keyword);
        void AddDisplayItemAttribute(
            ICustomQueryPropertiesWrapper customQueryProperties,
            IDisplayItem displayItem
        );
        /// <summary>
        /// Keyword types arrive as IKeywordTypeWrapper rather than model types; GetCoreKeywordType
        /// turns a keyword type ID into one of these.
        /// </summary>
        void AddDisplayItemKeywordType(
            ICustomQueryPropertiesWrapper customQueryProperties,
            IKeywordTypeWrapper keywordType
        );
        void AddSortAttribute(ICustomQueryPropertiesWrapper customQueryProperties, ISort sort);
        void AddSortKeywordType(
            ICustomQueryPropertiesWrapper customQueryProperties,
            IKeywordTypeWrapper keywordType,
            ISort sort
        );
        string GetColumnInfoFromDisplayAttributeNum(int displayItemID);
        IEnumerable<IQuery> GetUserDefinedCustomQueries();
        IQuery GetUserDefinedCustomQuery(long customQueryID);
        /// <summary>
        /// The ICustomQueryWrapper returned here is the input for GetQueryDocumentTypeGroupIDs,
        /// GetQueryDocumentTypeIDs and GetQueryKeywordRecordConfiguration, so it can be loaded once
        /// and passed to each.
        /// </summary>
        ICustomQueryWrapper GetCustomQuery(long customQueryID);
        IEnumerable<long> GetQueryDocumentTypeGroupIDs(ICustomQueryWrapper customQueryWrapper);
        IEnumerable<long> GetQueryDocumentTypeIDs(ICustomQueryWrapper customQueryWrapper);
        IEnumerable<IDocumentTypeGroup> GetDocumentTypeGroups();
        IEnumerable<IKeywordType> GetKeywordTypes();
        IEnumerable<IKeywordType> GetKeywordRecordGroupTypes();
        ICoreKeywordRecordConfiguration GetKeywordRecordConfiguration();
        /// <summary>
        /// Filtered overload of the parameterless form above; GetKeywordTypes and
        /// GetKeywordRecordGroupTypes below pair groups with individual document types the same
        /// way.
        /// </summary>
        ICoreKeywordRecordConfiguration GetKeywordRecordConfiguration(
            IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes
        );
        IEnumerable<IKeywordType> GetKeywordTypes(
            IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes
        );
        IEnumerable<IKeywordType> GetKeywordRecordGroupTypes(
            IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes
        );
        IQueryKeywordRecordConfiguration GetQueryKeywordRecordConfiguration(
            ICustomQueryWrapper customQueryWrapper
        );
        IQuery CreateUserDefinedCustomQuery(ICustomQueryPropertiesWrapper customQueryPropertiesWrapper);
        /// <summary>
        /// Returns nothing, unlike CreateUserDefinedCustomQuery, so the caller keeps the IQuery it
        /// passed in.
        /// </summary>
        void UpdateUserDefinedCustomQuery(
            IQuery customQuery,
            ICustomQueryPropertiesWrapper customQueryProperties
        );
        /// <summary>
        /// Groups and document types are given here as IDs, the same long form that
        /// GetQueryDocumentTypeGroupIDs and GetQueryDocumentTypeIDs produce, while keyword records
        /// and keywords are model objects.
        /// </summary>
        void ValidateKeywordTypes(IEnumerable<long> documentTypeGroupIDs, IEnumerable<long> documentTypeIDs, IEnumerable<IKeywordRecord> keywordRecords, IEnumerable<IKeyword> keywords);

        long UserID { get; }
        string DataSourceName { get; }
        IKeywordTypeWrapper GetCoreKeywordType(long keywordTypeID);
        bool IsUserDefinedCustomQueriesLicensed();
        bool HasDocumentInformationPrivilege();
    }

    /// <summary>
    /// Pairs keyword types with keyword record types; both properties are settable, so an instance
    /// can be filled after construction.
    /// </summary>
    public interface ICoreKeywordRecordConfiguration
    {
        IEnumerable<IKeywordTypeWrapper> KeywordTypes { get; set; }
        /// <summary>
        /// Each record type also carries its own KeywordTypes list.
        /// </summary>
        IEnumerable<IKeywordRecordTypeWrapper> KeywordRecordTypes { get; set; }
    }
}
