/*
 * Builds and caches the order in which keyword types and keyword records are shown for a keyword
 * type container, and fills that order with a container's actual keywords. GetDisplayKeywords
 * groups the container's keyword types into record types through displayKeywordListWork and caches
 * the result per data source. The restricted variants start from that list and drop hidden keyword
 * types or keywords unless the caller asks for them, the container has none, or the session's
 * privilege provider grants access. GetKeywordRecordsInDisplayOrder walks the display list and
 * builds records from the container's existing keywords, or blank keywords where none exist;
 * GetKeywordsInDisplayOrder flattens that result.
 */
using System;
using System.Collections.Concurrent;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Utility class used by ImageRight display and HandShake for displaying keywords in the correct order
    /// </summary>
    public static class KeywordDisplayUtility
    {
        /// <summary>
        /// Gets the keyword records for display.
        /// </summary>
        /// <param name="kwdTypeContainer">The KeywordTypeContainer to create the keyword records for.</param>
        /// <returns>Returns a KeywordRecordTypeList to be used for sorting keyword records.</returns>
        public static KeywordRecordTypeList GetDisplayKeywords(IKeywordTypeContainer kwdTypeContainer)
        {
            // An empty container yields a new empty list that is not cached. Otherwise the result
            // is cached in the data source cache named by the first keyword type, in one
            // dictionary keyed by the container, so later calls with an equal container return the
            // same list instance.
            KeywordRecordTypeList returnList;
            if (((KeywordTypeList)kwdTypeContainer.KeywordTypes).IsEmpty)
            {
                returnList = new KeywordRecordTypeList();
            }
            else
            {
                // GetOrAdd runs displayKeywordListWork only when the container has no entry yet,
                // and the stored list is shared by every later caller for that container.
                returnList = DataSource.GetCache(((KeywordTypeList)kwdTypeContainer.KeywordTypes)[0].DataSourceName)
                    .GetOrAddItem(CacheKey.KeywordRecordTypeListForDisplay, () => new ConcurrentDictionary<IKeywordTypeContainer, KeywordRecordTypeList>())
                    .GetOrAdd(kwdTypeContainer, displayKeywordListWork);
            }

            return returnList;
        }

        /// <summary>
        /// Gets a restricted list of keyword records for display depending on user rights.
        /// </summary>
        /// <param name="kwdTypeContainer">The KeywordTypeContainer to create keyword records for.</param>
        /// <param name="session">Session from which the user rights are checked.</param>
        /// <param name="getHiddenKeywords">If true, it also returns hidden keywords.</param>
        public static KeywordRecordTypeList GetRestrictedDisplayKeywords(IKeywordTypeContainer kwdTypeContainer,
                                                                  Session session,
                                                                  bool getHiddenKeywords)
        {
            // The unfiltered shared list is returned when hidden types are requested, when the
            // container hides nothing, or when the session may access restricted keywords.
            // Otherwise a filtered list is cached per session, keyed by container ID.
            KeywordRecordTypeList list = null;
            if (((KeywordTypeList)kwdTypeContainer.KeywordTypes).IsEmpty)
            {
                list = new KeywordRecordTypeList();
            }
            else if ((getHiddenKeywords)
                || (kwdTypeContainer.HiddenKeywordTypes.Count == 0)
                || (session.PrivilegeProvider.CanAccessRestrictedKeywords(kwdTypeContainer)))
            {
                list = GetDisplayKeywords(kwdTypeContainer);
            }
            else
            {
                System.Collections.Generic.Dictionary<long, KeywordRecordTypeList> dict = null;
                // The per-session dictionary is created on first use and stored in the session
                // cache, so later calls in the same session reuse it.
                if (!(session.Cache.TryGetItem<System.Collections.Generic.Dictionary<long, KeywordRecordTypeList>>(CacheKey.RestrictedKeywordRecordTypeListForDisplay, out dict)))
                {
                    session.Cache.TryAddItem(CacheKey.RestrictedKeywordRecordTypeListForDisplay, () => new System.Collections.Generic.Dictionary<long, KeywordRecordTypeList>(), out dict);
                }

                // A container ID seen before in this session returns the list built then, without
                // checking rights again.
                if (dict.ContainsKey(kwdTypeContainer.ID))
                {
                    dict.TryGetValue(kwdTypeContainer.ID, out list);
                }
                else
                {
                    list = restrictedKeywordRecordTypeListForDisplay(kwdTypeContainer);
                    dict.Add(kwdTypeContainer.ID, list);
                }
            }

            return list;
        }
        /// <summary>
        /// Rebuilds each display record with only its non-hidden keyword types, keeping the
        /// record's ID, name and storage type. A record whose types are all hidden stays in the
        /// list with an empty type list.
        /// </summary>
        private static KeywordRecordTypeList restrictedKeywordRecordTypeListForDisplay(IKeywordTypeContainer kwdTypeContainer)
        {
            KeywordRecordTypeList list = GetDisplayKeywords(kwdTypeContainer);
            KeywordRecordTypeList restrictedList = new KeywordRecordTypeList();
            KeywordTypeList hiddenList = (KeywordTypeList)kwdTypeContainer.HiddenKeywordTypes;
            if (hiddenList.Count > 0)
            {
                foreach (KeywordRecordType record in list)
                {
                    KeywordTypeList restrictedTypes = getRestrictedKeywordTypes(record.KeywordTypes, hiddenList);
                    KeywordRecordType restrictedRecord = new KeywordRecordType(record.ID, record.Name, restrictedTypes);
                    restrictedRecord.Type = record.Type;
                    restrictedList.Add(restrictedRecord);
                }
            }
            else
            {
                // With no hidden types, the shared cached list itself is returned rather than a
                // copy.
                restrictedList = list;
            }

            return restrictedList;
        }

        /// <summary>
        /// Keeps the order of the input list and drops every type contained in hiddenKeywords.
        /// </summary>
        private static KeywordTypeList getRestrictedKeywordTypes(KeywordTypeList list, KeywordTypeList hiddenKeywords)
        {
            KeywordTypeList restList = new KeywordTypeList();
            foreach (KeywordType type in list)
            {
                if (!hiddenKeywords.Contains(type))
                {
                    restList.Add(type);
                }
            }

            return restList;
        }

        /// <summary>
        /// Walks the container's keyword types in order and groups runs of consecutive types
        /// belonging to the same record type into one entry. All consecutive standalone types, even
        /// from different standalone records, go into one newly created standalone record. Example:
        /// types A1, A2 (record A), S1 (standalone S), T1 (standalone T), B1 (record B) give A,
        /// then a new standalone record holding S1 and T1, then B. If A's types appear again after
        /// B, A is added a second time.
        /// </summary>
        private static KeywordRecordTypeList displayKeywordListWork(IKeywordTypeContainer kwdTypeContainer)
        {
            // Maps each keyword type to the first record type listing it, because TryAdd keeps an
            // existing entry. A type listed by several record types is grouped under the first one
            // only.
            ConcurrentDictionary<KeywordType, KeywordRecordType> kwdRecordTable = new ConcurrentDictionary<KeywordType, KeywordRecordType>();

            foreach (KeywordRecordType kwdRecordType in kwdTypeContainer.KeywordRecordTypes)
            {
                foreach (KeywordType kwdType in kwdRecordType.KeywordTypes)
                {
                    kwdRecordTable.TryAdd(kwdType, kwdRecordType);
                }
            }

            KeywordRecordTypeList returnList = new KeywordRecordTypeList();
            KeywordRecordType currentKwdRecordType = null;

            foreach (IKeywordType keywordType in kwdTypeContainer.KeywordTypes)
            {
                // Every keyword type of the container must belong to some record type, or the
                // indexer throws KeyNotFoundException.
                KeywordRecordType kwdRecordType = kwdRecordTable[(KeywordType)keywordType];

                // The reference check skips repeated types of the same non-standalone record. For
                // standalone types, current holds the newly created record, so the check always
                // passes and each standalone type is appended below.
                if (!Object.ReferenceEquals(currentKwdRecordType, kwdRecordType))
                {
                    bool isStandaloneType = (kwdRecordType.Type == KeywordStorageType.Standalone);
                    bool previousWasStandalone = (currentKwdRecordType != null &&
                        currentKwdRecordType.Type == KeywordStorageType.Standalone);

                    // The finished record is emitted when the record changes, except between two
                    // standalone runs, which are merged instead of emitted.
                    if (currentKwdRecordType != null &&
                        !(previousWasStandalone && isStandaloneType))
                    {
                        returnList.Add(currentKwdRecordType);
                    }

                    // Start new kwd record type...
                    if (isStandaloneType)
                    {
                        // Only the first standalone type of a run creates a new record. Later
                        // standalone types reuse it, so the Add below always has a non-null
                        // target.
                        if (!previousWasStandalone)
                        {
                            // Create the new standalone kwd record
                            currentKwdRecordType = KeywordRecordType.CreateNewStandaloneKeywordRecordType(null);
                        }

                        // Kwd record is guaranteed to be initialized... just add to current type
                        currentKwdRecordType.KeywordTypes.Add((KeywordType)keywordType);
                    }
                    else
                    {
                        currentKwdRecordType = kwdRecordType;
                    }
                }
            }

            // The last kwd record has to be added - it isn't caught by the
            // current assignment logic... but maybe it was if it was standalone!
            if (currentKwdRecordType != null)
            {
                // The last record is never emitted inside the loop, whether it is standalone or
                // not, so it is added here. It is null only when the container has no keyword
                // types.
                returnList.Add(currentKwdRecordType);
            }

            return returnList;
        }

        /// <summary>
        /// Gets a KeywordList to be used to create the container's KeywordRecordList.
        /// </summary>
        public static KeywordList GetRestrictedKeywords(bool getHiddenKeywords,
                                                        ISession session,
                                                        Document doc)
        {
            return getRestrictedKeywords(getHiddenKeywords, session, doc.KeywordRecords, doc.DocumentType);
        }

        /// <summary>
        /// Gets a KeywordList to be used to create a KeywordRecordList.
        /// </summary>
        public static KeywordList GetRestrictedKeywords(bool getHiddenKeywords,
                                                        ISession session,
                                                        KeywordRecordList keywordRecordList,
                                                        DocumentType docType)
        {
            return getRestrictedKeywords(getHiddenKeywords, session, keywordRecordList, docType);
        }

        /// <summary>
        /// In the unrestricted case the record list's own Keywords list is returned, not a copy.
        /// Otherwise a new list keeps the original order and leaves out keywords whose type the
        /// document type hides.
        /// </summary>
        private static KeywordList getRestrictedKeywords(bool getHiddenKeywords,
                                                         ISession session,
                                                         KeywordRecordList keywordRecordList,
                                                         DocumentType docType)
        {
            KeywordList restrictedList = keywordRecordList.Keywords;
            if (getHiddenKeywords ||
                docType.HiddenKeywordTypes.Count == 0 ||
                session.PrivilegeProvider.CanAccessRestrictedKeywords(docType))
            {
                // Return keyword list as is
                return restrictedList;
            }
            else
            {
                // Have to build a restricted list of keywords
                restrictedList = new KeywordList();
                KeywordTypeList hiddenList = docType.HiddenKeywordTypes;
                foreach (Keyword kwd in keywordRecordList.Keywords)
                {
                    if (!hiddenList.Contains(kwd.KeywordType))
                    {
                        restrictedList.Add(kwd);
                    }
                }
            }

            return restrictedList;
        }

        /// <summary>
        /// This method gets the display keywords that exist in the input keyword container.
        /// </summary>
        public static KeywordRecordList GetKeywordRecordsInDisplayOrder(Session session,
            IKeywordContainer container,
            IKeywordTypeContainer typeContainer,
            bool returnHiddenKeywordTypes)
        {
            KeywordList containerKeywords = ((KeywordRecordList)container.KeywordRecords).Keywords;
            KeywordRecordTypeList displayableKwds = GetDisplayKeywords(typeContainer);

            KeywordRecordList retVal = new KeywordRecordList();
            foreach (KeywordRecordType recordType in displayableKwds)
            {
                if (recordType.Type == KeywordStorageType.Standalone)
                {
                    KeywordRecord standaloneRecord = recordType.CreateKeywordRecord(session);
                    foreach (KeywordType kwdType in recordType.KeywordTypes)
                    {
                        if (returnHiddenKeywordTypes || isKeywordTypeVisible(session, typeContainer, kwdType))
                        {
                            bool hasKey = false;
                            foreach (Keyword kwd in containerKeywords.GetKeywordsOfType(kwdType))
                            {
                                standaloneRecord.AddKeyword(kwd);
                                hasKey = true;
                            }

                            if (!hasKey)
                            {
                                Keyword kwd = kwdType.CreateKeyword(session);
                                standaloneRecord.AddKeyword(kwd);
                            }
                        }
                    }

                    retVal.Add(standaloneRecord);
                }
                else
                {
                    // Check the container's record
                    bool foundKwdRecAtIndex = false;
                    // All matching container records are copied, so a record type used several
                    // times appears several times, in the container's order.
                    foreach (KeywordRecord kwdRecord in container.KeywordRecords)
                    {
                        if (kwdRecord.KeywordRecordType == recordType)
                        {
                            KeywordRecord rec = recordType.CreateKeywordRecord(session);
                            // Copying the ID ties the display copy to the stored record.
                            rec.ID = kwdRecord.ID;

                            foreach (KeywordType kwdType in kwdRecord.KeywordRecordType.KeywordTypes)
                            {
                                if ((returnHiddenKeywordTypes) || (isKeywordTypeVisible(session, typeContainer, kwdType)))
                                {
                                    // Only the first keyword of each type in the record is copied.
                                    rec.AddKeyword(kwdRecord.Keywords.GetKeywordsOfType(kwdType)[0]);
                                }
                            }
                            retVal.Add(rec);
                            foundKwdRecAtIndex = true;
                        }
                    }

                    // Every display record type produces at least one record, so the result always
                    // follows the full display layout.
                    if (!foundKwdRecAtIndex)
                    {
                        // Create empty kwd record
                        KeywordRecord rec = recordType.CreateKeywordRecord(session);
                        foreach (KeywordType kwdType in rec.KeywordRecordType.KeywordTypes)
                        {
                            if ((returnHiddenKeywordTypes) || (isKeywordTypeVisible(session, typeContainer, kwdType)))
                            {
                                Keyword kwd = kwdType.CreateKeyword(session);
                                rec.AddKeyword(kwd);
                            }
                        }
                        retVal.Add(rec);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// This method gets the display keywords that exist in the input keyword container.
        /// </summary>
        public static KeywordList GetKeywordsInDisplayOrder(Session session,
            IKeywordContainer container,
            IKeywordTypeContainer typeContainer,
            bool returnHiddenKeywordTypes)
        {
            // The keywords come out record by record in display order, with the same visibility
            // filtering as the records.
            KeywordRecordList displayableKwdRecords = GetKeywordRecordsInDisplayOrder(session, container, typeContainer, returnHiddenKeywordTypes);
            KeywordList retList = new KeywordList();

            foreach (KeywordRecord kwdRecord in displayableKwdRecords)
            {
                foreach (Keyword kwd in kwdRecord.Keywords)
                {
                    retList.Add(kwd);
                }
            }

            return retList;
        }

        /// <summary>
        /// A type counts as hidden if it is marked Invisible or if the container hides it for this
        /// session. Either one makes it not visible.
        /// </summary>
        private static bool isKeywordTypeVisible(Session session, IKeywordTypeContainer typeContainer, KeywordType kt)
        {
            if (kt.Invisible || typeContainer.IsKeywordTypeHiddenForSession(session, kt))
            {
                return false;
            }

            return true;
        }
    }
}
