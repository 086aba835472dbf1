/*
 * Builds the SQL fragments for the item data table: its select list, its sort column lookup, its
 * FROM entry and its WHERE filter on document types, type groups and status. Callers first
 * configure the element through the constructor's id-only flag, AddDocumentType,
 * AddDocumentTypeGroups and Status. The query generator then asks it for each clause and passes a
 * shared QueryGeneratorState, whose builder receives the text and whose parameter list receives
 * values in placeholder order. The table layout comes from one static table definition shared by
 * all instances, and select and sort positions are indexes into that definition's column array.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Data;

namespace Meldanix.Core
{
    internal class ItemDataQueryElement : QueryElementBase, IItemDataQueryElement
    {
        #region Constructor
        internal ItemDataQueryElement() : base() { }
        /// <summary>
        /// When idOnlyQuery is true, the select list shrinks to a single column and every sort
        /// lookup returns 0.
        /// </summary>
        internal ItemDataQueryElement(bool idOnlyQuery) : this()
        {
            _idOnlyQuery = idOnlyQuery;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call adds one more entry, duplicates included, and in the WHERE clause every entry
        /// becomes its own OR'd comparison with its own parameter.
        /// </summary>
        public void AddDocumentType(DocumentType docType)
        {
            DocumentTypeElement element = new DocumentTypeElement();
            element.docType = docType;
            _docTypes.Add(element);
        }
        /// <summary>
        /// Replaces any earlier group list rather than merging with it. The caller's list object
        /// itself is kept, so later changes the caller makes to that list still show up when the
        /// WHERE clause is built.
        /// </summary>
        public void AddDocumentTypeGroups(DocumentTypeGroupList groups)
        {
            _groups = groups;
        }
        #endregion

        #region Properties
        private DocumentTypeGroupList _groups = null;
        /// <summary>
        /// Treated as a set of flag bits: each bit that GetWhereClause recognises adds one allowed
        /// status value, and None leaves status out of the filter entirely.
        /// </summary>
        public DocumentQuery.DocumentStatusOption Status
        {
            get { return _status; }
            set { _status = value; }
        }
        #endregion

        private class DocumentTypeElement
        {
            public DocumentType docType;
        }
        private List<DocumentTypeElement> _docTypes = new List<DocumentTypeElement>();

        private DocumentQuery.DocumentStatusOption _status = DocumentQuery.DocumentStatusOption.None;
        private bool _idOnlyQuery = false;

        /// <summary>
        /// Loaded once, when the class is first initialised. If it comes back null,
        /// SelectColumnCount and GetSelectClauseColumn throw InvalidOperationException instead of
        /// producing a select list.
        /// </summary>
        private static TableDefinition _tableDef = TableDefinitionManager.GetTableDefinition<FenteLor.itemdata>(false);

        #region QueryElement Implementation

        /// <summary>
        /// MemberwiseClone alone would leave the clone sharing the document type and group lists,
        /// so both get fresh copies here and adding to the clone cannot change the original's
        /// filter. The entries and groups inside the lists are still the same instances.
        /// </summary>
        public override object Clone()
        {
            ItemDataQueryElement clone = (ItemDataQueryElement)this.MemberwiseClone();
            clone._docTypes = new List<DocumentTypeElement>();
            clone._docTypes.AddRange(_docTypes);

            if (_groups != null)
            {
                clone._groups = new DocumentTypeGroupList();
                clone._groups.AddRange(_groups);
            }

            return clone;
        }

        public override string Alias
        {
            get { return "itd"; }
        }
        public override string CountColumn
        {
            get { return "itemnum"; }
        }

        /// <summary>
        /// Paired with Alias in GetFromClause, this gives "dranerel.itemdata itd".
        /// </summary>
        public override string TableName
        {
            get { return "dranerel.itemdata"; }
        }

        public override bool JoinToPrimary
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the full column count of the table definition, or 1 for an id-only query; the
        /// generator asks GetSelectClauseColumn for indexes in this range.
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                if (_tableDef == null)
                    throw new InvalidOperationException("Unable to determine structure of itemdata table");
                return _idOnlyQuery ? 1 : _tableDef.Columns.Length;
            }
        }
        /// <summary>
        /// index is a zero-based position in the table definition's column array and must be below
        /// that array's length.
        /// </summary>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (_tableDef == null)
                throw new InvalidOperationException("Unable to determine structure of itemdata table");

            // In sub-select mode the index is ignored and only the item number column is written,
            // so a sub-query built from this element yields item numbers whatever column the
            // generator asks for.
            if (queryState.Options.IsFlagSet(QueryGeneratorOptions.SubSelectSQL))
            {
                // Alias is virtual and a subclass can override it, hence the check for an empty
                // one before writing a prefix.
                if (Alias.Length > 0)
                {
                    queryState.Builder.Append(Alias).Append(".itemnum");
                }
                else
                {
                    queryState.Builder.Append("itemnum");
                }
            }
            else
            {
                // For example, with alias "itd" and an index pointing at the itemname column, this
                // writes "itd.itemname".
                if (Alias.Length > 0)
                {
                    queryState.Builder.AppendFormat(
                            "{0}.{1}", Alias,
                            _tableDef.Columns[index].ColumnName);
                }
                else
                {
                    queryState.Builder.AppendFormat(
                        "{0}", _tableDef.Columns[index].ColumnName);
                }
            }

            return true;
        }
        /// <summary>
        /// Returns the position of the column that sorts the given attribute, found by column name
        /// through getColumnIndex. A null item, an id-only query, a non-attribute item or an
        /// attribute without a case here all give 0.
        /// </summary>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            if (item == null || _idOnlyQuery)
                return 0L;

            if (item.Type == DisplayItemTokenType.Attribute)
            {
                long retIndex = 0L;

                DisplayItemAttribute attrib = item.TokenValue;
                switch (attrib)
                {
                    case DisplayItemAttribute.DocumentID:
                        {
                            retIndex = getColumnIndex(_tableDef, "itemnum");
                            break;
                        }
                    case DisplayItemAttribute.Name:
                        {
                            retIndex = getColumnIndex(_tableDef, "itemname");
                            break;
                        }
                    case DisplayItemAttribute.DocumentTypeID:
                        {
                            retIndex = getColumnIndex(_tableDef, "itemtypenum");
                            break;
                        }
                    case DisplayItemAttribute.DocumentTypeGroupID:
                        {
                            retIndex = getColumnIndex(_tableDef, "itemtypegroupnum");
                            break;
                        }
                    case DisplayItemAttribute.DocumentDate:
                        {
                            retIndex = getColumnIndex(_tableDef, "itemdate");
                            break;
                        }
                    case DisplayItemAttribute.DateStored:
                        {
                            retIndex = getColumnIndex(_tableDef, "datestored");
                            break;
                        }
                    case DisplayItemAttribute.Institution:
                        {
                            retIndex = getColumnIndex(_tableDef, "institution");
                            break;
                        }
                    case DisplayItemAttribute.StoredByUserID:
                        {
                            retIndex = getColumnIndex(_tableDef, "usernum");
                            break;
                        }
                    case DisplayItemAttribute.BatchID:
                        {
                            retIndex = getColumnIndex(_tableDef, "batchnum");
                            break;
                        }
                    case DisplayItemAttribute.RevisionCount:
                        {
                            retIndex = getColumnIndex(_tableDef, "maxdocrev");
                            break;
                        }
                }

                return retIndex;
            }
            else
            {
                return 0L;
            }
        }
        /// <summary>
        /// Registers the alias with the query state before writing the table name and alias.
        /// </summary>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);
            queryState.Builder.Append(TableName).Append(" ").Append(Alias);
            return true;
        }
        /// <summary>
        /// Joins up to three groups with AND, each written only when it has input, and returns
        /// whether anything was appended so the caller can tell whether a condition exists.
        /// Example: two document types, one group and Status Active give "(itd.itemtypenum = ? OR
        /// itd.itemtypenum = ?) AND itd.itemtypegroupnum in (?) AND ((itd.status = ?))", with four
        /// parameters added in that order.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            bool added = false;
            if (_docTypes != null && _docTypes.Count > 0)
            {
                added = true;

                queryState.Builder.Append("(");
                bool first = true;
                foreach (DocumentTypeElement el in _docTypes)
                {
                    if (first == true)
                    {
                        first = false;
                    }
                    else
                    {
                        queryState.Builder.Append(" OR ");
                    }

                    queryState.Builder.Append("itd.itemtypenum = ?");
                    // Parameters are added in the same order as their placeholders, which
                    // positional question-mark markers require.
                    queryState.AddParameter(DataType.Long, el.docType.ID);
                }
                queryState.Builder.Append(")");
            }

            // added tells each later group whether it needs a leading AND.
            if (_groups != null && _groups.Count > 0)
            {
                if (added == true)
                {
                    queryState.Builder.Append(" AND ");
                }
                added = true;
                queryState.Builder.Append("itd.itemtypegroupnum in (");
                bool first = true;
                foreach (DocumentTypeGroup group in _groups)
                {
                    if (first == true)
                    {
                        first = false;
                        queryState.Builder.Append('?');
                    }
                    else
                    {
                        queryState.Builder.Append(", ?");
                    }

                    queryState.AddParameter(DataType.Long, group.ID);
                }
                queryState.Builder.Append(")");
            }

            // Each recognised option that is set contributes one "(itd.status = ?)" term, and
            // these are OR'd inside one pair of parentheses. The order of the calls below fixes
            // the order of placeholders and parameters.
            if (_status != DocumentQuery.DocumentStatusOption.None)
            {
                if (added == true)
                {
                    queryState.Builder.Append(" AND ");
                }

                queryState.Builder.Append('(');

                bool addedStatus = false;
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.Active, DocumentStatus.Active, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.Deleted, DocumentStatus.Deleted, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.LockBoxDecisioning, DocumentStatus.LockBoxDecisioning, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.LockBoxError, DocumentStatus.LockBoxError, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.Purged, DocumentStatus.Purged, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.Unidentified, DocumentStatus.Unidentified, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.NeedsAttention, DocumentStatus.AttentionForRetrieval, ref addedStatus);
                // Some options stand for a combined status: the two DocumentStatus flags are OR'd
                // into one value and matched as a single parameter, not as two separate statuses.
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.NeedsAttentionUnidentified, DocumentStatus.AttentionForRetrieval | DocumentStatus.Unidentified, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.NeedsManagerAttention, DocumentStatus.ManagerAttention, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.NeedsManagerAttentionUnidentified, DocumentStatus.ManagerAttention | DocumentStatus.Unidentified, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.NeedsRescan, DocumentStatus.RescanWithDiffSettings, ref addedStatus);
                checkAndAddStatus(queryState, DocumentQuery.DocumentStatusOption.NeedsRescanUnidentified, DocumentStatus.RescanWithDiffSettingsUnidentified, ref addedStatus);

                queryState.Builder.Append(')');

                added = true;
            }            

            return added;
        }

        /// <summary>
        /// Appends one status comparison when option is set in _status, prefixed by OR unless it is
        /// the first. addedStatus is passed by ref so that the OR placement follows the whole
        /// sequence of calls.
        /// </summary>
        private void checkAndAddStatus(QueryGeneratorState queryState, DocumentQuery.DocumentStatusOption option, DocumentStatus status, ref bool addedStatus)
        {
            if (_status.IsFlagSet(option))
            {
                if (addedStatus == true)
                {
                    queryState.Builder.Append(" OR ");
                }
                queryState.Builder.Append("(itd.status = ?)");
                // Convert.ToInt64 passes the enum's underlying numeric value as the long
                // parameter.
                queryState.AddParameter(DataType.Long, Convert.ToInt64(status));
                if (!addedStatus)
                    addedStatus = true;
            }
        }

        #endregion
    }
}
