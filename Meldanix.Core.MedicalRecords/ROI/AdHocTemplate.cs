using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data.Legacy;
using Meldanix.DocumentComposition.Core;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// Mapping class for the ROI Ad Hoc Template X Facility table.
	/// </summary>
	public class AdHocTemplate : CoreDataObjectContainerDataSourceBased<roidctemplatexfacility>
	{
		/// <summary>
		/// The facility ID used for this ad hoc template.
		/// </summary>
		public long FacilityID
		{
			get { return this.dataObject.facilitynum; }
			set { this.dataObject.facilitynum = value; }
		}

		/// <summary>
		/// The template ID.
		/// </summary>
		public long TemplateID
		{
			get { return this.dataObject.dctemplatenum; }
			set { this.dataObject.dctemplatenum = value; }
		}

		/// <summary>
		/// Flags for this template.
		/// </summary>
		public long Flags
		{
			get { return this.dataObject.flags; }
			set { this.dataObject.flags = value; }
		}

		/// <summary>
		/// The name of the template.  This property is not stored in the database but populated
		/// at runtime.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets all the ad hoc templates for a facility.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="facilityId">The facility ID to query against.</param>
		/// <returns>An <see cref="AdHocTemplateList"/> object.</returns>
		public static AdHocTemplateList GetAdHocTemplates(Session session, long facilityId)
		{
			// The cache key carries the facility ID, so each facility gets its own cached list
			// under the shared AdHocTemplates cache.
			string facilityKey = "AdHocTemplates_" + facilityId.ToString();
			return CoreUtility.GetDatasourceCollection<AdHocTemplateList>(session.DataSourceName,
				ds =>
				{
					// Runs only when the collection is not already cached; the names resolved here
					// are cached along with it.
					ROIAdHocTemplateDataAccess da = new ROIAdHocTemplateDataAccess(session.DataSourceName);
					AdHocTemplateList templates = da.GetAdHocTemplates(facilityId);

					ConfigModule module = new ConfigModule(session);
					// Name is not stored in the database, so it must be filled from the configured
					// template for every row returned.
					templates.Action(t => t.Name = module.GetTemplate(t.TemplateID).Name);

					return templates;
				}, CacheKey.AdHocTemplates, userKey: facilityKey);
		}
	}
}
