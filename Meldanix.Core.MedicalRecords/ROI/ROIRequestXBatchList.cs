/*
 * Typed list of ROIRequestXBatch links returned by that class's static loaders, such as batches
 * for several requests, batches with one status, completed batches or batches to stop.
 */
using System;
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
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// A list of request-to-batch links.
	/// </summary>
	public class ROIRequestXBatchList
        : DataObjectList<ROIRequestXBatch>
	{
        public ROIRequestXBatchList(): base()
		{
		}

	}
}
