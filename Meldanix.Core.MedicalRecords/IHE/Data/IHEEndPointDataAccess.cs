/*
 * Loads every iheendpoint row, with no filter, and returns each one as an IHEEndPoint in a list.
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
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data {
	using Interfaces;
	internal class IHEEndPointDataAccess : IEndpointDataAccess {
		/// <summary>
		/// Has no Where clause, so Execute is called without values and returns the whole table.
		/// </summary>
		static private IQuery
			_selectAll = Meldanix.Data.StaticQuery.Select.From<iheendpoint> ( ).EndQuery;
		private DatabaseContext
			_databaseContext;
		public IHEEndPointDataAccess ( DatabaseContext context ) {
			this._databaseContext = context;
		}
		public IEnumerable<IHEEndPoint> GetEndpoints ( ) {
			IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject>
				result = this._databaseContext.Execute ( IHEEndPointDataAccess._selectAll );
			List<IHEEndPoint>
				returnValue = new List<IHEEndPoint> ( );
			IEnumerable<IHEEndPoint>
				endPoints = result.Select( ado => new IHEEndPoint (ado.GetDataObject<iheendpoint> () ) );
			// AddRange enumerates the deferred Select here, so every row is wrapped before the
			// method returns. The caller gets a list it can read repeatedly without mapping again,
			// and an empty table yields an empty list.
			returnValue.AddRange ( endPoints );
			return returnValue;
		}
	}
}
