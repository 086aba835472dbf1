/*
 * Builds the history search for one folder's log entries. Execute returns rows logged against the
 * folder itself, plus action-6 rows logged since the folder's creation that match either the
 * folder's type or the types of the documents it holds. Those document types come from a static
 * distinct query over items joined to the folder, which Execute runs first. The combined filter
 * and a date-then-number ordering then go to CreateResults.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    internal class RimLogHistoryDataAccess : DataAccessBase
    {
        internal RimLogHistoryDataAccess(String dsn) : base(dsn)
        { }

        #region RimLog Viewer Query
        
        internal RimLogHistoryResults Execute(RimLogHistorySearchDetail searchDetail)
        {
            // Only searchDetail itself is checked here; its Folder is dereferenced directly below.
            Common.Guard.VerifyArgumentNotNull(searchDetail, "RimLogHistorySearchDetail");

            WhereClause clause = new WhereClause();
            
            // Added the folder filter
            WhereClause whereFolderFilter = new WhereClause();
            whereFolderFilter.Add(rimlog.Columns.FOLDERNUM, searchDetail.Folder.ID, Connector.And);
            // The first Or branch matches every row logged against this folder, whatever its
            // action.
            clause.Add(whereFolderFilter, Connector.Or); // Folder Filter

            // Searching of History whose Action Code is HARDCODED  6 (such as the value in Enum InsertagaDeleteAction.Add)
            WhereClause whereInsertagaDeleteAction = new WhereClause();
            whereInsertagaDeleteAction.Add(rimlog.Columns.ACTIONNUM, (Int64)6);
            // Rows in the second branch, built through the region below, need both this action
            // code and a log date no earlier than the folder's creation.
            whereInsertagaDeleteAction.Add(rimlog.Columns.LOGDATE, searchDetail.Folder.FolderCreateDate, Operator.GreaterThanOrEqualTo); // Filtered based upon the Create date
            
            #region check FolderType 

            WhereClause whereFolderExtraInfo = new WhereClause();
            WhereClause whereFolderTypeFilter = new WhereClause();
            whereFolderTypeFilter.Add(rimlog.Columns.EXTRAINFO1, searchDetail.Folder.FolderTypeID, Connector.And);
            // Checks the history have record belongs to Folder MOVE/Transfer.
            WhereClause whereDocumentsMovedExtraInfo = new WhereClause();
            whereDocumentsMovedExtraInfo.Add(rimlog.Columns.SUBACTIONNUM, (Int64)3, Connector.Or);
            whereDocumentsMovedExtraInfo.Add(rimlog.Columns.SUBACTIONNUM, (Int64)4, Connector.Or);
            whereFolderTypeFilter.Add(whereDocumentsMovedExtraInfo, Connector.And);
            // Type-match alternative: EXTRAINFO1 equals the folder's type id and the sub-action is
            // 3 or 4.
            whereFolderExtraInfo.Add(whereFolderTypeFilter, Connector.Or);

            //Consider MOVE/TRANSFER/INSERT folder records as well
            WhereClause whereFolderRelatedFilter = new WhereClause();
            WhereClause whereDocumentsSubAction = new WhereClause();
            whereDocumentsSubAction.Add(rimlog.Columns.SUBACTIONNUM, (Int64)1, Connector.Or);
            whereDocumentsSubAction.Add(rimlog.Columns.SUBACTIONNUM, (Int64)2, Connector.Or);
            // Contents alternative: the sub-action is 1 or 2 and EXTRAINFO1 matches one of the
            // folder's document types.
            whereFolderRelatedFilter.Add(whereDocumentsSubAction, Connector.And);
            // Checks the history have record belongs to Folder Contents.
            // loop through document types, create information for sub item filter        
            WhereClause whereFolderContentsExtraInfo = new WhereClause();
            // Runs a separate query before the main search and adds one Or term per distinct item
            // type. For example, a folder holding items of types 5 and 9 adds EXTRAINFO1 = 5 Or
            // EXTRAINFO1 = 9.
            foreach (AggregateDataObject adc in _getDistinctDocumentTypesInFolder.ExecuteList(NewDataOperation(), searchDetail.Folder.ID))
            {
                // Each aggregate row carries the selected itemdata column, so
                // GetDataObject<itemdata> yields its type number.
                whereFolderContentsExtraInfo.Add(rimlog.Columns.EXTRAINFO1, adc.GetDataObject<itemdata>(null).itemtypenum, Connector.Or);
            }
            whereFolderRelatedFilter.Add(whereFolderContentsExtraInfo, Connector.And);
            whereFolderExtraInfo.Add(whereFolderRelatedFilter, Connector.Or);
            // Joining with And means the two alternatives only narrow the action/date branch and
            // never widen the folder branch.
            whereInsertagaDeleteAction.Add(whereFolderExtraInfo, Connector.And);

            // Where we join the existing where clause together
            clause.Add(whereInsertagaDeleteAction, Connector.Or); // Event date filter

            #endregion
            
            
            OrderClause order = new OrderClause();
            order.Add(rimlog.Columns.LOGDATE, OrderType.Ascending);
            // RIMLOGNUM breaks ties between entries with equal log dates, so their order stays
            // stable.
            order.Add(rimlog.Columns.RIMLOGNUM, OrderType.Ascending);
            return NewDataOperation().CreateResults<RimLogHistoryResults>(clause, order);
        }
        
        /// <summary>
        /// Built once for the class; its single Value placeholder is bound to the folder ID when
        /// Execute runs it.
        /// </summary>
        private static IQuery _getDistinctDocumentTypesInFolder =
            Select.Distinct.Columns(itemdata.Columns.ITEMTYPENUM).From<itemdata>()
                .InnerJoin<folderxitem>()
                    .On
                    .Column(itemdata.Columns.ITEMNUM).Equals.Column(folderxitem.Columns.ITEMNUM)
                    .Where
                    .Column(folderxitem.Columns.FOLDERNUM).Equals.Value
                .EndQuery;

        #endregion
    }
}
