/*
 * Turns a source document's cross-reference configuration into document queries for the related
 * documents, packed into a CrossReferenceResults. There are five ways in: standard (all configured
 * targets), targeted (one target type), image click (configured click regions tested against the
 * click point), text double-click (a word or number cut from a text line around the click index)
 * and template (values read at fixed line and column positions of the document's text stream). The
 * keyword-based paths group target document types by the keyword types they share and fill each
 * query with the source document's own keyword values. Queries for internal targets are unioned
 * into one CompoundDocumentQuery, while queries for targets in an OleAPI-sourced group are kept as
 * separate queries. Sort and display columns come from the source document type's tokens, or from
 * a system-property default when it defines no sort tokens.
 */
using System;
using System.IO;
using System.Text;
using Meldanix;
using Meldanix.Logging;
using Meldanix.Core.Text;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Keywords;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// Class intended to perform cross-referencing
    /// </summary>
    public static class CrossReference
    {
        #region Internal Methods

        /// <summary>
        /// Executes a Standard cross-referencing operation for the provided Document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        [InternalApi]
        internal static CrossReferenceResults ExecuteCrossReference(Document doc)
        {
            #region precondition

            Guard.VerifyArgumentNotNull(doc, "doc");

            #endregion

            // Takes every standard entry of the source document's type with no target filter, so
            // executeCrossReference runs with its default of -1 and considers all target types.
            CrossReferenceInfoList crInfos = doc.DocumentType.CrossReferenceStandardInformation;

            return executeCrossReference(doc.Session, crInfos, doc);
        }

        /// <summary>
        /// Execute a cross-reference based on click-candidate/keyword selection for an image-based cross-reference
        /// </summary>
        /// <param name="sourceDocument"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        /// <returns></returns>
        [InternalApi]
        internal static CrossReferenceResults ExecuteImageCrossReference(Document sourceDocument, long xOffset, long yOffset)
        {
            #region precondition

            Guard.VerifyArgumentNotNull(sourceDocument, "doc");
            #endregion

            CrossReferenceInfoList allInfos = sourceDocument.DocumentType.CrossReferenceStandardInformation;

            CrossReferenceInfoList clickInfos;
            CrossReferenceInfoList keyInfos;
            Session session = sourceDocument.Session;

            // Splits the entries into click regions that contain the point (clickInfos) and
            // keyword entries (keyInfos). A missed region with a resolvable target is dropped, and
            // so are the keyword entries aimed at the same target type, so that type is not
            // queried by keyword either.
            filterClickCandidates(session, xOffset, yOffset, allInfos, out clickInfos, out keyInfos);

            // Text-search queries win: when at least one is produced, no keyword query is built at
            // all.
            List<Text.ExternalTextQuery> extTxtQueries = checkKeywordTextSearch(session, sourceDocument, clickInfos, keyInfos);

            CrossReferenceResults results;
            // Falls back to a keyword cross-reference over keyInfos only when no text-search query
            // was made.
            if (extTxtQueries != null && extTxtQueries.Count > 0)
            {
                results = new CrossReferenceResults();
                foreach (Text.ExternalTextQuery extTxtQuery in extTxtQueries)
                    results.AddQuery(extTxtQuery);
            }
            else
                results = executeCrossReference(session, keyInfos, sourceDocument);

            return results;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Execute a cross-reference operation that targets a given Document Type
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="targetDocumentTypeID"></param>
        /// <returns></returns>
        [InternalApi]
        internal static CrossReferenceResults ExecuteTargetedDocumentTypeCrossReference(Document doc, long targetDocumentTypeID)
        {
            #region precondition
            Guard.VerifyArgumentNotNull(doc, "doc");
            #endregion

            // The target ID is compared against each entry's resolved target; any value of 0 or
            // below turns the filter off inside executeCrossReference.
            return executeCrossReference(doc.Session, doc.DocumentType.CrossReferenceStandardInformation, doc, targetDocumentTypeID);
        }
        /// <summary>
        /// Executes a text-based cross-referencing operation for the text clicked at the given index
        /// of a line of the provided Document.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="dblClick"></param>
        /// <param name="clickIndex"></param>
        /// <returns></returns>
        public static CrossReferenceResults ExecuteTextCrossReference(Document doc, string dblClick, long clickIndex)
        {
            // Set by createCrossRefKeyword for double-click entries and later ORed with the
            // blank-area result from getTextXRefStrings; it ends up as results.EmptySearchString.
            bool searchCandidatesNullOrEmpty = false;

            Guard.VerifyArgumentNotNull(doc, "doc");
            CrossReferenceResults results = new CrossReferenceResults();
            // With no clicked text there is nothing to search: the result holds no queries and
            // only the empty-search flag.
            if (string.IsNullOrEmpty(dblClick))
            {
                results.EmptySearchString = true;
                return results;
            }

            Session session = doc.Session;
            CrossReferenceInfoList crInfos = doc.DocumentType.CrossReferenceStandardInformation;

            Dictionary<long, CrossReferenceInfoList> keywordKeys = new Dictionary<long, CrossReferenceInfoList>();
            CrossReferenceInfoList doubleClicks = new CrossReferenceInfoList();

            // sourceDocType keeps the source type of the last entry whose target resolved to a
            // nonzero ID; if none did, it stays 0 and the compound query gets only the default
            // sort.
            long targetDocType = 0;
            long sourceDocType = 0;
            // Entries of the double-click keyword type become full-text queries right away; all
            // others are bucketed by target type for keyword queries.
            foreach (CrossReferenceInfo crinfo in crInfos)
            {
                targetDocType = crinfo.GetTargetDocumentTypeID(session);
                if (targetDocType == 0)
                    continue;

                sourceDocType = crinfo.SourceDocumentTypeID;

                //Check if keyword type is Doubled Click (-50L)
                if (crinfo.KeywordTypeID == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDoubleClick))
                {
                    CrossReferenceInfoList clickinfos;
                    // Each double-click entry overwrites the flag, so only the last such entry's
                    // outcome remains before it is ORed with blankAreaClicked.
                    string searchcandidates = createCrossRefKeyword(crinfo, dblClick, clickIndex, out searchCandidatesNullOrEmpty);
                    if (!searchCandidatesNullOrEmpty && !string.IsNullOrEmpty(searchcandidates))
                    {
                        // Leaves out double-click-flagged entries that either disallow text search
                        // or are of the double-click keyword type; createTextSearchQuery then uses
                        // only the entries for this target that disallow text search.
                        CrossReferenceInfoList nonClickKeys = new CrossReferenceInfoList();
                       
                        foreach (CrossReferenceInfo info in crInfos)
                        {
                            if (info.DoubleClickFlag && (!info.AllowTextSearch || info.KeywordTypeID == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDoubleClick)))
                                continue;

                            nonClickKeys.Add(info);
                        }

                        // Returns null when the target is 0 or below, the text is empty, or an
                        // entry cannot add a filter. It throws when the source document lacks a
                        // keyword value that an entry needs.
                        Text.ExternalTextQuery textQueryEx = createTextSearchQuery(session, targetDocType, searchcandidates, doc, nonClickKeys);
                        if (textQueryEx != null)
                        {
                            results.AddQuery(textQueryEx);
                        }
                    }
                    // Recorded so its target type is taken out of the keyword buckets below.
                    doubleClicks.Add(crinfo);
                }
                else
                {
                    CrossReferenceInfoList existing;
                    // Groups the remaining entries by target type; the first entry for a type
                    // creates its list.
                    if (!keywordKeys.TryGetValue(targetDocType, out existing))
                    {
                        existing = new CrossReferenceInfoList();
                        keywordKeys.Add(targetDocType, existing);
                    }
                    existing.Add(crinfo);
                }
            }

            // document types handled by the double-click text search are not queried by keyword
            foreach (CrossReferenceInfo crinfo in doubleClicks)
            {
                // Removing a target type that was never bucketed just does nothing, so
                // double-click targets without keyword entries need no check.
                keywordKeys.Remove(crinfo.GetTargetDocumentTypeID(session));
            }

            List<DocumentQuery> extQueries = new List<DocumentQuery>();
            CompoundDocumentQuery internalQuery = new CompoundDocumentQuery(session);
            // The compound query gets its display and sort columns here, before any sub-query is
            // added; external queries get their own columns inside getTextXRefStrings.
            addDisplayColumnsToCrossReferenceQuery(session, sourceDocType, ref internalQuery);

            bool blankAreaClicked;
            // Returns true only if at least one internal sub-query was added; external queries go
            // into extQueries either way.
            bool hadQuery = getTextXRefStrings(session, keywordKeys, internalQuery, extQueries, doc, dblClick, clickIndex, out blankAreaClicked);
            // A non-short-circuit OR of two bools, so the result is empty if either the
            // double-click entries or the keyword path met nothing usable.
            searchCandidatesNullOrEmpty = searchCandidatesNullOrEmpty | blankAreaClicked;

            if (hadQuery)
            {
                // Internal results come first in the results, followed by each external query.
                results.AddQuery(internalQuery);
            }

            foreach (DocumentQuery query in extQueries)
            {
                results.AddQuery(query);
            }
            results.EmptySearchString = searchCandidatesNullOrEmpty;

            return results;
        }

        /// <summary>
        /// Execute a Template based Cross-referencing operation for the given text line and its row
        /// </summary>
        /// <param name="doc">The Source Document of the Cross Reference</param>
        /// <param name="line">Text line</param>
        /// <param name="row">Line number of the Text Line</param>
        /// <param name="data">The text data stream that supplies the line</param>
        /// <returns></returns>
        public static CrossReferenceResults ExecuteTemplateCrossReference(
                                        Document doc, 
                                        string line,
                                        long row,
                                        Stream data)
        {
            #region precondition
            Guard.VerifyArgumentNotNull(doc, "doc");
            Guard.VerifyArgumentNotNull(line, "line");
            Guard.VerifyArgumentNotNull(data, "data");
            #endregion

            // The helper keeps no state between calls, so a new instance for each call is enough.
            TemplateCrossReference templateCr = new TemplateCrossReference();
            return templateCr.ExecuteCrossReference(doc, line, row, data);
        }

        #endregion

        /// <summary>
        /// An entry counts as a click region when DoubleClickFlag is set and it either disallows
        /// text search or is of the double-click keyword type; every other entry starts out as a
        /// keyword entry.
        /// </summary>
        private static void filterClickCandidates(Session session, long xOffset, long yOffset, CrossReferenceInfoList crInfos, out CrossReferenceInfoList crClicks, out CrossReferenceInfoList crKeys)
        {
            crKeys = new CrossReferenceInfoList();
            crClicks = new CrossReferenceInfoList();
            foreach (CrossReferenceInfo crinfo in crInfos)
            {
                bool hasKeyword = !crinfo.AllowTextSearch || (crinfo.KeywordTypeID == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDoubleClick));

                if (crinfo.DoubleClickFlag && hasKeyword)
                    crClicks.Add(crinfo);
                else
                    crKeys.Add(crinfo);
            }

            // With no click regions nothing can be missed, so both lists are final.
            if (crClicks.Count == 0)
                return;

            CrossReferenceInfoList extraKeys = new CrossReferenceInfoList();
            CrossReferenceInfoList failClicks = new CrossReferenceInfoList();
            foreach (CrossReferenceInfo clickinfo in crClicks)
            {
                long left = clickinfo.ImageMapLeft;
                long right = clickinfo.ImageMapRight;
                long top = clickinfo.ImageMapTop;
                long bottom = clickinfo.ImageMapBottom;

                // The bounds are inclusive: for left 10 and right 50, x = 50 is inside and x = 51
                // is outside.
                if (left > xOffset || right < xOffset ||
                     top > yOffset || bottom < yOffset)
                {
                    // A missed region whose target resolves to 0 is not removed;
                    // checkKeywordTextSearch skips it later because its target is 0.
                    long docTypeID = clickinfo.GetTargetDocumentTypeID(session);
                    if (docTypeID != 0)
                    {
                        //collect all keyword typecrinfos for this clickinfo
                        foreach (CrossReferenceInfo keyinfo in crKeys)
                        {
                            if (keyinfo.GetTargetDocumentTypeID(session) == docTypeID)
                                extraKeys.Add(keyinfo);
                        }
                        failClicks.Add(clickinfo);
                    }
                }
            }

            // Removals are gathered first and applied after both loops, so the lists are not
            // changed while they are being enumerated.
            foreach (CrossReferenceInfo info in failClicks)
                crClicks.Remove(info);
            foreach (CrossReferenceInfo info in extraKeys)
                crKeys.Remove(info);
        }

        /// <summary>
        /// Maps each target type to the keyword type IDs it matches on, then builds one query per
        /// group of targets sharing the same keyword set, splitting the results into internal and
        /// external queries.
        /// </summary>
        private static CrossReferenceResults executeCrossReference(Session session, CrossReferenceInfoList crInfoList, Document doc, long targetDocumentTypeID = -1)
        {
            #region precondition
            Guard.VerifyArgumentNotNull(crInfoList, "crInfoList");
            Guard.VerifyArgumentNotNull(doc, "doc");
            #endregion

            Dictionary<long, List<long>> keywordKeys = new Dictionary<long, List<long>>();

            long sourceDocType = 0;
            foreach (CrossReferenceInfo crinfo in crInfoList)
            {
                // Assigned before any filter, so sourceDocType ends up as the source type of the
                // last entry in the list.
                sourceDocType = crinfo.SourceDocumentTypeID;

                if ((targetDocumentTypeID > 0) && (targetDocumentTypeID != crinfo.GetTargetDocumentTypeID(session)))
                    continue;

                long docTypeID = crinfo.GetTargetDocumentTypeID(session);
                if (docTypeID == 0)
                    continue;
                long keyTypeID = crinfo.KeywordTypeID;
                // only valid keyword types or the document date are used
                if (keyTypeID <= 0 && keyTypeID != System.Convert.ToInt64(DefaultKeywordTypes.DocumentDate))
                    continue;
                List<long> existing;
                if (!keywordKeys.TryGetValue(docTypeID, out existing))
                {
                    existing = new List<long>();
                    keywordKeys.Add(docTypeID, existing);
                }
                // The same keyword type can be added twice for one target, and the group key then
                // repeats it, such as "12:12:".
                existing.Add(keyTypeID);
            }

            List<DocumentQuery> extQueries = new List<DocumentQuery>();

            CompoundDocumentQuery internalQuery = new CompoundDocumentQuery(session);

            // One query covers every target type in a group, because they all filter on exactly
            // the same keyword types.
            foreach (KeyValuePair<string, Tuple<List<long>, List<long>>> kvp in generateKeywordTypeIDsMappingToDocuentTypes(keywordKeys))
            {
                List<long> docTypeIDs = kvp.Value.Item1;
                List<long> keyTypeIDs = kvp.Value.Item2;
                DocumentQuery tempQuery = new DocumentQuery(session);
                // Distinct removes duplicate documents; sorting is switched off because the final
                // columns and sort order are applied at the outer query.
                tempQuery.ConsumeQuery = false;
                tempQuery.AllowSort = false;
                tempQuery.Distinct = true;

                foreach (long typeID in docTypeIDs)
                    tempQuery.AddDocumentType(typeID);

                bool keysPopulated = false;
                // Stops at the first keyword type for which the source document has no usable
                // value. For keys [12, 13] and no non-blank type-13 value, keysPopulated ends
                // false and the whole group is dropped, even though its type-12 keywords were
                // already added.
                foreach (long keyTypeID in keyTypeIDs)
                {
                    keysPopulated = addKeywordsOfType(session, keyTypeID, doc, tempQuery);
                    if (!keysPopulated)
                        break;
                }
                if (keysPopulated)
                {
                    //Build internal queries
                    bool hasInternal = false;
                    bool hasExternal = false;
                    // The same tempQuery can be added both to extQueries and to the internal
                    // compound query when a group mixes external and internal targets. It is
                    // added to extQueries at most once.
                    foreach (long typeID in docTypeIDs)
                    {
                        // is the target document type external?
                        if (isExternalDocumentType(session, typeID))
                        {
                            // Only the first external target adds the shared query to extQueries;
                            // it already covers the group's other target types.
                            if (hasExternal)
                                continue;
                            hasExternal = true;
                            // Indivdual queries added to an Compound Query 
                            // are rows of UNIONS 
                            // We want to add ORDERS BY and Distinct for each individual query
                            // So we run on ALL external cross-references
                            // and create a single UNION QUERY at the end for all internal references
                            addDisplayColumnsToCrossReferenceQuery(session, sourceDocType, ref tempQuery);
                            extQueries.Add(tempQuery);
                        }
                        else
                            hasInternal = true;
                    }
                    if (hasInternal)
                    {
                        // Even a group that mixes internal and external targets goes into the
                        // compound union once, through the same query object.
                        internalQuery.AddQuery(tempQuery);
                    }
                }
            }

            keywordKeys.Clear();

            // The compound query gets its columns after its sub-queries are added, using the last
            // source type seen.
            addDisplayColumnsToCrossReferenceQuery(session, sourceDocType, ref internalQuery);

            CrossReferenceResults results = new CrossReferenceResults();

            // An empty compound query is left out, so a document with no matching keyword values
            // gives results with external queries only, or none at all.
            if (internalQuery.QueryCount > 0)
            {
                results.AddQuery(internalQuery);
            }

            foreach (DocumentQuery queryEx in extQueries)
            {
                results.AddQuery(queryEx);
            }

            return results;
        }

        #region Query Building
        /*
    Given a mapping of documentTypeID --> list of keywordTypeIDs, group the document types that
    share the same (sorted) set of keyword types, so that a single query can be run for each group.

    Output is a dictionary keyed by the joined keyword type IDs ("12:13:") whose values hold
    the list of document types (Item1) and the list of keyword types (Item2).

	    Example :

	    [45:12, 67:12, 72:13, 89:13]   # Results:
						#		"12:" , doc types [45, 67]
						#		"13:" , doc types [72, 89]
    */

        private static Dictionary<string, Tuple<List<long>, List<long>>> generateKeywordTypeIDsMappingToDocuentTypes(
            Dictionary<long, List<long>> docTypesToKeywordTypes)
        {
            // Each input list is sorted in place, so the caller's dictionary is changed. For 45 →
            // [13, 12], the list becomes [12, 13] and the key is "12:13:"; the DocumentDate ID is
            // written with its minus sign.
            Dictionary<string, Tuple<List<long>, List<long>>> result = new Dictionary<string, Tuple<List<long>, List<long>>>();

            foreach (KeyValuePair<long, List<long>> entry in docTypesToKeywordTypes)
            {
                long docType = entry.Key;
                List<long> keyTypes = entry.Value;
                keyTypes.Sort();

                // construct dict key
                StringBuilder sb = new StringBuilder();
                foreach (long keyType in keyTypes)
                {
                    sb.Append(keyType).Append(':');
                }
                string dictKey = sb.ToString();
                // The first target type with a given key supplies the keyword list for the group;
                // later types with the same key add only their own ID to Item1.
                if (result.ContainsKey(dictKey) == false)
                {
                    Tuple<List<long>, List<long>> value = new Tuple<List<long>, List<long>>(new List<long>() {docType}, keyTypes);
                    result.Add(dictKey, value);
                }
                else
                {
                    result[dictKey].Item1.Add(docType);
                }
            }
        
            return result;
        }

        #region Adding to Queries
        /// <summary>
        /// Sort tokens go first: a non-keyword token is turned into a display attribute from its
        /// Field2 name, and a keyword token is looked up by Field1 parsed as a keyword type ID.
        /// Display tokens follow with the same split. With no sort token, or a source type ID of 0
        /// or below, it sorts by DocID ascending when OrderCrossReferenceByID is set, else by
        /// DocNumber descending.
        /// </summary>
        private static void addDisplayColumnsToCrossReferenceQuery(Session session, long sourceDocTypeID, ref CompoundDocumentQuery metaQuery)
        {
            bool hasSort = false;

            if (sourceDocTypeID > 0)
            {
                DocumentType docType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(sourceDocTypeID);

                foreach (CrossReferenceToken currToken in docType.GetSortTokens())
                {
                    if (!currToken.IsKeyword())
                    {
                        DisplayItemAttribute currAtt = QueryDisplayItem.AttributeFromName(currToken.Field2);
                        metaQuery.AddSortAttribute(currAtt, currToken.GetSortOrder());
                    }
                    else
                    {
                        KeywordType currKey = KeywordType.GetKeywordTypes(session.DataSourceName).Find(System.Convert.ToInt64(currToken.Field1));
                        metaQuery.AddSortKeywordType(currKey, currToken.GetSortOrder());
                    }
                    hasSort = true;
                }

                foreach (CrossReferenceToken currToken in docType.GetDisplayTokens())
                {
                    if (!currToken.IsKeyword())
                    {
                        DisplayItemAttribute currAtt = QueryDisplayItem.AttributeFromName(currToken.Field2);
                        metaQuery.AddDisplayAttribute(currAtt);
                    }
                    else
                    {
                        KeywordType currKey = KeywordType.GetKeywordTypes(session.DataSourceName).Find(System.Convert.ToInt64(currToken.Field1));
                        metaQuery.AddDisplayKeywordType(currKey);
                    }
                }
            }
            if (!hasSort)
            {
                if (SystemProperties.GetSystemProperties(session.DataSourceName).OrderCrossReferenceByID)
                    metaQuery.AddSortAttribute(Meldanix.DisplayItemAttribute.DocID, Meldanix.DisplayItemOrder.Ascending);
                else
                    metaQuery.AddSortAttribute(Meldanix.DisplayItemAttribute.DocNumber, Meldanix.DisplayItemOrder.Descending);
            }
        }

        /// <summary>
        /// Same column and sort logic as the compound overload, applied to one DocumentQuery.
        /// </summary>
        private static void addDisplayColumnsToCrossReferenceQuery(Session session, long sourceDocTypeID, ref DocumentQuery documentQuery)
        {
            bool hasSort = false;

            if (sourceDocTypeID > 0)
            {
                DocumentType docType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(sourceDocTypeID);

                foreach (CrossReferenceToken currToken in docType.GetSortTokens())
                {
                    if (!currToken.IsKeyword())
                    {
                        DisplayItemAttribute currAtt = QueryDisplayItem.AttributeFromName(currToken.Field2);
                        documentQuery.AddSortAttribute(currAtt, currToken.GetSortOrder());
                    }
                    else
                    {
                        KeywordType currKey = KeywordType.GetKeywordTypes(session.DataSourceName).Find(System.Convert.ToInt64(currToken.Field1));
                        documentQuery.AddSortKeywordType(currKey, currToken.GetSortOrder());
                    }
                    hasSort = true;
                }

                foreach (CrossReferenceToken currToken in docType.GetDisplayTokens())
                {
                    if (!currToken.IsKeyword())
                    {
                        DisplayItemAttribute currAtt = QueryDisplayItem.AttributeFromName(currToken.Field2);
                        documentQuery.AddDisplayAttribute(currAtt);
                    }
                    else
                    {
                        KeywordType currKey = KeywordType.GetKeywordTypes(session.DataSourceName).Find(System.Convert.ToInt64(currToken.Field1));
                        documentQuery.AddDisplayKeywordType(currKey);
                    }
                }
            }
            if (!hasSort)
            {
                if (SystemProperties.GetSystemProperties(session.DataSourceName).OrderCrossReferenceByID)
                    documentQuery.AddSortAttribute(Meldanix.DisplayItemAttribute.DocID, Meldanix.DisplayItemOrder.Ascending);
                else
                    documentQuery.AddSortAttribute(Meldanix.DisplayItemAttribute.DocNumber, Meldanix.DisplayItemOrder.Descending);
            }
        }

        /// <summary>
        /// Same column and sort logic again, for a full-text query; createTextSearchQuery calls it
        /// before adding any filter.
        /// </summary>
        private static void addDisplayColumnsToCrossReferenceQuery(Session session, long sourceDocTypeID, ref Text.ExternalTextQuery textQuery)
        {
            bool hasSort = false;

            if (sourceDocTypeID > 0)
            {
                DocumentType docType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(sourceDocTypeID);

                foreach (CrossReferenceToken currToken in docType.GetSortTokens())
                {
                    if (!currToken.IsKeyword())
                    {
                        DisplayItemAttribute currAtt = QueryDisplayItem.AttributeFromName(currToken.Field2);
                        textQuery.AddSortAttribute(currAtt, currToken.GetSortOrder());
                    }
                    else
                    {
                        KeywordType currKey = KeywordType.GetKeywordTypes(session.DataSourceName).Find(System.Convert.ToInt64(currToken.Field1));
                        textQuery.AddSortKeywordType(currKey, currToken.GetSortOrder());
                    }
                    hasSort = true;
                }

                foreach (CrossReferenceToken currToken in docType.GetDisplayTokens())
                {
                    if (!currToken.IsKeyword())
                    {
                        DisplayItemAttribute currAtt = QueryDisplayItem.AttributeFromName(currToken.Field2);
                        textQuery.AddDisplayAttribute(currAtt);
                    }
                    else
                    {
                        KeywordType currKey = KeywordType.GetKeywordTypes(session.DataSourceName).Find(System.Convert.ToInt64(currToken.Field1));
                        textQuery.AddDisplayKeywordType(currKey);
                    }
                }
            }
            if (!hasSort)
            {
                if (SystemProperties.GetSystemProperties(session.DataSourceName).OrderCrossReferenceByID)
                    textQuery.AddSortAttribute(Meldanix.DisplayItemAttribute.DocID, Meldanix.DisplayItemOrder.Ascending);
                else
                    textQuery.AddSortAttribute(Meldanix.DisplayItemAttribute.DocNumber, Meldanix.DisplayItemOrder.Descending);
            }

        }

        /// <summary>
        /// Returns whether anything was added. DocumentDate adds a one-day range on the source
        /// document's date and always succeeds. Any other type adds each non-blank value of that
        /// type as an Equal keyword joined with And, and succeeds only if at least one was
        /// non-blank.
        /// </summary>
        private static bool addKeywordsOfType(Session session, long keywordTypeID, Document doc, DocumentQuery docQuery)
        {
            #region precondition
            Guard.VerifyArgumentNotNull(doc, "doc");
            Guard.VerifyArgumentNotNull(docQuery, "docQuery");
            #endregion

            bool retval = false;

            if (keywordTypeID == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDate))
            {
                docQuery.AddDateRange(doc.DocumentDate, doc.DocumentDate);
                retval = true;
            }
            else
            {
                foreach (var keyword in doc.GetKeywordsOfType(KeywordType.FromID
                                                                (session.DataSourceName, keywordTypeID)))
                {
                    if (keyword.IsBlank == false)
                    {
                        docQuery.AddKeyword(keyword, KeywordOperator.Equal, KeywordRelation.And);
                        retval = true;
                    }
                }
            }

            return retval;
        }

        #endregion

        #region External/Internal Document Type
        /// <summary>
        /// External means the target type's group has the OleAPI source flag. When query security
        /// is overridden, the type is found in the data source's full list; otherwise in the list
        /// filtered by the session. A type or group that cannot be found throws
        /// NullReferenceException.
        /// </summary>
        private static bool isExternalDocumentType(Session session, long itemTypeNum)
        {
            DocumentType docType = null;

            if (session.Security.IsDocumentQuerySecurityOverridden())
            { 
                docType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(itemTypeNum);
            }
            else
            { 
                docType = DocumentType.GetDocumentTypes(session).Find(itemTypeNum);
            }

            if (docType == null)
            {
                throw new NullReferenceException("Document Type with ID " +
                    itemTypeNum + "was not found.");
            }

            DocumentTypeGroup group =
                DocumentTypeGroup.GetDocumentTypeGroups(session.DataSourceName).Find(
                    docType.DocumentTypeGroupID);

            if (group == null)
            {
                throw new NullReferenceException("Document Type Group with ID " +
                    docType.DocumentTypeGroupID + " was not found.");
            }

            if (group.SourceFlag == DocumentTypeGroup.SourceFlagType.OleAPI)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Handle Text Searching Checks

        /// <summary>
        /// For each click region with a resolvable target, the first keyword entry that allows text
        /// search and has a value on the source document supplies the search text. So each region
        /// yields at most one full-text query.
        /// </summary>
        private static List<Text.ExternalTextQuery> checkKeywordTextSearch(Session session, Document sourceDocument, CrossReferenceInfoList clickInfos, CrossReferenceInfoList keyInfos)
        {
            List<Text.ExternalTextQuery> returnList = new List<Text.ExternalTextQuery>();
            foreach (CrossReferenceInfo currClickInfo in clickInfos)
            {
                long targetDocType = currClickInfo.GetTargetDocumentTypeID(session);
                if (targetDocType == 0)
                {
                    continue;
                }

                foreach (CrossReferenceInfo currKeyInfo in keyInfos)
                {
                    Keyword keyword;
                    if (currKeyInfo.AllowTextSearch && sourceDocument.TryGetFirstKeyword(currKeyInfo.KeywordType, out keyword))
                    {
                        Text.ExternalTextQuery textQueryEx = createTextSearchQuery(session, targetDocType, keyword.GetLocalizedString(), sourceDocument, keyInfos);
                        // A null query ends the search for this region; no later keyword entry is
                        // tried.
                        if (textQueryEx == null)
                            break;

                        returnList.Add(textQueryEx);
                        break;
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Builds one query per target-type bucket. Entries without the double-click flag filter by
        /// the source document's date or keyword values, while double-click entries with a positive
        /// keyword type turn the clicked text into a keyword value. Internal queries go into the
        /// compound query, external ones into extQueries. Returns whether the compound query got at
        /// least one sub-query.
        /// </summary>
        private static bool getTextXRefStrings(Session session, Dictionary<long, CrossReferenceInfoList> itxrefmap, CompoundDocumentQuery internalQuery, 
                                                List<DocumentQuery> extQueries, Document doc, string dblclick, long clickidx, out bool blankAreaClicked)
        {
            KeywordTypeList keywordTypeList = KeywordType.GetKeywordTypes(session.DataSourceName);

            blankAreaClicked = false;

            foreach (KeyValuePair<long, CrossReferenceInfoList> currPair in itxrefmap)
            {
                long targetDocType = currPair.Key;
                CrossReferenceInfoList crInfoList = currPair.Value;
                bool isExtQuery = isExternalDocumentType(session, targetDocType);

                DocumentQuery tempQuery = new DocumentQuery(session);
                // Only internal sub-queries turn sorting off; an external query runs on its own
                // and keeps its sort, which gets columns below.
                if (!isExtQuery)
                    tempQuery.AllowSort = false;
                tempQuery.Distinct = true;
                tempQuery.ConsumeQuery = false;

                // Always need to add Doc Type
                tempQuery.AddDocumentType(targetDocType);

                // These flags drive the acceptance test after the loop. With no regular entries
                // and one text keyword added, the query is kept. With all regular keywords added
                // but text entries present and none added, it is dropped. With neither kind of
                // entry, it is dropped.
                bool bAddedDateKW = false;
                bool bHasRegularKW = false;
                bool bDirtyKW = false;
                bool bDocMayHaveHits = false;
                int numAddedTxtKW = 0;
                long sourceDocType = 0;
                foreach (CrossReferenceInfo crInfo in crInfoList)
                {
                    sourceDocType = crInfo.SourceDocumentTypeID;
                    long keyType = crInfo.KeywordTypeID;
                    
                    // Add regular keywords
                    // Over-written date keywords
                    if (!crInfo.DoubleClickFlag && ((keyType == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDate)) || keyType > 0))
                    {
                        bHasRegularKW = true;
                        // Holds only the latest regular keyword result; the break on the first
                        // failure leaves it false, and the acceptance test then drops the query.
                        bAddedDateKW = addKeywordsOfType(session, keyType, doc, tempQuery);

                        // If missing a keyword then this is bad - do not exec query
                        if (bAddedDateKW == false)
                            break;
                    }

                    // Add specific text keywords, if valid
                    if (crInfo.DoubleClickFlag && keyType > 0)
                    {
                        bDocMayHaveHits = true;
                        // Each double-click entry overwrites blankAreaClicked, so the flag the
                        // caller sees is the last such entry's.
                        string searchCandidates = createCrossRefKeyword(crInfo, dblclick, clickidx, out blankAreaClicked);
                        if (!string.IsNullOrEmpty(searchCandidates))
                        {
                            KeywordType typeForKeyword = keywordTypeList.Find(keyType);
                            if (typeForKeyword != null)
                            {
                                Keyword keywordForSearchCandidates = typeForKeyword.CreateKeyword(session);

                                // So DEs can cross reference keywords they can't enter - need to handle keyword search names 
                                // If this text is too long, text search will try and fit text to size, not go out of bounds
                                string fitToSignatureData = searchCandidates.Substring(0, System.Convert.ToInt32(Math.Min(typeForKeyword.DataLength, searchCandidates.Length)));
                                // A date format is passed only for DateTime keyword types; other
                                // types parse with a null format.
                                string dateFormatToUse = (typeForKeyword.DataType == KeywordDataType.DateTime) ? crInfo.DateFormat : null;
                                if (!keywordForSearchCandidates.TrySetStringWithFormat(fitToSignatureData, dateFormatToUse))
                                {
                                    // Text that will not parse as this keyword type marks the
                                    // bucket dirty, so its query is skipped.
                                    bDirtyKW = true;
                                    break;
                                }
                                tempQuery.AddKeyword(keywordForSearchCandidates);
                                numAddedTxtKW++;
                            }
                        }
                    }
                }

                // if we couldn't handle a keyword, skip query - it's just bad data
                if (bDirtyKW)
                    continue;

                // 1. All regular keywords must be added successfully.
                // 2. There must be at least one keyword to search on.
                // 3. If text keywords are configured, at least one of them must have been added.
                if ((!bHasRegularKW || bAddedDateKW)
                    && (bHasRegularKW || (bDocMayHaveHits && numAddedTxtKW > 0))
                    && (!bDocMayHaveHits || numAddedTxtKW > 0))
                {
                    //Build external or internal queries
                    if (isExtQuery)
                    {
                        // Reached only when every regular keyword was added and at least one
                        // usable filter exists; external queries get their own columns because
                        // they are not part of the union.
                        addDisplayColumnsToCrossReferenceQuery(session, sourceDocType, ref tempQuery);
                        extQueries.Add(tempQuery);
                    }
                    else
                        internalQuery.AddQuery(tempQuery);
                }
            }

            // internalQuery is created by the caller just before this call, so the count reflects
            // only sub-queries added here.
            if (internalQuery.QueryCount == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Builds a case-insensitive, non-wildcard full-text query for one target type, with
        /// columns taken from the source document's type. Entries for the same target that disallow
        /// text search add filters: DocumentDate adds the source date as a one-day range, and other
        /// keyword types add each source value with And. An entry of the double-click keyword type
        /// adds nothing, which leaves isValidField false and makes the method return null.
        /// </summary>
        private static Text.ExternalTextQuery createTextSearchQuery(Session session, long targetDocTypeID, string searchline, Document sourceDocument, CrossReferenceInfoList crinfos)
        {
            if (targetDocTypeID > 0 && !string.IsNullOrEmpty(searchline))
            {
                TextSearchProperties props = new TextSearchProperties();
                props.CaseSensitive = false;
                props.WildcardSearch = false;
                props.SearchString = searchline;
                Text.ExternalTextQuery textQueryEx = new Text.ExternalTextQuery(session, props);
                
                addDisplayColumnsToCrossReferenceQuery(session, sourceDocument.DocumentTypeID, ref textQueryEx);

                textQueryEx.AddDocumentType(targetDocTypeID);

                bool isValidQuery = true;
                foreach (CrossReferenceInfo crInfo in crinfos)
                {
                    bool isValidField = false;
                    if (crInfo.GetTargetDocumentTypeID(session) == targetDocTypeID && !crInfo.AllowTextSearch)
                    {
                        if (crInfo.KeywordTypeID == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDate))
                        { 
                            textQueryEx.AddDateRange(sourceDocument.DocumentDate, sourceDocument.DocumentDate);
                            isValidField = true;
                        }
                        else if (crInfo.KeywordTypeID == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDoubleClick))
                        { }
                        else
                        {
                            bool foundKeyword = false;
                            foreach (Keyword keyword in sourceDocument.GetKeywordsOfType(crInfo.KeywordType))
                            {
                                textQueryEx.AddKeyword(keyword, KeywordOperator.Equal, KeywordRelation.And);
                                isValidField = true;
                                foundKeyword = true;
                            }
                            // A required keyword type with no value on the source document is an
                            // error, not a silent skip.
                            if (!foundKeyword)
                                throw new InvalidOperationException(string.Format("Keyword value for Keyword Type '{0}' (# {1}) is missing on target document", crInfo.KeywordType.Name, crInfo.KeywordType.ID.ToString()));
                        }

                        if (!isValidField)
                        {
                            isValidQuery = false;
                            break;
                        }
                    }
                }

                if (isValidQuery)
                {
                    return textQueryEx;
                }
            }
            return null;
        }

        #endregion

        #region Keyword Generators

        /// <summary>
        /// Cuts the text under the click, applies the entry's strip option, removes commas when
        /// AllowNumber is set and checks the allowed character kinds. Entries of the double-click
        /// keyword type always allow both letters and digits and skip that check.
        /// </summary>
        private static string createCrossRefKeyword(CrossReferenceInfo crInfo, string linetext, long clickidx, out bool blankAreaClicked)
        {
            blankAreaClicked = false;
            bool isDoubleClick = crInfo.KeywordTypeID == System.Convert.ToInt64(DefaultKeywordTypes.DocumentDoubleClick);

            bool allowChar = isDoubleClick || crInfo.AllowCharacter;
            bool allowNum = isDoubleClick || crInfo.AllowNumber;

            string candidate = getCandidateText(linetext,
                                                clickidx,
                                                allowChar,
                                                allowNum,
                                                crInfo.SingleSpaceContinue,
                                                out blankAreaClicked);

            // An empty candidate or a blank-area click is returned unchanged, without stripping.
            if (string.IsNullOrEmpty(candidate) || blankAreaClicked)
                return candidate;

            // The Options value is cast to a strip mode; a value that matches no case leaves the
            // candidate unchanged.
            CrossReferenceInfo.StripType type = (CrossReferenceInfo.StripType)crInfo.Options;
            switch (type)
            {
                case CrossReferenceInfo.StripType.None:
                    break;
                case CrossReferenceInfo.StripType.StripChars:
                    string stripChars = crInfo.StripCharacters;
                    //Strip the configured character sequence from the entire string
                    candidate = candidate.Replace(stripChars, string.Empty);
                    break;
                case CrossReferenceInfo.StripType.FrontCount:
                    //strip front characters
                    int frontCount = System.Convert.ToInt32(crInfo.FrontStripCount);

                    // With a front count of 3, "ABC12345" becomes "12345"; a count equal to or
                    // above the length leaves an empty string.
                    candidate = (frontCount >= candidate.Length) ? string.Empty : candidate.Substring(frontCount);
                    break;
                case CrossReferenceInfo.StripType.BackCount:
                    //strip back characters
                    int backCount = System.Convert.ToInt32(crInfo.BackStripCount);

                    // With a back count of 2, "ABC12345" becomes "ABC123"; a count equal to or
                    // above the length leaves an empty string.
                    candidate = (backCount >= candidate.Length) ? string.Empty : candidate.Substring(0, candidate.Length - backCount);
                    break;
                case CrossReferenceInfo.StripType.StripWhiteSpace:
                    //strip white space characters
                    candidate = candidate.Replace(" ", string.Empty);
                    break;
                default:
                    break;
            }

            // if it's all been stripped away
            if (string.IsNullOrEmpty(candidate))
                return candidate;

            // Tests the entry's own AllowNumber rather than allowNum, so double-click entries keep
            // their commas unless that flag is set; "1,234" becomes "1234".
            if (crInfo.AllowNumber)
            {
                // strip all commas at all times
                // Users are more likely to be searching on normalized strings
                candidate = candidate.Replace(",", string.Empty);
            }

            // The character-kind check runs only for entries that are not of the double-click
            // type, and only when the default encoding is single-byte; a failure yields an empty
            // candidate.
            if (!isDoubleClick && Encoding.Default.IsSingleByte && !validateDataType(crInfo, candidate))
            {
                candidate = string.Empty;
            }

            return candidate;
        }

        /// <summary>
        /// Checks characters only when both letters and numbers are disallowed; then any letter or
        /// numeric character fails, so "AB" fails while "--" passes. If either kind is allowed, it
        /// returns true without looking at the candidate.
        /// </summary>
        private static bool validateDataType(CrossReferenceInfo crinfo, string candidate)
        {
            bool allowChar = crinfo.AllowCharacter;
            bool allowNum = crinfo.AllowNumber;
            bool rv = true;

            if (!allowChar && !allowNum)
            {
                foreach (char currChar in candidate)
                {
                    if ((char.IsNumber(currChar) && !allowNum)
                        || (char.IsLetter(currChar) && !allowChar))
                    {
                        rv = false;
                        break;
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Reverses in place with XOR swaps between the two ends; the i &gt; j condition keeps an
        /// index from being swapped with itself. For example, "abc" becomes "cba".
        /// </summary>
        private static void reverse(StringBuilder sb)
        {
            //check for empty/single char strings; (no effect on reversing algorithm)
            if (sb.Length < 2)
                return;

            //perform the reversal of the current candidate
            for (int i = sb.Length - 1, j = 0; i > j; i--, j++)
            {
                sb[i] ^= sb[j];
                sb[j] ^= sb[i];
                sb[i] ^= sb[j];
            }
        }

        /// <summary>
        /// Collects allowed characters backward from the click index, reverses them, then continues
        /// forward from the character after the index. For "Ref ABC123 x" with letters and numbers
        /// allowed and a click at index 6, it gathers "CBA", reverses it to "ABC", adds "123" and
        /// stops at the space, giving "ABC123".
        /// </summary>
        private static string getCandidateText(string line, long index, bool allowChar, bool allowNum,
                bool allowSingleSpace, out bool blankAreaClicked)
        {
            blankAreaClicked = false;

            // The user has clicked outside of the line
            if (index >= line.Length || index < 0 || line.Length == 0)
            {
                // A click past the end, before the start or on an empty line is reported as a
                // blank-area click.
                blankAreaClicked = true;
                return string.Empty;
            }

            // The main crux of identifying cross-reference areas.

            // Take all runs of allowed chars around the clickidx 
            // if the administrator has specified that only single spaces may be skipped during
            // cross reference, check for that
            StringBuilder crossRefText = new StringBuilder(line.Length);

            // With allowSingleSpace, one whitespace character between runs is kept, and a second
            // one in a row ends the scan: "AB CD" is collected whole, while "AB  CD" stops at the
            // second space.
            int spaceRun = 0;
            // Initialize to moving backwards, then reverse the candidate and move forwards.
            int currMove = -1;
            // extra long required for index comparison below - stops integer overflow/underflow
            // this extra long is used to traverse the string in both directions
            for (long cIndex = index; cIndex < line.Length && cIndex >= 0; cIndex = cIndex + currMove)
            {
                // The long index fits in an int here because the loop condition keeps it inside
                // the line.
                char currChar = line[System.Convert.ToInt32(cIndex)];

                bool isValidTerminatingCharacter = true;
                // && binds tighter than ||, so a character is accepted either as a digit, '.', ','
                // or '-' when numbers are allowed, or as any non-digit, non-whitespace character,
                // punctuation included, when letters are allowed.
                if (allowNum && (char.IsDigit(currChar) || currChar == '.' || currChar == ','
                    || currChar == '-')|| allowChar && !char.IsDigit(currChar) && !char.IsWhiteSpace(currChar))
                {
                    crossRefText.Append(currChar);
                    spaceRun = 0;
                    isValidTerminatingCharacter = false;
                }
                else if (allowSingleSpace && char.IsWhiteSpace(currChar) && spaceRun == 0)
                {
                    crossRefText.Append(currChar);
                    spaceRun++;
                    isValidTerminatingCharacter = false;
                }

                // Next char isn't a valid character, let's do something about it.
                if (isValidTerminatingCharacter || cIndex == 0)
                {
                    // Where clickIndex is currently
                    if (currMove == -1)
                    {
                        // Moving backward, a stop at a rejected character or at index 0 either
                        // switches to the forward scan or ends the search.
                        if (crossRefText.Length > 0)
                        {
                            // Whatever they have clicked on seems to be a valid run, let's continue.

                            // See if the xRefText is only whitespace, if so we've clicked on an area where
                            // xRef will fail - and return back to the user.
                            spaceRun = (crossRefText.Length == 1 && char.IsWhiteSpace(crossRefText[0])) ? 1 : 0;

                            // Invert the run collection, then move forwards from the xRef index.
                            currMove = 1;
                            // The for-increment runs after continue, so the forward scan starts at
                            // index + 1 and the clicked character is not collected twice.
                            cIndex = index;
                            reverse(crossRefText);
                            continue;
                        }
                        else
                        {
                            // There's nothing here to xRef.
                            if (!char.IsWhiteSpace(currChar))
                            {
                                // Not a valid area to be clicked on
                                break;
                            }
                            // You've clicked into an area that is essentially blank
                            // set the flag on so we can report this back to the caller.
                            blankAreaClicked = true;
                            // Clicking on whitespace with nothing collected counts as a blank
                            // area; clicking on any other rejected character just returns empty.
                            break;
                        }
                    }
                    else
                    {
                        // A forward scan that ends with only one whitespace character collected
                        // means a lone space was clicked, which also counts as blank.
                        if (crossRefText.Length == 1 && char.IsWhiteSpace(crossRefText[0]))
                        {
                            blankAreaClicked = true;
                        }
                        break;
                    }
                }
            }

            // Trimming drops single spaces kept at either end of the run.
            return crossRefText.ToString().Trim();
        }
        #endregion

        #region TemplateCrossReference

        /// <summary>
        /// Matches configured identifier strings at fixed positions of the clicked line, then reads
        /// keyword values from the document's text stream at positions given relative to that line.
        /// All matching identifiers add to one shared query.
        /// </summary>
        private class TemplateCrossReference
        {
            internal TemplateCrossReference()
            { }
            public CrossReferenceResults ExecuteCrossReference(
                                            Document doc,
                                            string line,
                                            long row,
                                            Stream data)
            {
                bool isEmpty = false;
                CrossReferenceTemplateInfoList crTemplInfos = doc.DocumentType.CrossReferenceTemplateInformation;
                if (crTemplInfos.Count == 0)
                {
                    // Without template configuration this returns null, not an empty result, so
                    // callers must handle null.
                    return null;
                }

                bool matchedAnyTag = false;

                Session session = doc.Session;
                DocumentQuery metaQuery = new DocumentQuery(session);

                long sourceDocType = 0;
                foreach (CrossReferenceTemplateInfo crTemplInfo in crTemplInfos)
                {
                    sourceDocType = crTemplInfo.SourceDocumentTypeID;
                    // Entries with a nonzero IdentificationType are identifiers; entries with 0
                    // are the keyword rules that processKeysForTag gathers.
                    if (crTemplInfo.IdentificationType != 0)
                    {
                         if(processKeysForTag(crTemplInfo, crTemplInfos, line, row, data, metaQuery))
                            matchedAnyTag = true;
                    }
                }

                // Columns are added even when nothing matched; the query is then not put into the
                // results.
                addDisplayColumnsToCrossReferenceQuery(session, sourceDocType, ref metaQuery);

                CrossReferenceResults results = new CrossReferenceResults();
                if (matchedAnyTag == false)
                {
                    isEmpty = true;
                }
                else
                {
                    results.AddQuery(metaQuery);
                }

                results.EmptySearchString = isEmpty;
                return results;
            }


            private bool processKeysForTag(CrossReferenceTemplateInfo crTemplInfo, CrossReferenceTemplateInfoList crTemplInfos, string line, long row, Stream data, DocumentQuery docQuery)
            {
                long sourceDocType = crTemplInfo.SourceDocumentTypeID;
                long identifierLine = crTemplInfo.LineNumber;
                // ColumnNumber is 1-based: with column 5 and identifier "INV", the line matches
                // when characters 4 to 6 (0-based) read "INV".
                int identifierCol = (int)(crTemplInfo.ColumnNumber) - 1;
                long targetDocType = crTemplInfo.TargetDocumentTypeID;
                string identifierString = crTemplInfo.IdentificationString;
                int lineLen = line.Length;

                // The clicked row is compared with LineNumber as stored, without the -1 applied to
                // keyword rows below.
                if (identifierLine != row)
                {
                    return false;
                }

                foreach (char identifierChar in identifierString)
                {
                    if (identifierCol < lineLen)
                    {
                        if (line[identifierCol++] != identifierChar)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // An identifier that runs past the end of the line counts as a mismatch.
                        return false;
                    }
                }

                List<TemplateKey> savedKeys = new List<TemplateKey>();

                foreach (CrossReferenceTemplateInfo rule in crTemplInfos)
                {
                    if (rule.SourceDocumentTypeID == sourceDocType &&
                        rule.IdentificationType == 0 &&
                        rule.TargetDocumentTypeID == targetDocType)
                    {
                        // Only DateTime keyword types keep the rule's date format; for others it
                        // stays null, which later selects normalized parsing.
                        bool isDateKw = (KeywordType.FromID(docQuery.Session.DataSourceName, rule.KeywordTypeID).DataType == KeywordDataType.DateTime);
                        TemplateKey keyInfo = new TemplateKey();
                        keyInfo._docTypeID = rule.TargetDocumentTypeID;
                        keyInfo._keyTypeID = rule.KeywordTypeID;
                        keyInfo._keyRow = rule.LineNumber - 1;
                        keyInfo._keyColumn = rule.ColumnNumber - 1;
                        keyInfo._keyWidth = rule.Width;
                        keyInfo._dateFormat = isDateKw ? rule.DateFormat : null;
                        savedKeys.Add(keyInfo);
                    }
                }

                // A false result is logged and reported as no match, although keywords from
                // earlier tags stay in the shared query.
                if (!appendKeysToQuery(savedKeys, docQuery, data, identifierLine - 1))
                {
                    ErrorViewerWriter.Write(0, "Failed to find keyword value on line #" + identifierLine + " for Template Cross Reference in Document Type #" + sourceDocType, Microsoft.Extensions.Logging.LogLevel.Error);
                    
                    return false;
                }

                return true;
            }

            private bool appendKeysToQuery(List<TemplateKey> keys, DocumentQuery docQuery, Stream data, long idLineNum)
            {
                bool querySetAnyKeys = false;
                // One reader serves every key; the underlying stream is rewound before each
                // lookup, so it must support Seek.
                Meldanix.Core.IO.StreamReaderEx dataStream = new Meldanix.Core.IO.StreamReaderEx(data, Encoding.Default);

                foreach (TemplateKey key in keys)
                {
                    data.Seek(0, SeekOrigin.Begin);

                    long nDesiredLineNum = key._keyRow + idLineNum;
                    StringBuilder skippedLine = dataStream.SkipToLine(nDesiredLineNum);
                    // A missing line is treated as an error, while an empty line is only skipped.
                    if (skippedLine == null) { throw new NullReferenceException("Failed to get line from data stream"); }

                    if (skippedLine.Length == 0)
                    {
                        continue;
                    }

                    // With a 40-character line, column 35 and width 10, remainingBytes is 5 and 5
                    // characters are taken. A column at or past the end of the line gives 0 or
                    // less and throws.
                    int remainingBytes = (skippedLine.Length - (int)key._keyColumn);
                    int targBytes = Math.Min(remainingBytes, (int)key._keyWidth);
                    if (targBytes <= 0)
                    {
                        throw new ArgumentOutOfRangeException("Keyword is configured outside the range of the line for Template Cross Reference.");
                    }

                    // keep from adding multiple times
                    if (docQuery.AddDocumentType(key._docTypeID))
                    {
                        KeywordType type = KeywordType.FromID(docQuery.Session.DataSourceName, key._keyTypeID);
                        if (type == null)
                        {
                            throw new ArgumentException("Invalid keyword type ID (" + key._keyTypeID + ") specified", "id");
                        }

                        string candidateString = skippedLine.ToString((int)key._keyColumn, targBytes);

                        Keyword keyword = type.CreateKeyword(docQuery.Session);

                        // checking flag for performance over calling type.DataType()
                        if (key._dateFormat != null)
                        {
                            // Date keywords are parsed with the configured format; all others take
                            // the raw text as a normalized string.
                            keyword.SetStringWithFormat(candidateString, key._dateFormat);
                        }
                        else
                        {
                            keyword.SetNormalizedString(candidateString);
                        }
                        
                        // Or makes values from different keys and identifiers alternatives within
                        // the one query.
                        QueryKeyword queryKeyword = new QueryKeyword(docQuery.Session, keyword, KeywordOperator.Equal, KeywordRelation.Or, KeyQueryType.Normal);

                        // A keyword the query already holds is not added again; a failed add is an
                        // error.
                        if (!docQuery.QueryKeywords.Contains(queryKeyword) && !docQuery.AddKeyword(queryKeyword))
                        {
                            throw new InvalidOperationException("Failed to add keyword with ID# " + key._keyTypeID + " to document query.");
                        }

                        querySetAnyKeys = true;
                    }
                }
                return querySetAnyKeys;
            }

            /// <summary>
            /// A keyword rule resolved for one identifier match: 0-based row (relative to the
            /// identifier line) and column, width in characters, target and keyword type, and a
            /// date format that is set only for DateTime types.
            /// </summary>
            private struct TemplateKey
            {
                internal long _docTypeID;
                internal long _keyTypeID;
                internal long _keyRow;
                internal long _keyColumn;
                internal long _keyWidth;
                internal string _dateFormat;
            }
        }
        #endregion
    }
    #endregion
}
