/*
 * Holds a patient's chart, identifiers, names and birth date as settable properties; FullName
 * combines the name parts as "Last, First Middle".
 */
using System;

namespace Meldanix.Core.Data
{
	class Patient
	{
		#region Properties

		public string ChartNumber { get; set; }

		public String FullName
		{
			// A null or empty MiddleName leaves a trailing space, because string.Format renders
			// null as an empty string.
			get { return string.Format("{0}, {1} {2}", LastName, FirstName, MiddleName); }
		}

		public System.DateTime DateOfBirth { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string MiddleName { get; set; }

		public string PatientId { get; set; }

		public string ProviderId { get; set; }

		public string SSN { get; set; }

		#endregion
	}
}
