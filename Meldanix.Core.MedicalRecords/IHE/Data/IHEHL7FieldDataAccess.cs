/*
 * Reads the whole ihehl7field table and returns each row as an IHEHL7Field in a list.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
	public class IHEHL7FieldDataAccess : IIHEHL7FieldDataAccess
	{
		/// <summary>
		/// The query has no Where clause, so it is executed with no values and takes every row.
		/// </summary>
		private static IQuery
			_getAllFields = Select.From<ihehl7field>().EndQuery;
		private readonly DatabaseContext _databaseContext;


		public IHEHL7FieldDataAccess(DatabaseContext context)
		{
			this._databaseContext = context;
		}

		public IEnumerable<IHEHL7Field> GetAllFields()
		{
			var hl7Fields = new List<IHEHL7Field>();

			// The loop enumerates the result eagerly, so the caller receives a fully built list,
			// or an empty one when the table has no rows.
			foreach (var ado in this._databaseContext.Execute(IHEHL7FieldDataAccess._getAllFields))
			{
				var dataObject = ado.GetDataObject<ihehl7field>();
				hl7Fields.Add(new IHEHL7Field(dataObject));
			}

			return hl7Fields;
		}
	}
}
