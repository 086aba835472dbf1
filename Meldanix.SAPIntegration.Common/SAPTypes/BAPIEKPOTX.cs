/*
 * Holds one row of the BAPIEKPOTX structure as five string properties, each a plain wrapper over a
 * private field, so that XmlSerializer can read and write it. Each property maps to an upper-case
 * element such as PO_NUMBER. Form is Unqualified, so these elements are written without a
 * namespace. A property left null is omitted from the XML rather than written as an empty element.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	[Serializable]
	[BAPIInformationAttribute(ABAPName = "BAPIEKPOTX")]
    public class BAPIEKPOTX : ISAPType
    {
		private string _Po_Number;
		private string _Po_Item;
		private string _Text_Id;
		private string _Text_Form;
		private string _Text_Line;
		
		[XmlElement("PO_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Po_Number
		{
			get
			{
				return this._Po_Number;
			}
			set
			{
				this._Po_Number = value;
			}
		}

		[XmlElement("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Po_Item
		{
			get
			{
				return this._Po_Item;
			}
			set
			{
				this._Po_Item = value;
			}
		}

		[XmlElement("TEXT_ID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Text_Id
		{
			get
			{
				return this._Text_Id;
			}
			set
			{
				this._Text_Id = value;
			}
		}

		[XmlElement("TEXT_FORM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Text_Form
		{
			get
			{
				return this._Text_Form;
			}
			set
			{
				this._Text_Form = value;
			}
		}

		[XmlElement("TEXT_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Text_Line
		{
			get
			{
				return this._Text_Line;
			}
			set
			{
				this._Text_Line = value;
			}
		}
	}
}
