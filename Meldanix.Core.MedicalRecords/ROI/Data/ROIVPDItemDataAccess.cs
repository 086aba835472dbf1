/*
 * Reads, inserts and deletes rows of the roivpditems table for the current session, joining them
 * with document, page and chart data to build ROIVPDItem lists. GetVPDItems picks one of four
 * prebuilt queries based on the user and date filters. It then merges the joined rows into one
 * item per item number, counting rows as pages. RemoveDocuments deletes rows by item number in
 * sections, and GetUsers matches the distinct user numbers in the table against the cached user
 * list. The queries are static and built once; their parameter values are supplied each time they
 * run.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIVPDItemDataAccess : DataAccessBaseSessionAware
    {
        /// <summary>
        /// Passing this value as userID means no per-user filter is applied.
        /// </summary>
        private const long AllUsersID = -1;
        /// <summary>
        /// Item status value that every read query below excludes.
        /// </summary>
        private const long DeletedItemStatus = 16;

        internal ROIVPDItemDataAccess( Session session ) : base( session )
        {
        }

        internal void Insert( ROIVPDItem roiVPDItem )
        {
            NewDataOperation().Insert( roiVPDItem );
        }

        internal ROIVPDItemList GetVPDItems( long userID, VPDDocumentListDateRangeFilter dateRangeFilter )
        {
            IEnumerable<AggregateDataObject> result = null;
            // Today is the cutoff for any filter other than Weekly or MonthtoDate; the All filter
            // never uses the cutoff at all.
            var dateToInclude = DateTime.Today;

            switch ( dateRangeFilter )
            {
                case VPDDocumentListDateRangeFilter.Weekly:
                    // Subtracting 6 days makes the range include today: on a Wednesday it starts
                    // on the Thursday before, seven calendar days in all.
                    dateToInclude = DateTime.Today.AddDays( -(7 - 1) );
                    break;
                case VPDDocumentListDateRangeFilter.MonthtoDate:
                    // Likewise covers 30 calendar days ending today, that is, today and the 29
                    // days before it.
                    dateToInclude = DateTime.Today.AddDays( -(30 - 1) );
                    break;
            }

            // The four branches cover every combination of all users or one user with All or a
            // date filter, so result is always assigned.
            if ( userID == AllUsersID && dateRangeFilter == VPDDocumentListDateRangeFilter.All )
            {
                result = _getVPDItems.ExecuteList( NewDataOperation() );
            }
            else if ( userID == AllUsersID )
            {
                result = _getVPDItemsByDateRange.ExecuteList( NewDataOperation(), dateToInclude );
            }
            else if ( userID != AllUsersID && dateRangeFilter == VPDDocumentListDateRangeFilter.All )
            {
                result = _getVPDItemsByUser.ExecuteList( NewDataOperation(), userID );
            }
            else if ( userID != AllUsersID && dateRangeFilter != VPDDocumentListDateRangeFilter.All )
            {
                // Values are passed in the same order as the Value placeholders in the query: the
                // date first, then the user.
                result = _getVPDItemsForDateRangeByUser.ExecuteList( NewDataOperation(), dateToInclude, userID );
            }
            ROIVPDItemList vpdItems = new ROIVPDItemList();
            // The join to itemdatapage produces one row per page of the document's latest
            // revision, so the rows for one item number are merged here.
            foreach ( var vpdItem in result )
            {
                var vpdItemRow = vpdItem.GetDataObject<roivpditems>();
                if ( vpdItems.ContainsID( vpdItemRow.itemnum ) )
                {
                    // Each further row for an item number already seen adds one page; for example,
                    // three rows for the same item give PageCount 3.
                    vpdItems.Find( vpdItemRow.itemnum ).PageCount++;
                }
                else
                {
                    // The first row for an item builds it from the three joined row objects. A
                    // document with no matching page row still yields one row through the outer
                    // join, so it counts as one page.
                    var newVPDItem = new ROIVPDItem( vpdItemRow, vpdItem.GetDataObject<itemdata>(), vpdItem.GetDataObject<chartxitemdata>() );
                    newVPDItem.PageCount = 1;
                    newVPDItem.Session = Session;
                    vpdItems.Add( newVPDItem );
                }
            }

            return vpdItems;
        }

        internal void RemoveDocuments( IEnumerable<long> docIDs )
        {
            // An empty sequence returns without touching the database.
            if ( !docIDs.HasItems() )
            {
                return;
            }
            // The ids are split into sections, and each section is deleted with its own IN-list
            // statement on a fresh data operation, so one call can issue several deletes.
            var sections = docIDs.Slice().AsInClauseList();
            foreach ( var query in sections )
            {
                _deleteVPDItemsByDocID.Execute( NewDataOperation(), query );
            }
        }

        internal UserInfoList GetUsers()
        {
            var userIDs = new ROIVPDItemList();
            // Only the distinct user numbers are read, and each becomes an ROIVPDItem so the
            // list's Find can match on UserID.
            userIDs.AddRange( _getVPDUsers.ExecuteList<roivpditems>( NewDataOperation() ).As<roivpditems, ROIVPDItem>() );
            var userInfoCache = UserInfoList.GetCachedUserInfo( Session.DataSourceName );

            // Users come from the cached user info for this data source. Only users who appear in
            // the table are kept, ordered by display name, and user numbers missing from the cache
            // are dropped.
            return new UserInfoList( userInfoCache.AllUsers.Cast<UserInfo>().Where( user => userIDs.Find( p => p.UserID == user.ID ) != null ).OrderBy( user => user.DisplayName ).ToList() );
        }

        /// <summary>
        /// Returns all rows not marked deleted, for every user and date, with chart number, item
        /// type and item name from the joins alongside every roivpditems column.
        /// </summary>
        private static IQuery _getVPDItems = Select.Columns( chartxitemdata.Columns.CHTNUM, itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITEMNAME, roivpditems.Columns.All )
                                                  .From<roivpditems>()
                                                  .LeftOuterJoin<itemdata>()
                                                  .On.Column( roivpditems.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
                                                  .LeftOuterJoin<itemdatapage>()
                                                  .On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( itemdatapage.Columns.ITEMNUM ).And.Column( itemdata.Columns.MAXDOCREV ).Equals.Column( itemdatapage.Columns.DOCREVNUM )
                                                  .LeftOuterJoin<chartxitemdata>()
                                                  .On.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Column( roivpditems.Columns.ITEMNUM )
                                                  .Where.Column( itemdata.Columns.STATUS ).NotEquals.ConstantValue( DeletedItemStatus )
                                                  .EndQuery;
        /// <summary>
        /// Same joins as above, with one parameter: the user number.
        /// </summary>
        private static IQuery _getVPDItemsByUser = Select.Columns( chartxitemdata.Columns.CHTNUM, itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITEMNAME, roivpditems.Columns.All )
                                                  .From<roivpditems>()
                                                  .LeftOuterJoin<itemdata>()
                                                  .On.Column( roivpditems.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
                                                  .LeftOuterJoin<itemdatapage>()
                                                  .On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( itemdatapage.Columns.ITEMNUM ).And.Column( itemdata.Columns.MAXDOCREV ).Equals.Column( itemdatapage.Columns.DOCREVNUM )
                                                  .LeftOuterJoin<chartxitemdata>()
                                                  .On.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Column( roivpditems.Columns.ITEMNUM )
                                                  .Where.Column( roivpditems.Columns.USERNUM ).Equals.Value
                                                  .And.Column( itemdata.Columns.STATUS ).NotEquals.ConstantValue( DeletedItemStatus )
                                                  .EndQuery;
        /// <summary>
        /// Takes two parameters in order: the earliest DATEADDED to include, then the user number.
        /// </summary>
        private static IQuery _getVPDItemsForDateRangeByUser = Select.Columns( chartxitemdata.Columns.CHTNUM, itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITEMNAME, roivpditems.Columns.All )
                                                  .From<roivpditems>()
                                                  .LeftOuterJoin<itemdata>()
                                                  .On.Column( roivpditems.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
                                                  .LeftOuterJoin<itemdatapage>()
                                                  .On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( itemdatapage.Columns.ITEMNUM ).And.Column( itemdata.Columns.MAXDOCREV ).Equals.Column( itemdatapage.Columns.DOCREVNUM )
                                                  .LeftOuterJoin<chartxitemdata>()
                                                  .On.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Column( roivpditems.Columns.ITEMNUM )
                                                  .Where.Column( roivpditems.Columns.DATEADDED ).GreaterThanEquals.Value
                                                  .And.Column( roivpditems.Columns.USERNUM ).Equals.Value
                                                  .And.Column( itemdata.Columns.STATUS ).NotEquals.ConstantValue( DeletedItemStatus )
                                                  .EndQuery;
        /// <summary>
        /// Takes one parameter, the earliest DATEADDED to include; the comparison is &gt;=, so rows
        /// added on the cutoff day are included.
        /// </summary>
        private static IQuery _getVPDItemsByDateRange = Select.Columns( chartxitemdata.Columns.CHTNUM, itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITEMNAME, roivpditems.Columns.All )
                                                  .From<roivpditems>()
                                                  .LeftOuterJoin<itemdata>()
                                                  .On.Column( roivpditems.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
                                                  .LeftOuterJoin<itemdatapage>()
                                                  .On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( itemdatapage.Columns.ITEMNUM ).And.Column( itemdata.Columns.MAXDOCREV ).Equals.Column( itemdatapage.Columns.DOCREVNUM )
                                                  .LeftOuterJoin<chartxitemdata>()
                                                  .On.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Column( roivpditems.Columns.ITEMNUM )
                                                  .Where.Column( roivpditems.Columns.DATEADDED ).GreaterThanEquals.Value
                                                  .And.Column( itemdata.Columns.STATUS ).NotEquals.ConstantValue( DeletedItemStatus )
                                                  .EndQuery;

        /// <summary>
        /// Deletes every roivpditems row whose item number is in the supplied list, whichever user
        /// added it.
        /// </summary>
        private static IModifierQuery<roivpditems> _deleteVPDItemsByDocID = Meldanix.Data.Delete<roivpditems>.Where.Column( roivpditems.Columns.ITEMNUM ).In.Values
                                                                                                .EndQuery;

        /// <summary>
        /// Returns the distinct user numbers of everyone who has rows in the table.
        /// </summary>
        private static IQuery _getVPDUsers = Select.Distinct.Columns( roivpditems.Columns.USERNUM ).From<roivpditems>()
                                                   .EndQuery;
    }
}
