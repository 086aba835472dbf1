using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Relationship of Documents (ItemNum) to the applied Confidentiality codes (mrconfcodexitem.confcodenum)
	/// </summary>
	public class ConfidentialityCodesByDocumentID : Dictionary<long, HashSet<long>>
	{
	}
}
