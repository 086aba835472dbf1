/*
 * Holds one row of address data, tagged by Po_Item, as a flat set of string properties, each bound
 * to an upper-case XML element name so XmlSerializer can read and write it. Nothing is computed or
 * checked: each setter stores the value as given and each getter returns it unchanged, so a
 * property never set stays null. BAPIMEPOADDRDELIVERYTable stores instances of this class and
 * creates new ones through its CreateNewRow method.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	/// <summary>
	/// Serializable lets runtime serializers copy the private backing fields directly, so renaming
	/// a field changes that serialized form even when the public property keeps its name;
	/// XmlSerializer goes through the public properties instead. The same ABAPName value also
	/// appears on BAPIMEPOADDRDELIVERYTable.
	/// </summary>
	[System.Serializable]
	[BAPIInformationAttribute(ABAPName="BAPIMEPOADDRDELIVERY")]
	public  class BAPIMEPOADDRDELIVERY : ISAPType
	{
		/// <summary>
		/// Every backing field is a string with no initializer, so a new instance has all of them
		/// null; only the matching property setter ever writes each one.
		/// </summary>
		private string _Po_Item;

		private string _Addr_No;

		private string _Formofaddr;

		private string _Name;

		private string _Name_2;

		private string _Name_3;

		private string _Name_4;

		private string _C_O_Name;

		private string _City;

		private string _District;

		private string _City_No;

		private string _Postl_Cod1;

		private string _Postl_Cod2;

		private string _Postl_Cod3;

		private string _Po_Box;

		private string _Po_Box_Cit;

		private string _Deliv_Dis;

		private string _Street;

		private string _Street_No;

		private string _Str_Abbr;

		private string _House_No;

		private string _Str_Suppl1;

		private string _Str_Suppl2;

		private string _Location;

		private string _Building;

		private string _Floor;

		private string _Room_No;

		private string _Country;

		private string _Langu;

		private string _Region;

		private string _Sort1;

		private string _Sort2;

		private string _Time_Zone;

		private string _Taxjurcode;

		private string _Adr_Notes;

		private string _Comm_Type;

		private string _Tel1_Numbr;

		private string _Tel1_Ext;

		private string _Fax_Number;

		private string _Fax_Extens;

		private string _Street_Lng;

		private string _Distrct_No;

		private string _Chckstatus;

		private string _Pboxcit_No;

		private string _Transpzone;

		private string _House_No2;

		private string _E_Mail;

		private string _Str_Suppl3;

		private string _Title;

		private string _Countryiso;

		private string _Langu_Iso;

		private string _Build_Long;

		private string _Regiogroup;

		/// <summary>
		/// The XmlElement name, not the property name, decides the tag, so renaming the C# property
		/// keeps the XML shape while editing the string changes what is read and written.
		/// XmlSerializer leaves a null value out of the output, and a missing element on input
		/// leaves the property null.
		/// </summary>
		[System.Xml.Serialization.XmlElement("PO_ITEM")]
		public string Po_Item
		{
			get
			{
			    return this._Po_Item;
			}
			// The setter stores any string exactly as given, including null and empty, with no
			// trimming, length check or format check.
			set
			{
			    this._Po_Item = value;
			}
		}

		/// <summary>
		/// Every element from here on has the same name as the matching property in
		/// BAPIMEPOADDRVENDOR; the two classes differ only in the first element, PO_ITEM here and
		/// PO_NUMBER there.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ADDR_NO")]
		public string Addr_No
		{
			get
			{
			    return this._Addr_No;
			}
			set
			{
			    this._Addr_No = value;
			}
		}

		[System.Xml.Serialization.XmlElement("FORMOFADDR")]
		public string Formofaddr
		{
			get
			{
			    return this._Formofaddr;
			}
			set
			{
			    this._Formofaddr = value;
			}
		}

		[System.Xml.Serialization.XmlElement("NAME")]
		public string Name
		{
			get
			{
			    return this._Name;
			}
			set
			{
			    this._Name = value;
			}
		}

		/// <summary>
		/// Name, Name_2, Name_3 and Name_4 are four independent fields; nothing here joins, splits
		/// or shifts text between them.
		/// </summary>
		[System.Xml.Serialization.XmlElement("NAME_2")]
		public string Name_2
		{
			get
			{
			    return this._Name_2;
			}
			set
			{
			    this._Name_2 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("NAME_3")]
		public string Name_3
		{
			get
			{
			    return this._Name_3;
			}
			set
			{
			    this._Name_3 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("NAME_4")]
		public string Name_4
		{
			get
			{
			    return this._Name_4;
			}
			set
			{
			    this._Name_4 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("C_O_NAME")]
		public string C_O_Name
		{
			get
			{
			    return this._C_O_Name;
			}
			set
			{
			    this._C_O_Name = value;
			}
		}

		[System.Xml.Serialization.XmlElement("CITY")]
		public string City
		{
			get
			{
			    return this._City;
			}
			set
			{
			    this._City = value;
			}
		}

		[System.Xml.Serialization.XmlElement("DISTRICT")]
		public string District
		{
			get
			{
			    return this._District;
			}
			set
			{
			    this._District = value;
			}
		}

		[System.Xml.Serialization.XmlElement("CITY_NO")]
		public string City_No
		{
			get
			{
			    return this._City_No;
			}
			set
			{
			    this._City_No = value;
			}
		}

		/// <summary>
		/// The three Postl_Cod properties are separate strings with no cross-check, so setting one
		/// leaves the other two as they were.
		/// </summary>
		[System.Xml.Serialization.XmlElement("POSTL_COD1")]
		public string Postl_Cod1
		{
			get
			{
			    return this._Postl_Cod1;
			}
			set
			{
			    this._Postl_Cod1 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("POSTL_COD2")]
		public string Postl_Cod2
		{
			get
			{
			    return this._Postl_Cod2;
			}
			set
			{
			    this._Postl_Cod2 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("POSTL_COD3")]
		public string Postl_Cod3
		{
			get
			{
			    return this._Postl_Cod3;
			}
			set
			{
			    this._Postl_Cod3 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("PO_BOX")]
		public string Po_Box
		{
			get
			{
			    return this._Po_Box;
			}
			set
			{
			    this._Po_Box = value;
			}
		}

		[System.Xml.Serialization.XmlElement("PO_BOX_CIT")]
		public string Po_Box_Cit
		{
			get
			{
			    return this._Po_Box_Cit;
			}
			set
			{
			    this._Po_Box_Cit = value;
			}
		}

		[System.Xml.Serialization.XmlElement("DELIV_DIS")]
		public string Deliv_Dis
		{
			get
			{
			    return this._Deliv_Dis;
			}
			set
			{
			    this._Deliv_Dis = value;
			}
		}

		/// <summary>
		/// Street and Street_Lng are stored independently; setting one never updates the other, so
		/// a caller that fills both has to keep them consistent itself.
		/// </summary>
		[System.Xml.Serialization.XmlElement("STREET")]
		public string Street
		{
			get
			{
			    return this._Street;
			}
			set
			{
			    this._Street = value;
			}
		}

		[System.Xml.Serialization.XmlElement("STREET_NO")]
		public string Street_No
		{
			get
			{
			    return this._Street_No;
			}
			set
			{
			    this._Street_No = value;
			}
		}

		[System.Xml.Serialization.XmlElement("STR_ABBR")]
		public string Str_Abbr
		{
			get
			{
			    return this._Str_Abbr;
			}
			set
			{
			    this._Str_Abbr = value;
			}
		}

		/// <summary>
		/// House_No and House_No2 further down are separate values, and neither is derived from the
		/// other.
		/// </summary>
		[System.Xml.Serialization.XmlElement("HOUSE_NO")]
		public string House_No
		{
			get
			{
			    return this._House_No;
			}
			set
			{
			    this._House_No = value;
			}
		}

		[System.Xml.Serialization.XmlElement("STR_SUPPL1")]
		public string Str_Suppl1
		{
			get
			{
			    return this._Str_Suppl1;
			}
			set
			{
			    this._Str_Suppl1 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("STR_SUPPL2")]
		public string Str_Suppl2
		{
			get
			{
			    return this._Str_Suppl2;
			}
			set
			{
			    this._Str_Suppl2 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("LOCATION")]
		public string Location
		{
			get
			{
			    return this._Location;
			}
			set
			{
			    this._Location = value;
			}
		}

		[System.Xml.Serialization.XmlElement("BUILDING")]
		public string Building
		{
			get
			{
			    return this._Building;
			}
			set
			{
			    this._Building = value;
			}
		}

		[System.Xml.Serialization.XmlElement("FLOOR")]
		public string Floor
		{
			get
			{
			    return this._Floor;
			}
			set
			{
			    this._Floor = value;
			}
		}

		[System.Xml.Serialization.XmlElement("ROOM_NO")]
		public string Room_No
		{
			get
			{
			    return this._Room_No;
			}
			set
			{
			    this._Room_No = value;
			}
		}

		/// <summary>
		/// Country and Countryiso are unrelated fields in this class: no conversion or syncing
		/// happens, so changing one leaves the other unchanged unless the caller sets it too.
		/// </summary>
		[System.Xml.Serialization.XmlElement("COUNTRY")]
		public string Country
		{
			get
			{
			    return this._Country;
			}
			set
			{
			    this._Country = value;
			}
		}

		[System.Xml.Serialization.XmlElement("LANGU")]
		public string Langu
		{
			get
			{
			    return this._Langu;
			}
			set
			{
			    this._Langu = value;
			}
		}

		[System.Xml.Serialization.XmlElement("REGION")]
		public string Region
		{
			get
			{
			    return this._Region;
			}
			set
			{
			    this._Region = value;
			}
		}

		[System.Xml.Serialization.XmlElement("SORT1")]
		public string Sort1
		{
			get
			{
			    return this._Sort1;
			}
			set
			{
			    this._Sort1 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("SORT2")]
		public string Sort2
		{
			get
			{
			    return this._Sort2;
			}
			set
			{
			    this._Sort2 = value;
			}
		}

		/// <summary>
		/// Time_Zone is kept as plain text; nothing converts it to a time zone object or checks it
		/// against a list.
		/// </summary>
		[System.Xml.Serialization.XmlElement("TIME_ZONE")]
		public string Time_Zone
		{
			get
			{
			    return this._Time_Zone;
			}
			set
			{
			    this._Time_Zone = value;
			}
		}

		[System.Xml.Serialization.XmlElement("TAXJURCODE")]
		public string Taxjurcode
		{
			get
			{
			    return this._Taxjurcode;
			}
			set
			{
			    this._Taxjurcode = value;
			}
		}

		[System.Xml.Serialization.XmlElement("ADR_NOTES")]
		public string Adr_Notes
		{
			get
			{
			    return this._Adr_Notes;
			}
			set
			{
			    this._Adr_Notes = value;
			}
		}

		[System.Xml.Serialization.XmlElement("COMM_TYPE")]
		public string Comm_Type
		{
			get
			{
			    return this._Comm_Type;
			}
			set
			{
			    this._Comm_Type = value;
			}
		}

		/// <summary>
		/// Tel1_Numbr and Tel1_Ext are kept apart, with no text split off or appended; the same
		/// holds for Fax_Number and Fax_Extens below.
		/// </summary>
		[System.Xml.Serialization.XmlElement("TEL1_NUMBR")]
		public string Tel1_Numbr
		{
			get
			{
			    return this._Tel1_Numbr;
			}
			set
			{
			    this._Tel1_Numbr = value;
			}
		}

		[System.Xml.Serialization.XmlElement("TEL1_EXT")]
		public string Tel1_Ext
		{
			get
			{
			    return this._Tel1_Ext;
			}
			set
			{
			    this._Tel1_Ext = value;
			}
		}

		[System.Xml.Serialization.XmlElement("FAX_NUMBER")]
		public string Fax_Number
		{
			get
			{
			    return this._Fax_Number;
			}
			set
			{
			    this._Fax_Number = value;
			}
		}

		[System.Xml.Serialization.XmlElement("FAX_EXTENS")]
		public string Fax_Extens
		{
			get
			{
			    return this._Fax_Extens;
			}
			set
			{
			    this._Fax_Extens = value;
			}
		}

		[System.Xml.Serialization.XmlElement("STREET_LNG")]
		public string Street_Lng
		{
			get
			{
			    return this._Street_Lng;
			}
			set
			{
			    this._Street_Lng = value;
			}
		}

		[System.Xml.Serialization.XmlElement("DISTRCT_NO")]
		public string Distrct_No
		{
			get
			{
			    return this._Distrct_No;
			}
			set
			{
			    this._Distrct_No = value;
			}
		}

		[System.Xml.Serialization.XmlElement("CHCKSTATUS")]
		public string Chckstatus
		{
			get
			{
			    return this._Chckstatus;
			}
			set
			{
			    this._Chckstatus = value;
			}
		}

		[System.Xml.Serialization.XmlElement("PBOXCIT_NO")]
		public string Pboxcit_No
		{
			get
			{
			    return this._Pboxcit_No;
			}
			set
			{
			    this._Pboxcit_No = value;
			}
		}

		[System.Xml.Serialization.XmlElement("TRANSPZONE")]
		public string Transpzone
		{
			get
			{
			    return this._Transpzone;
			}
			set
			{
			    this._Transpzone = value;
			}
		}

		[System.Xml.Serialization.XmlElement("HOUSE_NO2")]
		public string House_No2
		{
			get
			{
			    return this._House_No2;
			}
			set
			{
			    this._House_No2 = value;
			}
		}

		/// <summary>
		/// E_Mail is stored as plain text with no format check on set.
		/// </summary>
		[System.Xml.Serialization.XmlElement("E_MAIL")]
		public string E_Mail
		{
			get
			{
			    return this._E_Mail;
			}
			set
			{
			    this._E_Mail = value;
			}
		}

		[System.Xml.Serialization.XmlElement("STR_SUPPL3")]
		public string Str_Suppl3
		{
			get
			{
			    return this._Str_Suppl3;
			}
			set
			{
			    this._Str_Suppl3 = value;
			}
		}

		[System.Xml.Serialization.XmlElement("TITLE")]
		public string Title
		{
			get
			{
			    return this._Title;
			}
			set
			{
			    this._Title = value;
			}
		}

		[System.Xml.Serialization.XmlElement("COUNTRYISO")]
		public string Countryiso
		{
			get
			{
			    return this._Countryiso;
			}
			set
			{
			    this._Countryiso = value;
			}
		}

		/// <summary>
		/// Langu_Iso, like Countryiso, is independent of its counterpart Langu earlier in the
		/// class.
		/// </summary>
		[System.Xml.Serialization.XmlElement("LANGU_ISO")]
		public string Langu_Iso
		{
			get
			{
			    return this._Langu_Iso;
			}
			set
			{
			    this._Langu_Iso = value;
			}
		}

		[System.Xml.Serialization.XmlElement("BUILD_LONG")]
		public string Build_Long
		{
			get
			{
			    return this._Build_Long;
			}
			set
			{
			    this._Build_Long = value;
			}
		}

		/// <summary>
		/// A property added after this one takes part in XML reading and writing only if it has a
		/// public getter and setter; its XmlElement attribute sets the tag, and without one
		/// XmlSerializer uses the property name.
		/// </summary>
		[System.Xml.Serialization.XmlElement("REGIOGROUP")]
		public string Regiogroup
		{
			get
			{
			    return this._Regiogroup;
			}
			set
			{
			    this._Regiogroup = value;
			}
		}
	}
}
