/*
 * Reads and deletes the ihedocumententryxcode rows for one registry object number, using two
 * static one-slot queries run on the injected context. FromID wraps each row it finds in an
 * IHEDocumentEntryXCode.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data {
	internal class IHEDocumentEntryXCodeDataAccess : IDocumentEntryXCodeDataAccess {
		private readonly DatabaseContext
			_databaseContext;
		public IHEDocumentEntryXCodeDataAccess ( DatabaseContext context ) {
			this._databaseContext = context;
		}
		/// <summary>
		/// Matches on IHEREGISTRYOBJNUM, not on a row's own number, so one call clears every code
		/// row of that registry object.
		/// </summary>
		static private IModifierQuery
			_deleteByID = Delete<ihedocumententryxcode>.Where.Column ( ihedocumententryxcode.Columns.IHEREGISTRYOBJNUM )
				.Equals.Value.EndQuery;
		static private IQuery
			_fromID = Meldanix.Data.StaticQuery.Select.From<ihedocumententryxcode> ( ).Where.Column ( ihedocumententryxcode.Columns.IHEREGISTRYOBJNUM ).Equals.Value.EndQuery;
		public void Delete ( long ID ) {
			this._databaseContext.Execute ( IHEDocumentEntryXCodeDataAccess._deleteByID, ID );
		}
		public
			IEnumerable<IHEDocumentEntryXCode> FromID ( long ID ) {
			// The result is not materialized, so the mapping runs lazily on each enumeration, and
			// an ID with no rows gives an empty sequence.
			return this._databaseContext.Execute ( IHEDocumentEntryXCodeDataAccess._fromID, ID ).Select ( ado => new IHEDocumentEntryXCode ( ado.GetDataObject<ihedocumententryxcode> ( ) ) );
		}
	}
}
