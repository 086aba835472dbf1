/*
 * Holds one row of the BAPIESKL structure: seven string fields and three decimal fields, each
 * exposed through a plain get/set property. Every property is mapped to an upper-case XML element,
 * and Form is Unqualified, so these elements carry no namespace. The string and decimal fields
 * behave differently under XmlSerializer when they are left unset.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	[Serializable]
	[BAPIInformationAttribute(ABAPName = "BAPIESKL")]
    public class BAPIESKL : ISAPType
    {
		/// <summary>
		/// Pckg_No, Line_No and the other identifier-like values are kept as strings, so leading
		/// zeros or padding pass through unchanged and are never parsed as numbers.
		/// </summary>
		private string _Pckg_No;
		private string _Line_No;
		private string _Serno_Line;
		private string _Delete_Ind;
		private string _Inactive;
		/// <summary>
		/// Decimal fields start at 0 and, being value types, are always written by XmlSerializer.
		/// An unset Quantity therefore goes out as 0 rather than being left out, while a null
		/// string field is dropped from the XML.
		/// </summary>
		private decimal _Quantity;
		private decimal _Percentage;
		private decimal _Net_Value;
		private string _Serial_No;
		private string _Hpackno;
		
		[XmlElement("PCKG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Pckg_No
		{
			get
			{
				return this._Pckg_No;
			}
			set
			{
				this._Pckg_No = value;
			}
		}

		[XmlElement("LINE_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Line_No
		{
			get
			{
				return this._Line_No;
			}
			set
			{
				this._Line_No = value;
			}
		}

		[XmlElement("SERNO_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Serno_Line
		{
			get
			{
				return this._Serno_Line;
			}
			set
			{
				this._Serno_Line = value;
			}
		}

		[XmlElement("DELETE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Delete_Ind
		{
			get
			{
				return this._Delete_Ind;
			}
			set
			{
				this._Delete_Ind = value;
			}
		}

		[XmlElement("INACTIVE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Inactive
		{
			get
			{
				return this._Inactive;
			}
			set
			{
				this._Inactive = value;
			}
		}

		[XmlElement("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				this._Quantity = value;
			}
		}

		[XmlElement("PERCENTAGE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Percentage
		{
			get
			{
				return this._Percentage;
			}
			set
			{
				this._Percentage = value;
			}
		}

		[XmlElement("NET_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Net_Value
		{
			get
			{
				return this._Net_Value;
			}
			set
			{
				this._Net_Value = value;
			}
		}

		[XmlElement("SERIAL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Serial_No
		{
			get
			{
				return this._Serial_No;
			}
			set
			{
				this._Serial_No = value;
			}
		}

		/// <summary>
		/// Hpackno is the last member of the class, so it is written after SERIAL_NO in the XML,
		/// following declaration order.
		/// </summary>
		[XmlElement("HPACKNO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Hpackno
		{
			get
			{
				return this._Hpackno;
			}
			set
			{
				this._Hpackno = value;
			}
		}
	}
}
