/*
 * Turns the state's query keywords into KeywordQueryElement objects, grouping values that can
 * share one join. A static folder wins when both folder flags are set; otherwise the first dynamic
 * folder found supplies the keyword list and may force DISTINCT. The first element for each
 * keyword type is tagged "0", and each further element for that type gets the next number. A
 * "recordInstances" dictionary kept in the generator state counts elements per record type, and
 * RecordQueryElementBuilder reads those counts under the same key.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    internal class KeywordQueryElementBuilder : IQueryElementBuilder
    {
        public Boolean Build(Session session, QueryClauseDescription desc, QueryState state, QueryGeneratorState generatorState, QueryElementSet queryElements)
        {
            // Kept in the generator state rather than locally, so the counts survive across
            // builders and calls that share that state.
            var recordInstances = generatorState.GetItem<Dictionary<KeywordRecordType, long>>("recordInstances");

            if (recordInstances == null)
            {
                recordInstances = new Dictionary<KeywordRecordType, long>();
                generatorState.SetItem("recordInstances", recordInstances);
            }

            //These are the keywords the user wants to search on
            IList<QueryKeyword> queryKeywords = state.QueryKeywords;

            DocumentQuery.FolderFilterFlags flags = state.GetItem<DocumentQuery.FolderFilterFlags>("folderflags");
            Boolean hasStatic = false;
            Boolean hasDynamic = false;
            // The static-folder search runs only when both Dynamic and Static flags are set;
            // otherwise hasStatic stays false and any dynamic folder is used.
            if (flags.IsFlagSet(DocumentQuery.FolderFilterFlags.Dynamic) && flags.IsFlagSet(DocumentQuery.FolderFilterFlags.Static))
            {
                foreach (IQueryElement element in desc.CustomElements)
                {
                    StaticFolderQueryElement sfolder = element as StaticFolderQueryElement;
                    if (sfolder != null)
                    {
                        hasStatic = true;
                        break;
                    }
                }
            }

            if (!hasStatic)
            {
                DynamicFolderQueryElement folder = null;
                // Only the first DynamicFolderQueryElement in the custom elements is used; later
                // ones are ignored.
                foreach (IQueryElement element in desc.CustomElements)
                {
                    folder = element as DynamicFolderQueryElement;
                    if (folder != null)
                    {
                        break;
                    }
                }
                if (folder != null)
                {
                    Boolean sameStorage = false;
                    // The folder's list replaces the state's keywords. A true sameStorage turns on
                    // the Distinct option in the shared generator state, which later builders see
                    // too.
                    queryKeywords = folder.InsertKeywords(session, state, out sameStorage);
                    if (sameStorage)
                    {
                        generatorState.Options = generatorState.Options.SetFlag(QueryGeneratorOptions.Distinct, true);
                    }
                    hasDynamic = true;
                }
            }

            // elementMap holds the current element for each keyword type, and tagMap the last tag
            // number used for that type. Both maps are always filled together.
            Dictionary<KeywordType, KeywordQueryElement> elementMap = new Dictionary<KeywordType, KeywordQueryElement>();
            Dictionary<KeywordType, long> tagMap = new Dictionary<KeywordType, long>();

            KeywordQueryElement lastKeywordElement = null;
            foreach (QueryKeyword key in queryKeywords)
            {
                KeywordType keywordType = key.Keyword.KeywordType;
                //If we have a dynamic, we need to remove any keyword types that are not part of the folder, because of security
                //it's OK if we just leave them in because security will never be set if the user is not allowed to see that value
                if ((hasDynamic && desc.Context.KeywordTypes.Find(key.Keyword.KeywordType.ID) != null)
                    || ((Meldanix.Data.Legacy.DataObjectListBase<KeywordType>) desc.KeywordTypes).Find(key.Keyword.KeywordType.ID) != null
                    || desc.ForceStorage.TryGetValue(keywordType, out KeywordRecordType forcedKeywordRecordType))
                {
                    KeywordQueryElement element;
                    //If we have never seen this keywordType before, create a new query element
                    if (!elementMap.TryGetValue(keywordType, out element))
                    {
                        // hasStatic is passed as the display argument, so elements are marked for
                        // display only when a static folder is present.
                        element = createElement(session, desc, key, hasStatic, out KeywordRecordType recordType);
                        incrementInstanceCount(recordInstances, recordType);
                        elementMap.Add(keywordType, element);
                        tagMap.Add(keywordType, 0);
                        element.Tag = "0";
                        queryElements.Add(element);
                        lastKeywordElement = element;
                    }
                    else if ((lastKeywordElement.LastQueryKeyword.Relation == 0 && lastKeywordElement.LastQueryKeyword.Operator == 0) || lastKeywordElement.LastQueryKeyword.SecurityKeyword != key.SecurityKeyword)
                    {
                        if (!tagMap.TryGetValue(keywordType, out var count))
                        {
                            // Cannot happen while every elementMap entry gets a tagMap entry in
                            // the same step.
                            throw new InvalidOperationException("There should always be a count here.");
                        }
                        element = createElement(session, desc, key, hasStatic, out KeywordRecordType recordType);

                        // Searching for two different multi-values with a single column that produces an AND clause in the WHERE fails
                        // This block also assures that we do not join with two tables of the same multi-value column
                        if (recordType.Type == KeywordStorageType.AndList && lastKeywordElement.LastQueryKeyword.SecurityKeyword == key.SecurityKeyword)
                        {
                            // Stops at once and returns true without adding the new element or
                            // counting its record type; the remaining keywords are not processed.
                            return true;
                        }

                        incrementInstanceCount(recordInstances, recordType);
                        elementMap[keywordType] = element;
                        // Tags are pre-incremented, so a type's elements are tagged "0", "1", "2"
                        // and so on.
                        tagMap[keywordType] = ++count;
                        element.Tag = count.ToString();
                        queryElements.Add(element);
                        lastKeywordElement = element;
                    }
                    element.AddValue(key);
                }
            }
            return false;
        }

        /// <summary>
        /// The first element of a record type stores 1, and each later one adds one; two elements
        /// of the same type therefore leave 2.
        /// </summary>
        private void incrementInstanceCount(Dictionary<KeywordRecordType, long> recordInstances, KeywordRecordType recordType)
        {
            if (recordInstances.TryGetValue(recordType, out var count))
            {
                recordInstances[recordType] = ++count;
            }
            else
            {
                recordInstances.Add(recordType, 1);
            }
        }

        /// <summary>
        /// The context takes precedence: when set, the record type comes from it and the element is
        /// not forced. Without a context, the ForceStorage entry is applied to the element. With
        /// neither, an exception names the keyword type ID.
        /// </summary>
        private KeywordQueryElement createElement(Session session, QueryClauseDescription desc, QueryKeyword queryKey, Boolean display, out KeywordRecordType recordType)
        {
            var element = new KeywordQueryElement(queryKey.QueryType, queryKey.Keyword.KeywordType, true, display, session);
            recordType = null;

            if (desc.Context != null)
            {
                //If the context is not null, override whatever the storage ID is
                recordType = KeywordRecordType.GetKeywordRecordTypeForKeywordType(desc.Context, queryKey.Keyword.KeywordType.ID);
            }
            else if (desc.ForceStorage.TryGetValue(queryKey.Keyword.KeywordType, out recordType))
            {
                element.ForceKeywordRecordType(recordType);
            }
            else
            {
                throw new InvalidOperationException("No StorageID for KeywordType: " + queryKey.Keyword.KeywordType.ID);
            }
            return element;
        }
    }
}
