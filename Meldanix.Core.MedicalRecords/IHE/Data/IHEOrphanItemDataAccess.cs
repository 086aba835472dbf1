/*
 * Stores, finds and removes iheorphanitem rows. These queries identify a row by item number (the
 * document ID), community, revision, file type and endpoint, and each row carries a last-failed
 * date. Every static query declares Value slots that the Execute arguments fill in the order the
 * columns appear, so callers must pass values in that order. Lookups wrap rows in IHEOrphanItem,
 * and inserts take the data object an IHEOrphanItem holds. Deletes act either by the row's own
 * number or by item, optionally narrowed to one community.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Data {
	internal class IHEOrphanItemDataAccess: IOrphanItemDataAccess {
		static private IQuery
			_getIheOrphanItemsForDocumentIDQuery = Meldanix.Data.StaticQuery.Select.From<iheorphanitem> ( ).Where.Column ( iheorphanitem.Columns.ITEMNUM ).Equals.Value.EndQuery;
		/// <summary>
		/// Matches on all five columns. FindMatchingOrphan passes DocumentID, RevisionID,
		/// FileTypeID, CommunityID and EndpointID in exactly this column order.
		/// </summary>
		static private IQuery
			_findMatchingOrphan = Meldanix.Data.StaticQuery.Select.From<iheorphanitem> ( ).Where.Column ( iheorphanitem.Columns.ITEMNUM ).Equals.Value.And.Column ( iheorphanitem.Columns.DOCREVNUM ).Equals.Value.And.Column ( iheorphanitem.Columns.FILETYPENUM ).Equals.Value.And.Column ( iheorphanitem.Columns.IHECOMMUNITYNUM ).Equals.Value.And.Column ( iheorphanitem.Columns.IHEENDPOINTNUM ).Equals.Value.EndQuery;
		static private IQuery
			_getOrphanItems = Meldanix.Data.StaticQuery.Select.From<iheorphanitem> ( ).Where.Column ( iheorphanitem.Columns.ITEMNUM ).Equals.Value.And.Column ( iheorphanitem.Columns.IHECOMMUNITYNUM ).Equals.Value.EndQuery;
		/// <summary>
		/// The Set value precedes the Where value, so the date is the first argument and
		/// IHEORPHANITEMNUM the second.
		/// </summary>
		static private IModifierQuery
			_updateFailedDate = Update<iheorphanitem>.Set.Column ( iheorphanitem.Columns.LASTFAILEDDATE ).Equals.Value.Where.Column ( iheorphanitem.Columns.IHEORPHANITEMNUM ).Equals.Value.EndQuery;
		static private IModifierQuery
			_deleteByID = Delete<iheorphanitem>.Where.Column ( iheorphanitem.Columns.IHEORPHANITEMNUM ).Equals.Value.EndQuery;
		/// <summary>
		/// Removes an item's rows within one community only, while _deleteOrphanItemsForItemnum
		/// below removes them across every community.
		/// </summary>
		static private IModifierQuery
			_deleteOrphanItem = Delete<iheorphanitem>.Where.Column ( iheorphanitem.Columns.ITEMNUM ).Equals.Value.And.Column ( iheorphanitem.Columns.IHECOMMUNITYNUM ).Equals.Value.EndQuery;
		static private IModifierQuery
			_deleteOrphanItemsForItemnum = Delete<iheorphanitem>.Where.Column ( iheorphanitem.Columns.ITEMNUM ).Equals.Value.EndQuery;
		readonly private DatabaseContext
			_databaseContext;
		public IHEOrphanItemDataAccess ( DatabaseContext context ) {
			this._databaseContext = context;
		}
		public IHEOrphanItem FindMatchingOrphan ( IHEOrphanItem orphan ) {
			// Checked first because the next call reads five of orphan's properties.
			Guard.VerifyArgumentNotNull ( orphan, "orphan" );
			Meldanix.Data.StaticQuery.AggregateDataObject
				ado = this._databaseContext.Execute ( IHEOrphanItemDataAccess._findMatchingOrphan, orphan.DocumentID, orphan.RevisionID, orphan.FileTypeID, orphan.CommunityID, orphan.EndpointID ).FirstOrDefault ( );
			if ( ado != null ) {
				return new IHEOrphanItem ( ado.GetDataObject<iheorphanitem> ( ) );
			}
			return null;
		}
		public void UpdateFailedDate ( long ID ) {
			// Stamps DateTime.Now, which is the local time of the machine running this code, not
			// UTC.
			this._databaseContext.Execute ( IHEOrphanItemDataAccess._updateFailedDate, DateTime.Now, ID );
		}
		public
			IEnumerable<IHEOrphanItem> GetIHEOrphanedItems ( long documentID, long communityID ) {
			// Left unmaterialized, unlike FromDocumentID, so rows are wrapped only while the
			// caller enumerates.
			return this._databaseContext.Execute ( IHEOrphanItemDataAccess._getOrphanItems, documentID, communityID ).Select ( o => new IHEOrphanItem ( o.GetDataObject<iheorphanitem> ( ) ) );
		}
		public
			void DeleteByID (long ID ) {
			this._databaseContext.Execute ( IHEOrphanItemDataAccess._deleteByID, ID );
		}
		public
			void DeleteOrphanItem ( long documentID, long communityID ) {
			this._databaseContext.Execute ( IHEOrphanItemDataAccess._deleteOrphanItem, documentID, communityID );
		}
		public
			void DeleteOrphanItem ( long documentID ) {
			// This one-argument overload filters by item number alone, so the item's rows for
			// every community are removed in one statement.
			this._databaseContext.Execute ( IHEOrphanItemDataAccess._deleteOrphanItemsForItemnum, documentID );
		}
		public
			IEnumerable<IHEOrphanItem> FromDocumentID ( long documentID ) {
			IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject>
				result = this._databaseContext.Execute ( IHEOrphanItemDataAccess._getIheOrphanItemsForDocumentIDQuery, documentID );
			List<IHEOrphanItem>
				returnValue = new List<IHEOrphanItem> ( );
			IEnumerable<IHEOrphanItem>
				collection = result.Select ( ado => new IHEOrphanItem ( ado.GetDataObject<iheorphanitem> ( ) ) );
			// AddRange forces the mapping, so the caller gets a complete list, and no matching
			// rows gives an empty list rather than null.
			returnValue.AddRange ( collection );
			return returnValue;
		}
		public
			void InsertOrphanItem ( IHEOrphanItem orphan ) {
			// Only the data object held inside orphan is written, so any state outside it is not
			// stored.
			this._databaseContext.Insert ( orphan.OrphanItem );
		}
	}
}
