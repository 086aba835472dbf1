/*
 * Groups patient, record, chart and document entries into one Inventory element. Each list sits
 * under its own wrapper element, and its items take their XmlType name, so Charts holds Chart
 * elements.
 */
using System;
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
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Xml;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region Chart Doc Invetory

	// <summary>
	// Represents a <see cref="T:Meldanix.Core.MedicalRecords.ROI.Xml.InventoryXml" />.
	// Contains a list of MRNs, Patients' Documents and Charts.
	// </summary>
	[XmlType("Inventory")]
	public class InventoryXml
	{
		[XmlArray("MasterPatientIndexes")]
		public List<MasterPatientIndexXml> MasterPatientIndexes { get; set; }

		[XmlArray("MedicalRecords")]
		public List<MedicalRecordXml> MedicalRecords { get; set; }

		[XmlArray("Charts")]
		public List<ChartXml> Charts { get; set; }

		[XmlArray("Documents")]
		public List<DocumentXml> Documents { get; set; }

		/// <summary>
		/// The lists start empty rather than null, so callers can add to them at once, and an empty
		/// inventory still writes all four wrapper elements instead of omitting them.
		/// </summary>
		public InventoryXml()
		{
			MasterPatientIndexes = new List<MasterPatientIndexXml>();
			MedicalRecords = new List<MedicalRecordXml>();
			Charts = new List<ChartXml>();
			Documents = new List<DocumentXml>();
		}
	}
	#endregion Chart Doc Invetory
}
