/*
 * Collects medical record history entries built from aggregate query results.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords
{
	public class MedicalRecordHistoryList : DataObjectList< MedicalRecordHistory >
	{
		internal void AddRange( IEnumerable< AggregateDataObject > enumerable )
		{
			foreach( AggregateDataObject dataObject in enumerable )
			{
				// Each aggregate gives its medrechistory row, wrapped in a new
				// MedicalRecordHistory and passed through Add, so one entry is added per
				// aggregate, in order.
				Add( new MedicalRecordHistory( dataObject.GetDataObject< FenteLor.medrechistory >() ) );
			}
		}
	}
}
