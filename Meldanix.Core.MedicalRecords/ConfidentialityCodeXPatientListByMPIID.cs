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
	/// Relationship of Patients (mpinum) to the applied Confidentiality codes (mrconfcodexpatient.confcodenum) used to validating VVIP related logic
	/// </summary>
	public class ConfidentialityCodeXPatientListByMPIID : Dictionary<long, HashSet<long>>
	{
	}
}
