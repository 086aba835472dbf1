/*
 * Holds a set of patient, provider, location, date and comment values as plain settable
 * properties, with no validation or behavior of its own; code that fills or reads them works on
 * the properties directly.
 */
using System;

using Meldanix;
using Meldanix.Common;
using Meldanix.Types;

namespace Meldanix.Core.Batch
{
	#region GECentricityKeywords
	/// <summary>
	/// Keywords specific to GE Centricity.
	///		- File name contains the GE Keywords.
	/// </summary>
	public class GECentricityKeywords
	{
		#region Keywords
        public string PatientLastName { get; set; }
        public string PatientFirstName { get; set; }
        public string PatientMiddleName { get; set; }
        public string PatientId { get; set; }
        public string PatientChart { get; set; }
        /// <summary>
        /// As a non-nullable DateTime, an unset date reads as DateTime.MinValue rather than null;
        /// ClinicDate behaves the same way.
        /// </summary>
        public DateTime PatientDOB { get; set; }
        public string PatientSSN { get; set; }
        public string Providers { get; set; }
        public string LocationOfCare { get; set; }
        public DateTime ClinicDate { get; set; }
        public string DocTypeComment { get; set; }
        public string GeneralComment { get; set; }
        public long ArchiveFlags { get; set; }
        public string Orders { get; set; }
		#endregion

	} // class GECentricityKeywords
	#endregion
} // namespace Meldanix.Core.Batch
