/*
 * Queries the document-tracking log history through a data-access base bound to a data source
 * name. Each method turns a search detail's flag set into a where clause. Each set flag adds one
 * condition: an equality for most fields, an either-or match for the document ID, and a lower
 * bound for the date. Execute returns the matching rows in log order, and ExecuteCount returns
 * only how many rows match. Both methods build the same filter, so a change to one must be copied
 * to the other or counts will disagree with results.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Encapsulates access to the DocTrackLog_History table.
    /// </summary>
    internal class DocTrackLogHistoryDataAccess : DataAccessBase
    {
        internal DocTrackLogHistoryDataAccess(string dsn) : base(dsn)
        { }

        /// <summary>
        /// Builds the filter from searchDetail.Criteria and fetches the matching rows, sorted. If
        /// no flags are set, no conditions are added.
        /// </summary>
        internal DocTrackLogHistoryResults Execute(DocTrackLogHistorySearchDetail searchDetail)
        {
            Guard.VerifyArgumentNotNull<DocTrackLogHistorySearchDetail>(searchDetail, "DocTrackLogHistorySearchDetail", null);

            WhereClause wClause = new WhereClause();

            // Each flag is tested on its own with a bitwise AND. For example, Criteria = FolderID
            // | ActionNum adds exactly two conditions. Fields whose flag is clear are ignored even
            // if they hold values.
            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.FolderID) != 0)
            {
                wClause.Add(doctracklog.Columns.FOLDERNUM, searchDetail.FolderID);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.ActionNum) != 0)
            {
                wClause.Add(doctracklog.Columns.ACTIONNUM, searchDetail.ActionNum);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.SubactionNum) != 0)
            {
                wClause.Add(doctracklog.Columns.SUBACTIONNUM, searchDetail.SubactionNum);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.ChildFolderID) != 0)
            {
                // The child folder ID is matched against the EXTRAINFO2 column.
                wClause.Add(doctracklog.Columns.EXTRAINFO2, searchDetail.ChildFolderID);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.ItemTypeID) != 0)
            {
                wClause.Add(doctracklog.Columns.ITEMTYPENUM, searchDetail.ItemTypeID);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.DocumentID) != 0)
            {
                // A document ID of 0 matches only rows whose EXTRAINFO1 is 0. A nonzero ID, say
                // 57, matches rows with EXTRAINFO1 equal to 0 or 57, so zero-document entries
                // appear in every document's history.
                if (searchDetail.DocumentID == 0)
                {
                    // for 0000 DocIDs have to stick with literals
                    wClause.Add(doctracklog.Columns.EXTRAINFO1, 0);
                }
                else
                {
                    // match on 0000 or a DocID for this document
                    WhereClause documentClause = new WhereClause();

                    // Both Or conditions sit in their own nested clause, which is then added to
                    // wClause as one unit alongside the other conditions.
                    documentClause.Add(doctracklog.Columns.EXTRAINFO1, 0, Connector.Or);
                    documentClause.Add(doctracklog.Columns.EXTRAINFO1, searchDetail.DocumentID, Connector.Or);
                    wClause.Add(documentClause);
                }
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.AfterDate) != 0)
            {
                // The bound is inclusive: an entry logged at exactly AfterDate is returned.
                wClause.Add(doctracklog.Columns.LOGDATE, searchDetail.AfterDate, Operator.GreaterEqual, Connector.And);
            }

            // Rows are sorted by log date. DOCTRACKNUM breaks ties, so entries with the same
            // timestamp still come back in a fixed order.
            OrderClause oClause = new OrderClause();
            oClause.Add(doctracklog.Columns.LOGDATE, OrderType.Ascending);
            oClause.Add(doctracklog.Columns.DOCTRACKNUM, OrderType.Ascending);
            return NewDataOperation().CreateResults<DocTrackLogHistoryResults>(wClause, oClause);
        }

        /// <summary>
        /// Applies the same filter as Execute but returns only the row count, so no order clause is
        /// built.
        /// </summary>
        internal long ExecuteCount(DocTrackLogHistorySearchDetail searchDetail)
        {
            Guard.VerifyArgumentNotNull<DocTrackLogHistorySearchDetail>(searchDetail, "DocTrackLogHistorySearchDetail", null);
            WhereClause wClause = new WhereClause();

            // These checks must stay in step with Execute. For example, dropping the AfterDate
            // check here alone would count rows that Execute leaves out.
            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.FolderID) != 0)
            {
                wClause.Add(doctracklog.Columns.FOLDERNUM, searchDetail.FolderID);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.ActionNum) != 0)
            {
                wClause.Add(doctracklog.Columns.ACTIONNUM, searchDetail.ActionNum);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.SubactionNum) != 0)
            {
                wClause.Add(doctracklog.Columns.SUBACTIONNUM, searchDetail.SubactionNum);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.ChildFolderID) != 0)
            {
                wClause.Add(doctracklog.Columns.EXTRAINFO2, searchDetail.ChildFolderID);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.ItemTypeID) != 0)
            {
                wClause.Add(doctracklog.Columns.ITEMTYPENUM, searchDetail.ItemTypeID);
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.DocumentID) != 0)
            {
                if (searchDetail.DocumentID == 0)
                {
                    // for 0000 DocIDs have to stick with literals
                    wClause.Add(doctracklog.Columns.EXTRAINFO1, 0);
                }
                else
                {
                    // match on 0000 or a DocID for this document
                    WhereClause documentClause = new WhereClause();

                    documentClause.Add(doctracklog.Columns.EXTRAINFO1, 0, Connector.Or);
                    documentClause.Add(doctracklog.Columns.EXTRAINFO1, searchDetail.DocumentID, Connector.Or);
                    wClause.Add(documentClause);
                }
            }

            if ((searchDetail.Criteria & DocTrackLogHistorySearchDetail.DetailCriteria.AfterDate) != 0)
            {
                wClause.Add(doctracklog.Columns.LOGDATE, searchDetail.AfterDate, Operator.GreaterEqual, Connector.And);
            }

            // The count is taken through the DocTrackLogHistoryEntry type, not the results type
            // that Execute uses.
            return NewDataOperation().SelectCount<DocTrackLogHistoryEntry>(wClause);
        }
    }
}
