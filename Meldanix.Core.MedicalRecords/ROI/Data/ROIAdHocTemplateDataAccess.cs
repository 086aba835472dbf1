/*
 * Loads the ad hoc templates linked to one facility. A prebuilt query filters
 * roidctemplatexfacility rows by FACILITYNUM, and GetAdHocTemplates converts each row into an
 * AdHocTemplate inside a new AdHocTemplateList.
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
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
	internal class ROIAdHocTemplateDataAccess : DataAccessBase
	{
		/// <summary>
		/// The query takes one parameter, the facility number, which is supplied when it runs. Each
		/// instance builds it once and reuses it for every call.
		/// </summary>
		private IQuery _adHocTemplatesByFacilityID = Select.From<roidctemplatexfacility>()
														   .Where
														   .Column(roidctemplatexfacility.Columns.FACILITYNUM)
														   .Equals
														   .Value
														   .EndQuery;

		internal ROIAdHocTemplateDataAccess(string datasourceName) : base(datasourceName)
		{
		}

		internal AdHocTemplateList GetAdHocTemplates(long facilityID)
		{
			// facilityID fills the query's one Value placeholder.
			DataObjectList<roidctemplatexfacility> templates = _adHocTemplatesByFacilityID.ExecuteList<roidctemplatexfacility>(NewDataOperation(), facilityID);
			AdHocTemplateList returnList = new AdHocTemplateList();
			// As converts each roidctemplatexfacility row to an AdHocTemplate before the results
			// are copied into the returned list.
			returnList.AddRange(templates.As<roidctemplatexfacility, AdHocTemplate>());

			return returnList;
		}
	}
}
