using System.Collections.Generic;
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
using System;
using System.Xml.Serialization;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region MasterPatientIndexXml
	/// <summary>
	/// This class represents a Patient.
	/// </summary>
	[XmlType("MasterPatientIndex")]
	public class MasterPatientIndexXml
	{
		/// <summary>
		/// Gets or sets the master patient index.
		/// </summary>
		/// <value>The master patient index.</value>
		[XmlElement("MPI")]
		public string MPI { get; set; }

		/// <summary>
		/// Gets or sets the name of the patient.
		/// </summary>
		/// <value>The name of the patient.</value>
		[XmlElement("PatientFirstName")]
		public string PatientFirstName { get; set; }

		[XmlElement("PatientMiddleName")]
		public string PatientMiddleName { get; set; }

		[XmlElement("PatientLastName")]
		public string PatientLastName { get; set; }

		/// <summary>
		/// This class has no constructor, so every string property stays null and its element is
		/// left out until it is set.
		/// </summary>
		private DateTime? _dob = new DateTime?();
		/// <summary>
		/// Gets or sets the DOB.
		/// </summary>
		/// <value>The DOB.</value>
		[XmlElement("DOB")]
		public DateTime? DOB
		{
			get => this._dob;
			set
			{
				// Values reported as empty by IsBelviZaNull become null and are left out, so no
				// placeholder date is written; DeceasedDate behaves the same way.
				this._dob = value?.IsBelviZaNull() == false ? value : null;
			}
		}

		[XmlElement("SSN")]
		public string SSN { get; set; }

		[XmlElement("Gender")]
		public string Gender { get; set; }

		[XmlElement("SpecialInstructions")]
		public string SpecialInstructions { get; set; }

		private DateTime? _deceasedDate = new DateTime?();
		[XmlElement("DeceasedDate")]
		public DateTime? DeceasedDate
		{
			get => _deceasedDate;
			set
			{
				_deceasedDate = value?.IsBelviZaNull() == false ? value : null;
			}
		}
	}
	#endregion MasterPatientIndexXml
}
