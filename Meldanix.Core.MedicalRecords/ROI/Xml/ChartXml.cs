/*
 * Chart data laid out for XmlSerializer and written as a Chart element, with child names taken
 * from the XmlElement attributes. Both date setters filter each value before storing it, so values
 * read back from XML pass the same check.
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
	#region ChartXml

	// <summary>
	// Represents a Chart.
	// </summary>
	[XmlType("Chart")]
	public class ChartXml
	{
		/// <summary>
		/// Starts as null, and the setter keeps a date only when IsBelviZaNull returns false.
		/// </summary>
		private DateTime? _admitDate = new DateTime?();

		[XmlElement("AccountNumber")]
		public string ChartNumber { get; set; }

		[XmlElement("Name")]
		public string ChartTitle { get; set; }

		[XmlElement("MRN")]
		public string MRN { get; set; }

		[XmlElement("MPI")]
		public string MPI { get; set; }

		[XmlElement("PatientFirstName")]
		public string PatientFirstName { get; set; }

		[XmlElement("PatientLastName")]
		public string PatientLastName { get; set; }

		[XmlElement("AdmitDate")]
		public DateTime? AdmitDate
		{
			get => _admitDate;

			set
			{
				// Values that IsBelviZaNull reports as empty are stored as null, so the element is
				// left out; the same applies to DischargeDate.
				_admitDate = value?.IsBelviZaNull() == false ? value : null;
			}
		}

		private DateTime? _dischargeDate = new DateTime?();
		[XmlElement("DischargeDate")]
		public DateTime? DischargeDate
		{
			get => _dischargeDate;

			set
			{
				// A null input makes value?.IsBelviZaNull() yield a null bool, which is not equal
				// to false, so null is stored.
				_dischargeDate = value?.IsBelviZaNull() == false ? value : null;
			}
		}

		/// <summary>
		/// These four strings start empty, so their elements are written even when unset; the
		/// patient name properties stay null and are left out until assigned.
		/// </summary>
		public ChartXml()
		{
			ChartNumber = string.Empty;
			ChartTitle = string.Empty;
			MRN = string.Empty;
			MPI = string.Empty;
		}
	}
	#endregion ChartXml
}
