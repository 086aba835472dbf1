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
	#region DocumentXml

	// <summary>
	// This class represents a Document used with a <see cref="T:Meldanix.Core.MedicalRecords.ROI.Request" />.
	// </summary>
	[XmlType("Document")]
	public class DocumentXml
	{
		// <summary>
		// Gets or sets the name of the document.
		// </summary>
		// <value>The name.</value>
		[XmlElement("Name")]
		public string Name { get; set; }

		// <summary>
		// Gets or sets the document type name
		// </summary>
		[XmlElement("Type")]
		public string Type { get; set; }

		// <summary>
		// Gets or sets the page count of the document.
		// </summary>
		// <value>The page count.</value>
		[XmlElement("PageCount")]
		public long PageCount { get; set; }

		// <summary>
		// Gets or sets the master patient index number.
		// </summary>
		// <value>The master patient index number.</value>
		[XmlElement("MPI")]
		public string MasterPatientIndexNumber { get; set; }

		// <summary>
		// Gets or sets the medical record number.
		// </summary>
		// <value>The medical record number.</value>
		[XmlElement("MRN")]
		public string MedicalRecordNumber { get; set; }

		// <summary>
		// Gets or sets the chart ID number/Account Number.
		// </summary>
		// <value>The chart ID number/Account Number.</value>
		// <see cref="P:Meldanix.Core.MedicalRecords.ROI.Xml.ChartXml.ChartNumber" />
		[XmlElement("AccountNumber")]
		public string ChartIDNumber { get; set; }

		/// <summary>
		/// Every string starts empty so all elements are written even when unset; PageCount
		/// defaults to zero.
		/// </summary>
		public DocumentXml()
		{
			Name = string.Empty;
			Type = string.Empty;
			MasterPatientIndexNumber = string.Empty;
			MedicalRecordNumber = string.Empty;
			// This holds the same value that ChartXml writes as AccountNumber, and the two
			// elements share that name so a document can be matched to its chart.
			ChartIDNumber = string.Empty;
		}
	}
	#endregion DocumentXml
}
