/*
 * Holds one row of component data carrying Po_Item, Sched_Line and Item_No together with material,
 * quantity, unit, plant and date fields, each bound to an upper-case XML element name for
 * XmlSerializer. Properties are plain pass-throughs with no checks, and BAPIMEPOCOMPONENTTable
 * creates and stores rows of this type.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	[System.Serializable]
	[BAPIInformationAttribute(ABAPName="BAPIMEPOCOMPONENT")]
	public  class BAPIMEPOCOMPONENT : ISAPType
	{
		private string _Po_Item;

		private string _Sched_Line;

		private string _Item_No;

		private string _Material;

		/// <summary>
		/// Entry_Quantity is the only non-string field. As a decimal it starts at 0 rather than
		/// null, and XmlSerializer always writes it, so a quantity never set and an explicit 0 look
		/// the same in the XML.
		/// </summary>
		private decimal _Entry_Quantity;

		private string _Entry_Uom;

		private string _Entry_Uom_Iso;

		private string _Fixed_Quan;

		private string _Plant;

		private string _Req_Date;

		private string _Change_Id;

		private string _Material_External;

		private string _Material_Guid;

		private string _Material_Version;

		[System.Xml.Serialization.XmlElement("PO_ITEM")]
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

		[System.Xml.Serialization.XmlElement("SCHED_LINE")]
		public string Sched_Line
		{
			get
			{
			    return this._Sched_Line;
			}
			set
			{
			    this._Sched_Line = value;
			}
		}

		[System.Xml.Serialization.XmlElement("ITEM_NO")]
		public string Item_No
		{
			get
			{
			    return this._Item_No;
			}
			set
			{
			    this._Item_No = value;
			}
		}

		[System.Xml.Serialization.XmlElement("MATERIAL")]
		public string Material
		{
			get
			{
			    return this._Material;
			}
			set
			{
			    this._Material = value;
			}
		}

		[System.Xml.Serialization.XmlElement("ENTRY_QUANTITY")]
		public decimal Entry_Quantity
		{
			get
			{
			    return this._Entry_Quantity;
			}
			set
			{
			    this._Entry_Quantity = value;
			}
		}

		[System.Xml.Serialization.XmlElement("ENTRY_UOM")]
		public string Entry_Uom
		{
			get
			{
			    return this._Entry_Uom;
			}
			set
			{
			    this._Entry_Uom = value;
			}
		}

		[System.Xml.Serialization.XmlElement("ENTRY_UOM_ISO")]
		public string Entry_Uom_Iso
		{
			get
			{
			    return this._Entry_Uom_Iso;
			}
			set
			{
			    this._Entry_Uom_Iso = value;
			}
		}

		/// <summary>
		/// Fixed_Quan is a string, not a bool, so whatever text is set is stored and written as is.
		/// </summary>
		[System.Xml.Serialization.XmlElement("FIXED_QUAN")]
		public string Fixed_Quan
		{
			get
			{
			    return this._Fixed_Quan;
			}
			set
			{
			    this._Fixed_Quan = value;
			}
		}

		[System.Xml.Serialization.XmlElement("PLANT")]
		public string Plant
		{
			get
			{
			    return this._Plant;
			}
			set
			{
			    this._Plant = value;
			}
		}

		/// <summary>
		/// Req_Date is held as a string, so no date parsing or validation happens here; the text
		/// passes through exactly as supplied.
		/// </summary>
		[System.Xml.Serialization.XmlElement("REQ_DATE")]
		public string Req_Date
		{
			get
			{
			    return this._Req_Date;
			}
			set
			{
			    this._Req_Date = value;
			}
		}

		[System.Xml.Serialization.XmlElement("CHANGE_ID")]
		public string Change_Id
		{
			get
			{
			    return this._Change_Id;
			}
			set
			{
			    this._Change_Id = value;
			}
		}

		[System.Xml.Serialization.XmlElement("MATERIAL_EXTERNAL")]
		public string Material_External
		{
			get
			{
			    return this._Material_External;
			}
			set
			{
			    this._Material_External = value;
			}
		}

		[System.Xml.Serialization.XmlElement("MATERIAL_GUID")]
		public string Material_Guid
		{
			get
			{
			    return this._Material_Guid;
			}
			set
			{
			    this._Material_Guid = value;
			}
		}

		[System.Xml.Serialization.XmlElement("MATERIAL_VERSION")]
		public string Material_Version
		{
			get
			{
			    return this._Material_Version;
			}
			set
			{
			    this._Material_Version = value;
			}
		}
	}
}
