/*
 * Restricts query results to items filed in one or more static folders. The folder-item table,
 * alias fxi, is joined to the primary element on itemnum, and foldernum is filtered with one
 * positional parameter per folder. The element can also add fxi.dateadded and fxi.seqnum select
 * columns and report sort positions for the folder's sort order. The Intersect flag, and for some
 * columns the Dynamic flag, suppress that sort support. Sort behaviour follows the folder type of
 * the folder passed to the constructor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Schema = FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    internal class StaticFolderQueryElement : QueryElementBase
    {
        /// <summary>
        /// The guard rejects a folder whose type is not static before anything is stored.
        /// </summary>
        internal StaticFolderQueryElement(Folder folder, DocumentQuery.FolderFilterFlags flags)
        {
            Guard.VerifyArgumentNotFalse(folder.FolderType.IsContentTypeStatic, "folderStatic");
            _folders.Add(folder);

            _folderType = folder.FolderType;
            _flags = flags;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so a clone shares the same _folders list with the original.
        /// </summary>
        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        #region IQueryElement Implementation

        public override string TableName
        {
            get
            {
                return "dranerel.folderxitem";
            }
        }

        public override string Alias
        {
            get
            {
                return "fxi";
            }
        }

        /// <summary>
        /// The column count uses the same tests as GetSelectClauseColumn, so it is 0, 1 or 2. The
        /// generator relies on it to compute ORDER BY ordinals.
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                long count = 0;

                if (SortByDateAdded && FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Intersect) == false)
                {
                    count++;
                }
                if (SortBySequenceNumber && FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Dynamic | DocumentQuery.FolderFilterFlags.Intersect) == false)
                {
                    count++;
                }

                return count;
            }
        }

        internal bool SortByDateAdded
        {
            get
            {
                return _sortByDateAdded;
            }
            set
            {
                _sortByDateAdded = value;
            }
        }

        internal bool SortBySequenceNumber
        {
            get
            {
                return _sortBySequence;
            }
            set
            {
                _sortBySequence = value;
            }
        }

        /// <summary>
        /// Added folders are ORed in the WHERE clause. The folder type stays the one taken from the
        /// constructor's folder.
        /// </summary>
        internal void AddStaticFolder(Folder folder)
        {
            Guard.VerifyArgumentNotFalse(folder.FolderType.IsContentTypeStatic, "folderStatic");
            _folders.Add(folder);
        }

        /// <summary>
        /// The index argument is not consulted: the two sort properties and the flags alone decide
        /// what is written. The result is true when anything was appended.
        /// </summary>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            bool parametersUsed = false;

            if (SortByDateAdded && FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Intersect) == false)
            {
                queryState.Builder.Append("fxi.dateadded");
                parametersUsed = true;
            }
            if (SortBySequenceNumber && FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Dynamic | DocumentQuery.FolderFilterFlags.Intersect) == false)
            {
                queryState.Builder.Append("fxi.seqnum");
                parametersUsed = true;
            }

            return parametersUsed;
        }

        /// <summary>
        /// Writes the table only when there is at least one folder and the fxi alias is still free
        /// in this clause. A single folder sorted by file type or document date also brings in the
        /// doctype table as dtype, unless Intersect is set.
        /// </summary>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            if (_folders.Count > 0 && queryState.CanAddAlias(Alias))
            {
                queryState.Builder.Append(TableName).Append(" ").Append(Alias);
                if (_folders.Count == 1)
                {
                    switch (_folderType.FolderSortOrder)
                    {
                        // Items in FileType or DocumentDate ordering sorted by static folder sequence numbers need
                        // access to the doctype for the ordering based on the doctype
                        case FolderType.SortOrder.FileType:
                        case FolderType.SortOrder.DocumentDate:
                            if (FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Intersect) == false)
                            {
                                if (queryState.CanAddAlias("dtype"))
                                {
                                    queryState.Builder.Append(", dranerel.doctype dtype");
                                }
                            }
                            break;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the itemnum join to the primary element's alias, followed by the folder filter.
        /// Example with three folders: "( fxi.foldernum = ? OR fxi.foldernum = ? OR fxi.foldernum =
        /// ? )" with three Integer parameters added in folder order. With no folders, nothing is
        /// written and false is returned.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            if (_folders.Count > 0)
            {
                queryState.Builder.AppendFormat("{0}.itemnum = {1}.itemnum AND ", this.PrimaryElement.Alias, this.Alias);
                if (_folders.Count == 1)
                {
                    queryState.Builder.AppendFormat("{0}.foldernum = ?", this.Alias);
                    queryState.AddParameter(DataType.Integer, _folders[0].ID);
                }
                else
                {
                    bool first = true;
                    queryState.Builder.Append("( ");
                    foreach (Folder folder in _folders)
                    {
                        if (first)
                        {
                            queryState.Builder.AppendFormat("{0}.foldernum = ?", this.Alias);
                        }
                        else
                        {
                            queryState.Builder.AppendFormat(" OR {0}.foldernum = ?", this.Alias);
                        }
                        queryState.AddParameter(DataType.Integer, folder.ID);
                        first = false;
                    }
                    queryState.Builder.Append(" )");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns this element's 1-based column position for the folder's sort order, or 0 when
        /// the item or the folder type is unsorted. Item columns are looked up through the itemdata
        /// table definition. The folder-specific orders return 1 when not suppressed by Intersect
        /// or Dynamic. DocumentTypeSequence needs a dynamic document type group.
        /// </summary>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            if (item.SortOrder != Meldanix.DisplayItemOrder.Unsorted && _folderType.FolderSortOrder != FolderType.SortOrder.Unsorted)
            {
                switch (_folderType.FolderSortOrder)
                {
                    case FolderType.SortOrder.ItemDate:
                    case FolderType.SortOrder.ItemDateTime:
                        return getColumnIndex(_tableDef, Schema.itemdata.Columns.ITEMDATE);

                    // Items in DocumentDate order sorted by static folder sequence numbers need access to the
                    // doctype for the DD column
                    case FolderType.SortOrder.DocumentTypeSequence:
                    case FolderType.SortOrder.FileType:
                    case FolderType.SortOrder.DocumentDate:
                        if (_folderType.FolderSortOrder != FolderType.SortOrder.DocumentTypeSequence || _folderType.IsContentTypeDynamicDocumentTypeGroup)
                        {
                            if (FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Intersect) == false)
                            {
                                return 1;
                            }
                        }
                        break;

                    case FolderType.SortOrder.ItemName:
                    case FolderType.SortOrder.ItemNameDescending:
                        return getColumnIndex(_tableDef, Schema.itemdata.Columns.ITEMNAME);

                    case FolderType.SortOrder.DocumentID:
                    case FolderType.SortOrder.DocumentIDDescending:
                        return getColumnIndex(_tableDef, Schema.itemdata.Columns.ITEMNUM);

                    case FolderType.SortOrder.SequenceNumber:
                    case FolderType.SortOrder.DescendingSequenceNumber:
                        if (FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Intersect) == false)
                        {
                            return 1;
                        }
                        break;

                    case FolderType.SortOrder.DateAdded:
                        if (FlagUtility.IsFlagSet(_flags, DocumentQuery.FolderFilterFlags.Dynamic | DocumentQuery.FolderFilterFlags.Intersect) == false)
                        {
                            return 1;
                        }
                        break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Orders in the listed group are ascending. DocumentTypeSequence is ascending only for a
        /// dynamic document type group. Every other order, including Unsorted, reports DESC.
        /// </summary>
        public override QuerySortOrder SortOrder
        {
            get
            {
                switch (_folderType.FolderSortOrder)
                {
                    case FolderType.SortOrder.ItemDate:
                    case FolderType.SortOrder.DocumentTypeSequence:
                    case FolderType.SortOrder.FileType:
                    case FolderType.SortOrder.ItemName:
                    case FolderType.SortOrder.DocumentID:
                    case FolderType.SortOrder.SequenceNumber:
                        // DocumentTypeSequence is handled based on whether on not the folder is a dynamic Document Type Group
                        if (_folderType.FolderSortOrder != FolderType.SortOrder.DocumentTypeSequence || _folderType.IsContentTypeDynamicDocumentTypeGroup)
                        {
                            return QuerySortOrder.ASC;
                        }
                        break;
                }
                return QuerySortOrder.DESC;
            }
        }

        #endregion

        #region Member Variables

        private FolderType _folderType;
        /// <summary>
        /// One entry per folder, beginning with the folder given to the constructor.
        /// </summary>
        private System.Collections.Generic.List<Folder> _folders = new List<Folder>();
        private DocumentQuery.FolderFilterFlags _flags;
        /// <summary>
        /// The table definition is static, so it is loaded once and shared by all instances.
        /// </summary>
        private static TableDefinition _tableDef = TableDefinitionManager.GetTableDefinition<itemdata>();
        private bool _sortByDateAdded;
        private bool _sortBySequence;

        #endregion
    }
}
