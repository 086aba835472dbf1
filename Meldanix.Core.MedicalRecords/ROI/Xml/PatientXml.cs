/*
 * A short patient summary that XmlSerializer writes as a Patient element; its DOB setter applies
 * the same null filter as the other Xml classes.
 */
using System.Collections.Generic;
using System.Linq;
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
using Meldanix;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Xml;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region PatientXml

	[XmlType("Patient")]
	public class PatientXml
	{
		[XmlElement("Name")]
		public string Name { get; set; }

		/// <summary>
		/// The constructor does not set this one, so it stays null and its element is left out
		/// unless assigned.
		/// </summary>
		[XmlElement("PatientIdentifier")]
		public string PatientIdentifier { get; set; }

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

		[XmlElement("SSN")]
		public string SSN { get; set; }

		[XmlElement("Email")]
		public string Email { get; set; }

		[XmlElement("Address")]
		public AddressXml Address { get; set; }

		/// <summary>
		/// Address starts as an empty AddressXml, so an Address element is written and callers can
		/// fill its fields directly.
		/// </summary>
		public PatientXml()
		{
			this.Address = new AddressXml();
			Name = string.Empty;
			SSN = string.Empty;
			Email = string.Empty;
		}
	}
	#endregion PatientXml
}
