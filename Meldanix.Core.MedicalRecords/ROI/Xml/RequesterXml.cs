using System;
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
using System.Xml.Serialization;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Xml;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region RequesterXml

	// <summary>
	// This class represents a Requester used with a <see cref="T:Meldanix.Core.MedicalRecords.ROI.Request" />.
	// </summary>
	[XmlType("Requester")]
	public class RequesterXml
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[XmlElement("Name")]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the relationship.
		/// </summary>
		/// <value>The relationship.</value>
		[XmlElement("Relationship")]
		public string Relationship { get; set; }

		/// <summary>
		/// Gets or sets the name of the company.
		/// </summary>
		/// <value>The name of the company.</value>
		[XmlElement("CompanyName")]
		public string CompanyName { get; set; }

		/// <summary>
		/// Gets or sets the phone number.
		/// </summary>
		/// <value>The phone number.</value>
		[XmlElement("PhoneNumber")]
		public string PhoneNumber { get; set; }

		/// <summary>
		/// Gets or sets the fax number.
		/// </summary>
		/// <value>The fax number.</value>
		[XmlElement("FaxNumber")]
		public string FaxNumber { get; set; }

		/// <summary>
		/// Gets or sets the email.
		/// </summary>
		/// <value>The email.</value>
		[XmlElement("Email")]
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets the shipping address.
		/// </summary>
		/// <value>The shipping address.</value>
		[XmlElement("ShippingAddress")]
		public AddressXml ShippingAddress { get; set; }

		/// <summary>
		/// Gets or sets the billing address.
		/// </summary>
		/// <value>The billing address.</value>
		[XmlElement("BillingAddress")]
		public AddressXml BillingAddress { get; set; }

		/// <summary>
		/// Both addresses are created in advance so callers can set their fields directly, and
		/// every string starts empty so all elements are always written.
		/// </summary>
		public RequesterXml()
		{
			ShippingAddress = new AddressXml();
			BillingAddress = new AddressXml();
			Name = string.Empty;
			Relationship = string.Empty;
			CompanyName = string.Empty;
			PhoneNumber = string.Empty;
			FaxNumber = string.Empty;
			// The shipping and billing addresses are separate objects, so a change to one does not
			// affect the other.
			Email = string.Empty;
		}
	}
	#endregion RequesterXml
}
