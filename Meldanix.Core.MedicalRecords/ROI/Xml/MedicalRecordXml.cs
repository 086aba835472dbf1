/*
 * Per-record patient details for XmlSerializer output, written as a MedicalRecord element. With no
 * constructor, every string and the Address start null, and their elements are left out until a
 * value is assigned.
 */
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
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Xml;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region MedicalRecordXml

	// <summary>
	// This class represents a Patient.
	// </summary>
	[XmlType("MedicalRecord")]
	public class MedicalRecordXml
	{
		/// <summary>
		/// Gets or sets the master patient index.
		/// </summary>
		/// <value>The master patient index.</value>
		[XmlElement("MPI")]
		public string MPI { get; set; }

		/// <summary>
		/// Gets or sets the medical record number.
		/// </summary>
		[XmlElement("MRN")]
		public string MRN { get; set; }

		/// <summary>
		/// Held apart from MRN, and neither is derived from the other here, so callers set each
		/// one.
		/// </summary>
		[XmlElement("MRNWithAssigningAuthority")]
		public string MRNWithAssigningAuthority { get; set; }

		[XmlElement("PatientFirstName")]
		public string PatientFirstName { get; set; }

		[XmlElement("PatientMiddleName")]
		public string PatientMiddleName { get; set; }

		[XmlElement("PatientLastName")]
		public string PatientLastName { get; set; }

		[XmlElement("Address")]
		public AddressXml Address { get; set; }

		/// <summary>
		/// Starts null. The DOB setter keeps a date only when IsBelviZaNull returns false, so a
		/// null input and any date it flags are both stored as null.
		/// </summary>
		private DateTime? _dob = new DateTime?();
		[XmlElement("DOB")]
		public DateTime? DOB
		{
			get => this._dob;
			set
			{
				this._dob = value?.IsBelviZaNull() == false ? value : null;
			}
		}

		[XmlElement("Birthplace")]
		public string Birthplace { get; set; }

		[XmlElement("SSN")]
		public string SSN { get; set; }

		[XmlElement("Gender")]
		public string Gender { get; set; }

		/// <summary>
		/// The element names end in Number while the property names do not. Renaming a property
		/// leaves the XML unchanged, but editing the attribute changes the output.
		/// </summary>
		[XmlElement("HomePhoneNumber")]
		public string HomePhone { get; set; }

		[XmlElement("WorkPhoneNumber")]
		public string WorkPhone { get; set; }

		[XmlElement("CellPhoneNumber")]
		public string CellPhone { get; set; }
	}
	#endregion MedicalRecordXml
}
