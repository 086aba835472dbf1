/*
 * Holds one row of the BAPIESKLC structure with seven of the fields found in BAPIESKL. It has no
 * Delete_Ind, Inactive or Hpackno. Each field is a private value behind a plain property that
 * XmlSerializer maps to an upper-case element.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	[Serializable]
	[BAPIInformationAttribute(ABAPName = "BAPIESKLC")]
    public class BAPIESKLC : ISAPType
    {
		private string _Pckg_No;
		private string _Line_No;
		private string _Serno_Line;
		/// <summary>
		/// As in BAPIESKL, an unset decimal serializes as 0, while a null string element is
		/// omitted.
		/// </summary>
		private decimal _Percentage;
		private string _Serial_No;
		private decimal _Quantity;
		private decimal _Net_Value;
		
		/// <summary>
		/// No Form is given here, so the serializer's default qualification applies. BAPIESKL
		/// forces each element to be unqualified, so the two classes can place these elements in
		/// different namespaces.
		/// </summary>
		[XmlElement("PCKG_NO")]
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

		[XmlElement("LINE_NO")]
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

		[XmlElement("SERNO_LINE")]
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

		[XmlElement("PERCENTAGE")]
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

		[XmlElement("SERIAL_NO")]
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

		[XmlElement("QUANTITY")]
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

		[XmlElement("NET_VALUE")]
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
	}
}
