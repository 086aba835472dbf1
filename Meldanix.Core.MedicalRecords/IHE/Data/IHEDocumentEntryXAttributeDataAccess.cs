/*
 * Reads and deletes the ihedocumententryxattr rows tied to one registry object number, using two
 * queries built once and run on the context passed to the constructor. Each query has one Value
 * slot, and the ID argument fills it when the query runs.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.IHE.Data {
	internal class IHEDocumentEntryXAttributeDataAccess : IDocumentEntryXAttributeDataAccess {
		readonly private DatabaseContext
			_databaseContext;
		public IHEDocumentEntryXAttributeDataAccess ( DatabaseContext context ) {
			this._databaseContext = context;
		}
		/// <summary>
		/// Static, so every instance shares it. It removes all rows whose IHEREGISTRYOBJNUM equals
		/// the given value, which may be zero, one or many rows.
		/// </summary>
		static private IModifierQuery
			_deleteByID = Delete<ihedocumententryxattr>.Where.Column ( ihedocumententryxattr.Columns.IHEREGISTRYOBJNUM )
				.Equals.Value.EndQuery;
		static private Meldanix.Data.StaticQuery.IQuery
			_fromID = Meldanix.Data.StaticQuery.Select.From<ihedocumententryxattr> ( ).Where.Column ( ihedocumententryxattr.Columns.IHEREGISTRYOBJNUM ).Equals.Value.EndQuery;
		public void Delete ( long ID ) {
			this._databaseContext.Execute ( IHEDocumentEntryXAttributeDataAccess._deleteByID, ID );
		}
		public
			IEnumerable<IHEDocumentEntryXAttribute> FromID ( long ID ) {
			// Select is deferred, so each row becomes an IHEDocumentEntryXAttribute only when the
			// caller enumerates the sequence, and every new pass maps the rows again.
			return this._databaseContext.Execute ( IHEDocumentEntryXAttributeDataAccess._fromID, ID ).Select ( ado => new IHEDocumentEntryXAttribute ( ado.GetDataObject<ihedocumententryxattr> ( ) ) );
		}
	}
}
