/*
 * Invoice totals and payment details for XmlSerializer output. Money amounts are strings, written
 * exactly as the caller formats them; page and item counts are numbers, and line items sit in an
 * Items list.
 */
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
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Xml;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region InvoiceXml
	[XmlType("Invoice")]
	public class InvoiceXml
	{
		/// <summary>
		/// Gets or sets the total page count.
		/// </summary>
		/// <value>The page count.</value>
		[XmlElement("PageCount")]
		public long PageCount { get; set; }

		/// <summary>
		/// Gets or sets the additional page count.
		/// </summary>
		/// <value>The additional page count.</value>
		[XmlElement("AdditionalPageCount")]
		public long AdditionalPageCount { get; set; }

		/// <summary>
		/// Amounts are stored as given. None is computed here from the others, for example
		/// GrandTotal from SubTotal, Tax and ShipCost.
		/// </summary>
		[XmlElement("Cost")]
		public string Cost { get; set; }

		[XmlElement("SubTotal")]
		public string SubTotal { get; set; }

		[XmlElement("ExternalItemCount")]
		public long ExternalItemCount { get; set; }

		[XmlElement("ExternalItemTotal")]
		public string ExternalItemTotal { get; set; }

		[XmlElement("GrandTotal")]
		public string GrandTotal { get; set; }

		[XmlElement("CostAdjustment")]
		public string CostAdjustment { get; set; }

		[XmlElement("Tax")]
		public string Tax { get; set; }

		[XmlElement("ShipCost")]
		public string ShipCost { get; set; }

		[XmlElement("PayAmount")]
		public string PayAmount { get; set; }

		[XmlElement("AmountPaid")]
		public string AmountPaid { get; set; }

		[XmlElement("AmountDue")]
		public string AmountDue { get; set; }

		[XmlElement("PaymentMethod")]
		public string PaymentMethod { get; set; }

		[XmlElement("PaymentDescription")]
		public string PaymentDescription { get; set; }

		/// <summary>
		/// Unlike the date properties in the other Xml classes, this one has no filtering setter,
		/// so any value given, including null, is stored as is.
		/// </summary>
		[XmlElement("OriginalInvoiceDate")]
		public DateTime? OriginalInvoiceDate { get; set; }

		//Aging values
		[XmlElement("Is30DaysOld")]
		public bool Is30DaysOld { get; set; }

		[XmlElement("Is60DaysOld")]
		public bool Is60DaysOld { get; set; }

		[XmlElement("Is90DaysOld")]
		public bool Is90DaysOld { get; set; }

		/// <summary>
		/// The four aging flags are separate properties, and nothing here keeps them exclusive, so
		/// more than one can be true at once.
		/// </summary>
		[XmlElement("Is120DaysOld")]
		public bool Is120DaysOld { get; set; }

		[XmlArray("Items")]
		public List<PricingItemXml> Items { get; set; }

		/// <summary>
		/// All string amounts and payment fields start empty and Items starts as an empty list, so
		/// those elements are written even for a new invoice with nothing filled in.
		/// </summary>
		public InvoiceXml()
		{
			PaymentMethod = string.Empty;
			PaymentDescription = string.Empty;
			Items = new List<PricingItemXml>();
			Cost = string.Empty;
			SubTotal = string.Empty;
			ExternalItemTotal = string.Empty;
			GrandTotal = string.Empty;
			CostAdjustment = string.Empty;
			Tax = string.Empty;
			ShipCost = string.Empty;
			PayAmount = string.Empty;
			AmountPaid = string.Empty;
			AmountDue = string.Empty;
		}
	}
	#endregion
}
