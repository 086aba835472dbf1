/*
 * Loads and saves external items linked to requests and facilities. Each read runs a static joined
 * query built once for the class and shared by all instances. The read wraps each result row's
 * data objects in an ExternalItem bound to the session. Save replaces a request's item links in
 * two steps: it first deletes every existing link row for the request, then inserts the given
 * items stamped with that request and the session user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data {

    internal class ExternalItemDataAccess : DataAccessBase {

        /// <summary>
        /// Passed into every ExternalItem built here, and supplies the user ID that Save stamps on
        /// inserted items.
        /// </summary>
        private Session _session;

        internal ExternalItemDataAccess( Session session ) : base( session.DataSourceName ) {
            _session = session;
        }

        #region read

        /// <summary>
        /// The facilityID fills the single value parameter of the facility query. A facility with
        /// no linked items yields an empty list, not null.
        /// </summary>
        internal ExternalItemList GetExternalItemsForFacility(long facilityID) {
            ExternalItemList list = new ExternalItemList();
            foreach( AggregateDataObject ado in _getExternalItemsByFacility.ExecuteList( NewDataOperation(), facilityID ) ) {
                list.Add( new ExternalItem( _session,
                                            ado.GetDataObject<roiexternalitem>(),
                                            ado.GetDataObject<roiextitemxfacility>() ) );
            }
            return list;
        }

        /// <summary>
        /// Each row carries the item, its facility link and its request link, so the three-argument
        /// ExternalItem constructor is used here.
        /// </summary>
        internal ExternalItemList GetExternalItemsForRequest(long requestID) {
            ExternalItemList list = new ExternalItemList();
            foreach( AggregateDataObject ado in _getExternalItemsForRequest.ExecuteList( NewDataOperation(), requestID ) ) {
                list.Add( new ExternalItem( _session,
                                            ado.GetDataObject<roiexternalitem>(),
                                            ado.GetDataObject<roiextitemxfacility>(),
                                            ado.GetDataObject<roirequestextitems>() ) );
            }
            return list;
        }
        #endregion

        #region write

        /// <summary>
        /// Existing links are deleted even when items is empty, so saving an empty list clears the
        /// request. The items passed in are changed in place.
        /// </summary>
        internal void Save( ExternalItemList items, long requestID ) {
            // remove existing entries for requestID
            _deleteExternalItemsForRequest.Execute( NewDataOperation(), requestID ); 

            DataOperation dataOperation = NewDataOperation();   
            foreach(ExternalItem item in items){
                // Overwrites any RequestID or UserID the item already held, so callers need not
                // set them.
                item.RequestID = requestID;
                item.UserID = _session.User.ID;
                dataOperation.Insert(item);
            }
        }
        #endregion

        #region queries
        #region reads
        private static IQuery _getExternalItemsByFacility =
            Select.Columns( roiextitemxfacility.Columns.All, roiexternalitem.Columns.All )
                .From<roiexternalitem>()
                .InnerJoin<roiextitemxfacility>()
                .On.Column( roiexternalitem.Columns.ROIEXTITEMNUM )
                .Equals.Column( roiextitemxfacility.Columns.ROIEXTITEMNUM )
                .Where.Column( roiextitemxfacility.Columns.FACILITYNUM ).Equals.Value
                .EndQuery;

        /// <summary>
        /// The extra join through roirequest limits the facility link to the request's own
        /// facility. An item linked to facilities 3 and 7, on a request for facility 7, yields one
        /// row, not two.
        /// </summary>
        private static IQuery _getExternalItemsForRequest =
            Select.Columns( roiextitemxfacility.Columns.All, roiexternalitem.Columns.All, roirequestextitems.Columns.All )
                .From<roirequestextitems>()
                .InnerJoin<roiexternalitem>()
                .On.Column( roirequestextitems.Columns.ROIEXTITEMNUM ).Equals.Column( roiexternalitem.Columns.ROIEXTITEMNUM )
                .InnerJoin<roirequest>()
                .On.Column( roirequest.Columns.ROIREQUESTNUM ).Equals.Column( roirequestextitems.Columns.ROIREQUESTNUM )
                .InnerJoin<roiextitemxfacility>()
                .On.Column( roirequestextitems.Columns.ROIEXTITEMNUM ).Equals.Column( roiextitemxfacility.Columns.ROIEXTITEMNUM )
                    .And.Column( roirequest.Columns.FACILITYNUM ).Equals.Column( roiextitemxfacility.Columns.FACILITYNUM )
                .Where.Column( roirequestextitems.Columns.ROIREQUESTNUM ).Equals.Value
                .EndQuery;
        #endregion
        #region writes

        /// <summary>
        /// Only the request's link rows are removed; the external item and facility link records
        /// stay untouched.
        /// </summary>
        private static IModifierQuery<roirequestextitems> _deleteExternalItemsForRequest = Meldanix.Data.Delete<roirequestextitems>.Where.Column( roirequestextitems.Columns.ROIREQUESTNUM ).Equals.Value.EndQuery;
        #endregion
        #endregion

    }
}
