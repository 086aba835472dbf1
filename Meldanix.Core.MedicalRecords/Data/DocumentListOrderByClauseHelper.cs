/*
 * Builds SQL ORDER BY clause text for document lists from table aliases the caller supplies. Each
 * method fixes a leading column order and ends with the fragment ExtensionMethods.ToSql produces
 * for the sort type given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class DocumentListOrderByClauseHelper
    {
        private readonly DocumentListSortType _documentListSortType;

        internal DocumentListOrderByClauseHelper(DocumentListSortType documentListSortType)
        {
            _documentListSortType = documentListSortType;
        }

        internal string GetSingleTabOrderByClause(string itemDataAlias, string chartXItemDataAlias)
        {
            // Rows are ordered by item type, then chart sequence ascending; the stored sort type
            // only orders rows tied on both. Aliases are inserted verbatim, so they must match the
            // caller's FROM clause.
            return $"ORDER BY {itemDataAlias}.itemtypenum, {chartXItemDataAlias}.seqnum ASC, {ExtensionMethods.ToSql(_documentListSortType, itemDataAlias)}";
        }

        internal string GetMultiTabOrderByClause(string tabXItemTypeAlias, string itemDataAlias, string chartXItemDataAlias)
        {
            return
                $"ORDER BY {tabXItemTypeAlias}.tabnum, {itemDataAlias}.itemtypenum, {chartXItemDataAlias}.seqnum ASC, {ExtensionMethods.ToSql(_documentListSortType, itemDataAlias)}";
        }

        internal string GetMultiTabOrderBySeqnumClause(string tabXItemTypeAlias, string itemDataAlias, string chartXItemDataAlias)
        {
            // Same as the multi-tab clause but adds the tab's seqnum after tabnum, so rows in one
            // tab follow that sequence before item type.
            return
                $"ORDER BY {tabXItemTypeAlias}.tabnum, {tabXItemTypeAlias}.seqnum, {itemDataAlias}.itemtypenum, {chartXItemDataAlias}.seqnum ASC, {ExtensionMethods.ToSql(_documentListSortType, itemDataAlias)}";
        }
    }
}
