/*
 * Builds and saves user-defined custom queries, passing every data access to the core object
 * behind the injected module. The read methods prepare editor state: document type groups with
 * selection flags taken from a saved query, keyword types for the chosen groups and types, and
 * full lists of display and sort columns marked against a saved query's tokens. Create and update
 * check the parameters, fill a fresh properties wrapper in a fixed order (document types, keyword
 * validation, keyword records, keywords, display items, sorts), then hand it to the core to save
 * and log the result. Keyword and column lookups read the IsSelected flags on the groups and types
 * they are given, which GetDocumentTypeGroups sets.
 */
using Meldanix.UserDefinedCustomQuery.Models;
using Meldanix.UserDefinedCustomQuery.Models.Enumerations;
using Meldanix.UserDefinedCustomQuery.Models.Wrappers;
using Meldanix.UserDefinedCustomQuery.Shared;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.UserDefinedCustomQuery.Modules
{
    using IDocumentType = Meldanix.UserDefinedCustomQuery.Models.IDocumentType;
    using IDocumentTypeGroup = Meldanix.UserDefinedCustomQuery.Models.IDocumentTypeGroup;

    public class QueryModule : IQueryModule
    {
        // Fields
        private readonly IUserDefinedCustomQueryModule _module;
        /// <summary>
        /// The constructor does not null-check this logger; it is used only when an encrypted
        /// keyword value is rejected and after a create or update.
        /// </summary>
        private readonly ILogger _logger;
        #region Public Methods

        /// <summary>
        /// Only the module is guarded; its Core is read again on every call rather than cached
        /// here.
        /// </summary>
        public QueryModule(IUserDefinedCustomQueryModule userDefinedCustomQueryModule, ILogger logger)
        {
            Guard.VerifyArgumentNotNull(userDefinedCustomQueryModule, nameof(userDefinedCustomQueryModule));
            _module = userDefinedCustomQueryModule;
            _logger = logger;
        }

        public IEnumerable<IQuery> GetUserDefinedCustomQueries()
        {
            return _module.Core.GetUserDefinedCustomQueries();
        }

        public IQuery GetUserDefinedCustomQuery(long customQueryID)
        {
            // A zero ID is rejected here, while GetDocumentTypeGroups and
            // GetQueryKeywordRecordConfiguration treat zero as meaning no saved query.
            Guard.VerifyArgumentNotZero(customQueryID, nameof(customQueryID));
            return _module.Core.GetUserDefinedCustomQuery(customQueryID);
        }

        /// <summary>
        /// Iterator method: none of the body, including the core calls, runs until the caller
        /// enumerates the result, and each enumeration runs it again. It sets IsSelected on the
        /// group and type objects the core returns.
        /// </summary>
        public IEnumerable<IDocumentTypeGroup> GetDocumentTypeGroups(long customQueryID)
        {
            // customQueryID filters the results
            // If customQueryID == 0, Then it will always return all DocumentTypeGroups
            IEnumerable<IDocumentTypeGroup> allDocumentTypeGroups = _module.Core.GetDocumentTypeGroups();

            // With no query the groups are yielded as the core returned them, and their selection
            // flags are left unchanged.
            if (customQueryID == 0)
            {
                foreach (IDocumentTypeGroup documentTypeGroup in allDocumentTypeGroups)
                {
                    yield return documentTypeGroup;
                }
            }
            else
            {
                ICustomQueryWrapper customQuery = _module.Core.GetCustomQuery(customQueryID);
                IEnumerable<long> selectedDocumentTypeGroupIDs = _module.Core.GetQueryDocumentTypeGroupIDs(customQuery);
                IEnumerable<long> selectedDocumentTypeIDs = _module.Core.GetQueryDocumentTypeIDs(customQuery);

                foreach (IDocumentTypeGroup documentTypeGroup in allDocumentTypeGroups)
                {
                    // A selected group forces every type in it to be selected; otherwise each type
                    // is checked by its own ID. For example, if group 5 is saved, all of its types
                    // are selected, and in an unsaved group 6 only a saved type such as 12 is
                    // selected.
                    documentTypeGroup.IsSelected = selectedDocumentTypeGroupIDs.Contains(documentTypeGroup.DocumentTypeGroupID);
                    foreach (IDocumentType documentType in documentTypeGroup.DocumentTypes)
                    {
                        if (documentTypeGroup.IsSelected)
                        {
                            documentType.IsSelected = true;
                        }
                        else
                        {
                            documentType.IsSelected = selectedDocumentTypeIDs.Contains(documentType.DocumentTypeID);
                        }
                    }
                    yield return documentTypeGroup;
                }
            }
        }

        /// <summary>
        /// If either list has entries, only their IsSelected members are passed, so non-empty lists
        /// with nothing selected still take the filtered path with empty filters. The unfiltered
        /// call is made only when both lists are empty. Results are ordered by Name.
        /// </summary>
        public IEnumerable<IKeywordType> GetKeywordTypes(IEnumerable<IDocumentTypeGroup> documentTypeGroups, IEnumerable<IDocumentType> documentTypes)
        {
            if (documentTypeGroups.Any() || documentTypes.Any())
            {
                return _module.Core.GetKeywordTypes(
                        documentTypeGroups.Where(dtg => dtg.IsSelected),
                        documentTypes.Where(dt => dt.IsSelected))
                    .OrderBy(kt => kt.Name);
            }

            return _module.Core.GetKeywordTypes().OrderBy(kt => kt.Name);
        }

        /// <summary>
        /// Same branching as GetKeywordTypes, but the lists are passed to the core whole, not
        /// filtered on IsSelected, and the result is not sorted.
        /// </summary>
        public ICoreKeywordRecordConfiguration GetCoreKeywordRecordConfigurationExcludingEncrypted(IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes)
        {
            if (documentTypeGroups.Any() || documentTypes.Any())
            {
                return _module.Core.GetKeywordRecordConfiguration(documentTypeGroups, documentTypes);
            }
            return _module.Core.GetKeywordRecordConfiguration();
        }

        public IQueryKeywordRecordConfiguration GetQueryKeywordRecordConfiguration(long customQueryID)
        {
            // A new query gets an empty configuration without any call to the core.
            if (customQueryID == 0)
            {
                return new QueryKeywordRecordConfiguration();
            }

            ICustomQueryWrapper customQuery = _module.Core.GetCustomQuery(customQueryID);
            return _module.Core.GetQueryKeywordRecordConfiguration(customQuery);
        }

        public IEnumerable<IDisplayItem> GetDisplayColumns(long queryID, IEnumerable<IDocumentTypeGroup> documentTypeGroups, IEnumerable<IDocumentType> documentTypes)
        {
            // Negative IDs are rejected; zero means an unsaved query, so there are no saved tokens
            // to match and every column comes back unselected.
            Guard.VerifyArgumentGreaterThanEqualZero(queryID, nameof(queryID));
            IEnumerable<IQueryTokenWrapper> existingDefaultItems;
            if (queryID == 0)
            {
                existingDefaultItems = new List<IQueryTokenWrapper>();
            }
            else
            {
                IQuery query = GetUserDefinedCustomQuery(queryID);
                // Materialized once because each candidate column scans this list again.
                existingDefaultItems = _module.Core.GetCurrentDisplayColumnsAsTokens(query).ToList();
            }

            List<IDisplayItem> displayItems = new List<IDisplayItem>();

            // Without this privilege no document property columns are offered, only keyword
            // columns.
            if (_module.Core.HasDocumentInformationPrivilege())
            {
                foreach (IDisplayItem dotnetProperty in _module.Core.GetDocumentProperties())
                {
                    IQueryTokenWrapper selectedDotNetProperty = isDisplayItemSelected(CustomQueryTokenType.DisplayColumn, dotnetProperty, existingDefaultItems);
                    IDisplayItem displayItem = generateDisplayItem(dotnetProperty, selectedDotNetProperty);
                    displayItems.Add(displayItem);
                }
            }

            foreach (IDisplayItem keyword in getDisplayItemKeywords(documentTypeGroups, documentTypes))
            {
                // Keyword columns are matched by keyword type, while the property columns above
                // are matched using column info from the attribute number.
                IQueryTokenWrapper selectedKeyword = isKeywordDisplayItemSelected(CustomQueryTokenType.DisplayColumn, keyword, existingDefaultItems);
                IDisplayItem displayItem = generateDisplayItem(keyword, selectedKeyword);
                displayItems.Add(displayItem);
            }

            // make sure all the selected max indexes are on the bottom and start the increment there.
            int sequence = 1;
            // Selected items are renumbered densely from 1 in order of their saved sequence;
            // unselected items keep -1. For example, saved sequences 3, 7 and 10 become 1, 2 and
            // 3. OrderBy is stable, so ties keep list order, with properties before keywords.
            foreach (IDisplayItem displayItem in displayItems.Where(di => di.IsSelected).OrderBy(di => di.Sequence))
            {
                displayItem.Sequence = sequence++;
            }

            // Returns every candidate column, selected or not, with document properties first and
            // then keyword columns.
            return displayItems;
        }

        /// <summary>
        /// Mirrors GetDisplayColumns but matches against the saved sort tokens and builds ISort
        /// entries, which also carry the saved sort order.
        /// </summary>
        public IEnumerable<ISort> GetSortColumns(long queryID, IEnumerable<IDocumentTypeGroup> documentTypeGroups, IEnumerable<IDocumentType> documentTypes)
        {
            Guard.VerifyArgumentGreaterThanEqualZero(queryID, nameof(queryID));
            IEnumerable<IQueryTokenWrapper> existingDefaultItems;
            if (queryID == 0)
            {
                existingDefaultItems = new List<IQueryTokenWrapper>();
            }
            else
            {
                IQuery query = GetUserDefinedCustomQuery(queryID);
                existingDefaultItems = _module.Core.GetCurrentSortColumnsAsTokens(query).ToList();
            }

            IList<ISort> sorts = new List<ISort>();

            if (_module.Core.HasDocumentInformationPrivilege())
            {
                foreach (IDisplayItem dotnetProperty in _module.Core.GetDocumentProperties())
                {
                    IQueryTokenWrapper selectedDotNetProperty = isDisplayItemSelected(CustomQueryTokenType.SortColumn, dotnetProperty, existingDefaultItems);
                    ISort sort = generateSort(dotnetProperty, selectedDotNetProperty);
                    sorts.Add(sort);
                }
            }

            foreach (IDisplayItem keyword in getDisplayItemKeywords(documentTypeGroups, documentTypes))
            {
                IQueryTokenWrapper selectedKeyword = isKeywordDisplayItemSelected(CustomQueryTokenType.SortColumn, keyword, existingDefaultItems);
                ISort sort = generateSort(keyword, selectedKeyword);
                sorts.Add(sort);
            }

            // make sure all the selected max indexes are on the bottom and start the increment there.
            int sequence = 1;
            // Same dense renumbering as for display columns, so saved sort sequences such as 2 and
            // 5 become 1 and 2.
            foreach (ISort sort in sorts.Where(di => di.IsSelected).OrderBy(di => di.Sequence))
            {
                sort.Sequence = sequence++;
            }

            return sorts;
        }

        /// <summary>
        /// Steps run in a fixed order, and nothing is handed to the core for saving until all
        /// population and validation steps have passed. Any exception before then leaves the
        /// properties wrapper unused.
        /// </summary>
        public IQuery CreateUserDefinedCustomQuery(IQueryParameters userDefinedCustomQueryParameters)
        {
            Guard.VerifyArgumentNotNull(userDefinedCustomQueryParameters, nameof(userDefinedCustomQueryParameters));
            Guard.StringIsNotNullOrWhitespace(userDefinedCustomQueryParameters.Name, "userDefinedCustomQueryParameters.Name");
            Guard.VerifyArgumentNotNull(userDefinedCustomQueryParameters.DocumentDate, "documentDate");

            ICustomQueryPropertiesWrapper customQueryProperties = _module.Core.CreateCustomQueryProperties(
                userDefinedCustomQueryParameters.Name,
                userDefinedCustomQueryParameters.DocumentDate,
                CustomQueryFlags.SearchTypeUdcAttributes);
            // populateDocumentTypes null-checks both lists before the Select calls on the next
            // statement read them.
            populateDocumentTypes(customQueryProperties, userDefinedCustomQueryParameters.DocumentTypeGroups,
                userDefinedCustomQueryParameters.DocumentTypes);
            // Keyword types are validated against the requested group and type IDs before any
            // keyword record or keyword is added.
            _module.Core.ValidateKeywordTypes(userDefinedCustomQueryParameters.DocumentTypeGroups.Select(dt => dt.DocumentTypeGroupID),
                userDefinedCustomQueryParameters.DocumentTypes.Select(dt => dt.DocumentTypeID),
                userDefinedCustomQueryParameters.KeywordRecords, userDefinedCustomQueryParameters.Keywords);
            populateKeywordRecords(customQueryProperties, userDefinedCustomQueryParameters.KeywordRecords);
            populateKeywords(customQueryProperties, userDefinedCustomQueryParameters.Keywords);
            populateDisplayItems(customQueryProperties, userDefinedCustomQueryParameters.DisplayItems);
            populateSorts(customQueryProperties, userDefinedCustomQueryParameters.Sorts);

            // The wrapper is turned into a saved query here. The log entry uses the display name
            // and ID of the returned query, not the requested name.
            IQuery createdUserDefinedCustomQuery = _module.Core.CreateUserDefinedCustomQuery(customQueryProperties);

            LogUserDefinedCustomQueryCreated(createdUserDefinedCustomQuery.DisplayName, createdUserDefinedCustomQuery.ID);

            return createdUserDefinedCustomQuery;
        }

        /// <summary>
        /// The wrapper is rebuilt entirely from the parameters, not merged with the saved query, so
        /// the caller must supply every part of the query.
        /// </summary>
        public IQuery UpdateUserDefinedCustomQuery(long customQueryID, IQueryParameters userDefinedCustomQueryParameters)
        {
            Guard.VerifyArgumentNotZero(customQueryID, nameof(customQueryID));
            Guard.VerifyArgumentNotNull(userDefinedCustomQueryParameters, nameof(userDefinedCustomQueryParameters));
            Guard.StringIsNotNullOrWhitespace(userDefinedCustomQueryParameters.Name, "userDefinedCustomQueryParameters.Name");
            Guard.VerifyArgumentNotNull(userDefinedCustomQueryParameters.DocumentDate, "documentDate");

            IQuery customQuery = _module.Core.GetUserDefinedCustomQuery(customQueryID);
            // An ID with no matching query fails here as an argument error, before any properties
            // are built.
            Guard.VerifyArgumentNotNull(customQuery, nameof(customQuery));

            ICustomQueryPropertiesWrapper customQueryProperties = _module.Core.CreateCustomQueryProperties(
                userDefinedCustomQueryParameters.Name,
                userDefinedCustomQueryParameters.DocumentDate,
                CustomQueryFlags.SearchTypeUdcAttributes);
            populateDocumentTypes(customQueryProperties, userDefinedCustomQueryParameters.DocumentTypeGroups,
                userDefinedCustomQueryParameters.DocumentTypes);
            _module.Core.ValidateKeywordTypes(userDefinedCustomQueryParameters.DocumentTypeGroups.Select(dt => dt.DocumentTypeGroupID),
                userDefinedCustomQueryParameters.DocumentTypes.Select(dt => dt.DocumentTypeID),
                userDefinedCustomQueryParameters.KeywordRecords, userDefinedCustomQueryParameters.Keywords);
            populateKeywordRecords(customQueryProperties, userDefinedCustomQueryParameters.KeywordRecords);
            populateKeywords(customQueryProperties, userDefinedCustomQueryParameters.Keywords);
            populateDisplayItems(customQueryProperties, userDefinedCustomQueryParameters.DisplayItems);
            populateSorts(customQueryProperties, userDefinedCustomQueryParameters.Sorts);

            _module.Core.UpdateUserDefinedCustomQuery(customQuery, customQueryProperties);

            LogUserDefinedCustomQueryUpdated(customQuery.ID);

            // Read back after saving so the caller gets the updated state rather than the object
            // fetched before the update.
            return _module.Core.GetUserDefinedCustomQuery(customQueryID);
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Groups are added before types because the type loop asks the wrapper whether a type's
        /// group is already present. A type whose group is already present is skipped, since the
        /// group covers it.
        /// </summary>
        private void populateDocumentTypes(ICustomQueryPropertiesWrapper customQueryProperties,
            IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes)
        {
            Guard.VerifyArgumentNotNull(documentTypeGroups, nameof(documentTypeGroups));
            Guard.VerifyArgumentNotNull(documentTypes, nameof(documentTypes));
            foreach (IDocumentTypeGroup documentTypeGroup in documentTypeGroups)
            {
                _module.Core.AddDocumentTypeGroup(customQueryProperties, documentTypeGroup);
            }

            foreach (IDocumentType documentType in documentTypes)
            {
                // if the DTG isn't there, then add it
                if (!_module.Core.HasDocumentTypeGroup(customQueryProperties, documentType))
                {
                    _module.Core.AddDocumentType(customQueryProperties, documentType);
                }
            }
        }

        /// <summary>
        /// Each record's keywords are checked before the record is added. Records earlier in the
        /// list are already added when a later one fails, but the wrapper is then discarded by the
        /// caller.
        /// </summary>
        private void populateKeywordRecords(ICustomQueryPropertiesWrapper customQueryProperties,
             IEnumerable<IKeywordRecord> keywordRecords)
        {
            Guard.VerifyArgumentNotNull(keywordRecords, nameof(keywordRecords));
            foreach (IKeywordRecord keywordRecord in keywordRecords)
            {
                foreach (IKeyword keyword in keywordRecord.Keywords)
                {
                    // The keyword's ID is used as a keyword type ID. An encrypted type is allowed
                    // only with a null or empty value; any other value logs a warning and throws.
                    if (_module.Core.GetCoreKeywordType(keyword.ID).IsEncrypted && !string.IsNullOrEmpty(keyword.Value))
                    {
                        _logger.LogWarning("Encrypted keywords not supported in user defined custom queries. Keyword Type ID: {0}", keyword.ID);
                        throw new InvalidOperationException(string.Format("Encrypted keywords not supported in user defined custom queries." +
                            "Keyword Type ID: {0}", keyword.ID));
                    }
                    // A null value skips the wildcard check. A value containing any of the
                    // unsupported wildcard strings throws without a message.
                    if (keyword.Value != null && ServiceConstants.UnsupportedWildcardsForSearches.Any(wc => keyword.Value.Contains(wc)))
                    {
                        throw new InvalidOperationException();
                    }
                }
                _module.Core.AddKeywordRecord(customQueryProperties, keywordRecord);
            }
        }

        /// <summary>
        /// Applies the same encryption and wildcard rules as populateKeywordRecords to standalone
        /// keywords, adding each one as soon as it passes.
        /// </summary>
        private void populateKeywords(ICustomQueryPropertiesWrapper customQueryProperties, IEnumerable<IKeyword> keywords)
        {
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));
            foreach (IKeyword keyword in keywords)
            {
                if (_module.Core.GetCoreKeywordType(keyword.ID).IsEncrypted && !string.IsNullOrEmpty(keyword.Value))
                {
                    _logger.LogWarning("Encrypted keywords not supported in user defined custom queries. Keyword Type ID: {0}", keyword.ID);
                    throw new InvalidOperationException(string.Format("Encrypted keywords not supported in user defined custom queries." +
                        "Keyword Type ID: {0}", keyword.ID));
                }
                if (keyword.Value != null && ServiceConstants.UnsupportedWildcardsForSearches.Any(wc => keyword.Value.Contains(wc)))
                {
                    throw new InvalidOperationException();
                }
                _module.Core.AddKeyword(customQueryProperties, keyword);
            }
        }

        /// <summary>
        /// Items are passed to the core in input order. Attribute items go to the core whole, and
        /// any other item type is treated as a keyword type looked up by ItemID.
        /// </summary>
        private void populateDisplayItems(ICustomQueryPropertiesWrapper customQueryProperties, IEnumerable<IDisplayItem> displayItems)
        {
            Guard.VerifyArgumentNotNull(displayItems, nameof(displayItems));
            foreach (IDisplayItem displayItem in displayItems)
            {
                // Display Additional Attributes
                if (displayItem.ItemTypeID == DisplayItemTokenType.Attribute)
                {
                    _module.Core.AddDisplayItemAttribute(customQueryProperties, displayItem);
                }
                // Display Keywords
                else
                {
                    IKeywordTypeWrapper coreKeywordType = _module.Core.GetCoreKeywordType(displayItem.ItemID);
                    // Only the looked-up keyword type is passed for keyword columns, so the item's
                    // other fields are not handed to the core here.
                    _module.Core.AddDisplayItemKeywordType(customQueryProperties, coreKeywordType);
                }
            }
        }

        /// <summary>
        /// Handled like populateDisplayItems, except that the keyword branch also passes the sort
        /// itself to the core.
        /// </summary>
        private void populateSorts(ICustomQueryPropertiesWrapper customQueryProperties, IEnumerable<ISort> sorts)
        {
            Guard.VerifyArgumentNotNull(sorts, nameof(sorts));
            foreach (ISort sort in sorts)
            {
                // Sort Additional Attributes
                if (sort.ItemTypeID == DisplayItemTokenType.Attribute)
                {
                    _module.Core.AddSortAttribute(customQueryProperties, sort);
                }
                // Sort Keywords
                else
                {
                    IKeywordTypeWrapper coreKeywordType = _module.Core.GetCoreKeywordType(sort.ItemID);
                    _module.Core.AddSortKeywordType(customQueryProperties, coreKeywordType, sort);
                }
            }
        }

        /// <summary>
        /// Merges keyword types with keyword record group types, dropping any whose ID is already
        /// present. The first set stays in name order and appended ones follow in their own name
        /// order: for example, {A 1, B 2} merged with {B 2, C 3} gives A, B, C. This is an
        /// iterator, so it runs when enumerated.
        /// </summary>
        private IEnumerable<IDisplayItem> getDisplayItemKeywords(IEnumerable<IDocumentTypeGroup> documentTypeGroups,
            IEnumerable<IDocumentType> documentTypes)
        {
            IEnumerable<IKeywordType> displayItemKeywords = GetKeywordTypes(documentTypeGroups, documentTypes);

            foreach (IKeywordType kt in getKeywordRecordGroupTypes(documentTypeGroups, documentTypes))
            {
                // if it doesn't already exist, then add it
                if (displayItemKeywords.Count(kw => kw.ID == kt.ID) == 0)
                {
                    displayItemKeywords = displayItemKeywords.Append(kt);
                }
            }

            // convert keywords to display items and return them
            foreach (IKeywordType keywordType in displayItemKeywords)
            {
                // Only type, ID and name are set; selection and sequence are filled in later by
                // generateDisplayItem or generateSort.
                yield return new DisplayItem
                {
                    ItemTypeID = DisplayItemTokenType.KeywordType,
                    ItemID = keywordType.ID,
                    Name = keywordType.Name
                };
            }
        }

        /// <summary>
        /// SingleOrDefault returns null when no token matches and throws if more than one matches.
        /// The column info lookup casts ItemID to int and runs once per token.
        /// </summary>
        private IQueryTokenWrapper isDisplayItemSelected(CustomQueryTokenType tokenType,
            IDisplayItem displayItem,
            IEnumerable<IQueryTokenWrapper> existingDefaultItems)
        {
            return existingDefaultItems.SingleOrDefault(qt => _module.Core.IsSpecifiedDisplayItem(qt, tokenType, displayItem,
                _module.Core.GetColumnInfoFromDisplayAttributeNum((int)displayItem.ItemID)));
        }

        /// <summary>
        /// Keyword variant: matching uses only the token type and the display item, with no column
        /// info lookup.
        /// </summary>
        private IQueryTokenWrapper isKeywordDisplayItemSelected(CustomQueryTokenType tokenType,
            IDisplayItem displayItem,
            IEnumerable<IQueryTokenWrapper> existingDefaultItems)
        {
            return existingDefaultItems.SingleOrDefault(qt => _module.Core.IsSpecifiedKeywordType(qt, tokenType, displayItem));
        }

        /// <summary>
        /// Works on a copy so the core's base item is not changed. The out sequence is used only
        /// when the core reports the saved column as selected; otherwise -1 marks the item as
        /// unselected.
        /// </summary>
        private IDisplayItem generateDisplayItem(IDisplayItem baseDisplayItem, IQueryTokenWrapper existingDisplayColumn)
        {
            int sequence = -1;

            IDisplayItem displayItem = DisplayItem.Copy(baseDisplayItem);

            // if the item does exist and is selected, then mark it as selected and get the sequence
            if (existingDisplayColumn != null && _module.Core.IsDisplayItemSelected(existingDisplayColumn, out sequence))
            {
                displayItem.IsSelected = true;
                displayItem.Sequence = sequence;
            }
            // not selected
            else
            {
                displayItem.IsSelected = false;
                displayItem.Sequence = -1;
            }

            return displayItem;
        }

        /// <summary>
        /// Like generateDisplayItem, but selection comes from the sort sequence, and Order is taken
        /// from the saved token only for selected sorts. Unselected sorts keep whatever Order the
        /// copy carried.
        /// </summary>
        private ISort generateSort(IDisplayItem baseSort, IQueryTokenWrapper existingSort)
        {
            int sequence = -1;

            ISort sort = Sort.Copy(baseSort);

            // if the item does exist and is selected, then mark it as selected and get the sequence
            if (existingSort != null && _module.Core.GetSortSequence(existingSort, out sequence))
            {
                sort.IsSelected = true;
                sort.Order = _module.Core.GetDisplayItemSortOrder(existingSort);
                sort.Sequence = sequence;
            }
            // not selected
            else
            {
                sort.IsSelected = false;
                sort.Sequence = -1;
            }

            return sort;
        }

        /// <summary>
        /// Same branching as GetKeywordTypes: selected entries are passed when either list has
        /// entries, and all record group types are returned when both are empty, ordered by Name.
        /// </summary>
        private IEnumerable<IKeywordType> getKeywordRecordGroupTypes(IEnumerable<IDocumentTypeGroup> documentTypeGroups, IEnumerable<IDocumentType> documentTypes)
        {
            if (documentTypeGroups.Any() || documentTypes.Any())
            {
                return _module.Core.GetKeywordRecordGroupTypes(documentTypeGroups.Where(dtg => dtg.IsSelected),
                        documentTypes.Where(dt => dt.IsSelected))
                    .OrderBy(kt => kt.Name);
            }

            return _module.Core.GetKeywordRecordGroupTypes().OrderBy(kt => kt.Name);
        }

        /// <summary>
        /// Writes an information entry with the query's name and ID through the shared Logging
        /// helper.
        /// </summary>
        private void LogUserDefinedCustomQueryCreated(string name, long ID)
        {
            Logging.LogInformationMessage(_logger, string.Format("User Defined Custom Query '{0}' with ID {1} was created.", name, ID));
        }

        /// <summary>
        /// Records only the ID, since the update path does not read the saved name.
        /// </summary>
        private void LogUserDefinedCustomQueryUpdated(long ID)
        {
            Logging.LogInformationMessage(_logger, string.Format("User Defined Custom Query {0} was updated", ID));
        }
        #endregion
    }
}
