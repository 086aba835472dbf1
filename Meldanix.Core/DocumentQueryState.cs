/*
 * Describes a document search as a set of named items stored through the QueryState base, and
 * turns that state into the root query element and the flags the query builder uses.
 * CreatePrimaryQueryElement builds the root element from a clause description, adding its document
 * types and groups and the DocumentStatus kept here. GetQueryFlagsForClause sums up which storage
 * areas the clause's keyword types touch. The custom elements held by the base are searched for an
 * institution element, and a stored folder type turns off security keywords.
 */
using System;
using System.Collections.Generic;
using Meldanix.Keywords;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a queryable state used to locate documents in the system.
    /// </summary>
   public class DocumentQueryState : QueryState
   {
        /// <summary>
        /// Control hints used by query processing
        /// </summary>
        public enum IndexHint : long
        {
            /// <summary>
            /// Enable
            /// </summary>
            Enable = 1L,
            /// <summary>
            /// Disable
            /// </summary>
            Disable = 2L,
            /// <summary>
            /// Add hint to query
            /// </summary>
            AddHint = 3L
        }

        /// <summary>
        /// Bit flags combined with OR in GetQueryFlagsForClause; each value is a distinct bit, so a
        /// result such as KeyTable | KeyItem | Distributed is 0x000B.
        /// </summary>
        [Flags]
        internal enum QueryFlags : long
        {
            None = 0L,
            KeyTable = 0X0001L,
            KeyItem = 0X0002L,
            Date = 0X0004L,
            Distributed = 0X0008L
        }

        internal const string FOLDER_FILTER_FLAGS = @"folderflags";
        internal const string STATIC_FOLDER_ITEM = @"StaticFolderItem";
        internal const string DYNAMIC_FOLDER_ITEMS = @"DynamicFolderItems";

        /// <summary>
        /// Creates a new DocumentQueryState
        /// </summary>
        public DocumentQueryState()
            : base()
        {
            // New states search only active documents unless a caller changes DocumentStatus;
            // CreatePrimaryQueryElement copies this value onto the root element.
            this.DocumentStatus = DocumentQuery.DocumentStatusOption.Active;
        }

        /// <summary>
        /// Passed as-is to the ItemDataQueryElement constructor when the primary element is built.
        /// </summary>
        internal bool IDOnlyQuery
        {
            get; set;
        }

        #region Note functionality properties

        internal IList<NoteType> NoteTypes
        {
            // Note properties are stored as named items in the base state, using their own names
            // as keys; the list properties have only a getter.
            get { return GetItemList<NoteType>("NoteTypes"); }
        }

        internal IList<String> NoteText
        {
            get { return GetItemList<String>("NoteText"); }
        }

        internal UserInfo NoteOwner
        {
            get { return GetItem<UserInfo>("NoteOwner"); }
            set { SetItem<UserInfo>("NoteOwner", value); }
        }

        internal DateRange NoteCreationDateRange
        {
            get { return GetItem<DateRange>("NoteCreationDateRange"); }
            set { SetItem<DateRange>("NoteCreationDateRange", value); }
        }

        internal DocumentQuery.DocumentStatusOption DocumentStatus
        {
            get { return GetItem<DocumentQuery.DocumentStatusOption>("DocumentStatus"); }
            set { SetItem<DocumentQuery.DocumentStatusOption>("DocumentStatus", value); }
        }

        #endregion, Note functionality properties

        /// <summary>
        /// Creates the query element that is the starting point of the query.
        /// </summary>
        /// <param name="session">The session to use.</param>
        /// <param name="qcd">The query clause descripion used by the query.</param>
        /// <returns>The query element that is the starting point of the query.</returns>
        public override IQueryElement CreatePrimaryQueryElement(Session session, QueryClauseDescription qcd)
        {
            ItemDataQueryElement item = new ItemDataQueryElement(IDOnlyQuery);

            // When a custom item type keyword element already exists, the clause's document types
            // are not added here; the groups below are added in either case.
            bool hasItemtypeKeyword = qcd.CustomElements.Exists(delegate(IQueryElement e) { return e is ItemtypeKeywordQueryElement; });
            if (!hasItemtypeKeyword)
            {
                foreach (DocumentType dt in qcd.KeywordTypeContainers)
                {
                    item.AddDocumentType(dt);
                }
            }

            // The groups are copied into a DocumentTypeGroupList and passed in one call; with no
            // groups, an empty list is still passed.
            DocumentTypeGroupList groups = new DocumentTypeGroupList();
            foreach (DocumentTypeGroup dtg in qcd.KeywordTypeContainerGroups)
            {
                groups.Add(dtg);
            }
            item.AddDocumentTypeGroups(groups);

            item.Status = this.DocumentStatus;
            return item;
        }

        internal QueryFlags GetQueryFlagsForClause(QueryClauseDescription desc)
        {
            QueryFlags result = QueryFlags.None;

            // Display-only keyword types add no flag; every other keyword type adds at least one.
            foreach (KeywordType kt in desc.KeywordTypes)
            {
                if (!desc.DisplayOnlyKeywordTypes.Contains(kt))
                {
                    bool matched = false;

                    // Only the first keyword type container is checked; with no containers, every
                    // keyword type falls through to the data type checks below.
                    if (desc.KeywordTypeContainers.Count > 0)
                    {
                        foreach (KeywordRecordType krt in desc.KeywordTypeContainers[0].KeywordRecordTypes)
                        {
                            // A keyword present in any record type other than KT counts as a key
                            // item that is also distributed, whatever its data type, and skips the
                            // checks below.
                            if (krt.Type != KeywordStorageType.KT && krt.IsKeywordTypePresent(kt))
                            {
                                result |= QueryFlags.KeyItem;
                                result |= QueryFlags.Distributed;
                                matched = true;
                                break;
                            }
                        }
                    }

                    if (matched == false)
                    {
                        // Date and time keywords never set Distributed through their distribution
                        // type; other keywords do when it is Distributed or DistributedAndIndexed.
                        if (kt.DataType != KeywordDataType.Date && kt.DataType != KeywordDataType.Time)
                        {
                            if (kt.DistributionType == (long)KeywordDistributionLocation.Distributed ||
                                kt.DistributionType == (long)KeywordDistributionLocation.DistributedAndIndexed)
                            {
                                result |= QueryFlags.Distributed;
                            }
                        }

                        // Example: a date keyword adds KeyTable, then a non-date keyword with
                        // distribution type Distributed adds KeyItem and Distributed, giving
                        // 0x000B.
                        if (kt.DataType == KeywordDataType.Date || kt.DataType == KeywordDataType.Time)
                        {
                            result |= QueryFlags.KeyTable;
                        }
                        else
                        {
                            result |= QueryFlags.KeyItem;
                        }

                        // Once KeyItem, KeyTable and Distributed are all set, the loop stops early,
                        // as later keyword types cannot add any flag.
                        if (Meldanix.Common.FlagUtility.IsFlagSet(result, QueryFlags.KeyItem)
                            && Meldanix.Common.FlagUtility.IsFlagSet(result, QueryFlags.KeyTable)
                            && Meldanix.Common.FlagUtility.IsFlagSet(result, QueryFlags.Distributed))
                        {
                            break;
                        }
                    }
                }
            }

            // Date comes from the clause's DateRange setting alone, independent of the keyword
            // types and of the early exit above.
            if (desc.DateRange)
            {
                result |= QueryFlags.Date;
            }

            return result;
        }

        /// <summary>
        /// Will return false if a folder type is used.
        /// </summary>
        public override bool CanAddSecurityKeywords
        {
            get
            {
                // Security keywords are allowed only when no FolderType item is stored and the
                // base state also allows them.
                return (GetItem<FolderType>("FolderType") == null)
                    && base.CanAddSecurityKeywords;
            }
        }

        internal override InstitutionQueryElement InstitutionElement
        {
            get
            {
                // Yields the first InstitutionQueryElement among the custom elements, or null when
                // none is present or the list is empty.
                InstitutionQueryElement element = null;
                foreach (CustomQueryElementBase cqeb in this.CustomElements)
                {
                    element = cqeb as InstitutionQueryElement;
                    if (element != null)
                    {
                        break;
                    }
                }
                return element;
            }
        }
   }
}
