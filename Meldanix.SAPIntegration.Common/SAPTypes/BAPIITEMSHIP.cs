/*
 * Defines BAPIITEMSHIP, a row of eleven string members, and BAPIITEMSHIPTable, a typed
 * CollectionBase list of such rows. Every member, Po_Item included, is a string, so no numeric
 * conversion or padding happens here and values go to XML exactly as set. The XmlElement
 * attributes carry no Form, as in BAPIESUHC, while BAPIESUH and BAPIEXTC force their elements
 * unqualified. BAPIITEMSHIPX repeats these members and adds Po_Itemx.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes {

	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIITEMSHIP")]
	public class BAPIITEMSHIP : ISAPType {

		private string _Po_Item;
		private string _Ship_Point;
		private string _Ship_Cond;
		private string _Dlv_Prio;
		private string _Route;
		private string _Unload_Pt;
		private string _Auth_Number;
		private string _Src_Dlv_No;
		private string _Src_Handlg_Unit;
		private string _Inspout_Guid;
		private string _Follow_Up;

		/// <summary>
		/// Po_Item is kept as text, so "10" and "00010" are different values and serialize
		/// differently.
		/// </summary>
		[XmlElement("PO_ITEM")]
		public string Po_Item {
			get {
				return this._Po_Item;
			}
			set {
				this._Po_Item = value;
			}
		}

		[XmlElement("SHIP_POINT")]
		public string Ship_Point {
			get {
				return this._Ship_Point;
			}
			set {
				this._Ship_Point = value;
			}
		}

		[XmlElement("SHIP_COND")]
		public string Ship_Cond {
			get {
				return this._Ship_Cond;
			}
			set {
				this._Ship_Cond = value;
			}
		}

		[XmlElement("DLV_PRIO")]
		public string Dlv_Prio {
			get {
				return this._Dlv_Prio;
			}
			set {
				this._Dlv_Prio = value;
			}
		}

		[XmlElement("ROUTE")]
		public string Route {
			get {
				return this._Route;
			}
			set {
				this._Route = value;
			}
		}

		[XmlElement("UNLOAD_PT")]
		public string Unload_Pt {
			get {
				return this._Unload_Pt;
			}
			set {
				this._Unload_Pt = value;
			}
		}

		[XmlElement("AUTH_NUMBER")]
		public string Auth_Number {
			get {
				return this._Auth_Number;
			}
			set {
				this._Auth_Number = value;
			}
		}

		[XmlElement("SRC_DLV_NO")]
		public string Src_Dlv_No {
			get {
				return this._Src_Dlv_No;
			}
			set {
				this._Src_Dlv_No = value;
			}
		}

		[XmlElement("SRC_HANDLG_UNIT")]
		public string Src_Handlg_Unit {
			get {
				return this._Src_Handlg_Unit;
			}
			set {
				this._Src_Handlg_Unit = value;
			}
		}

		/// <summary>
		/// Inspout_Guid is a plain string, not System.Guid, so no format is checked on set or on
		/// read.
		/// </summary>
		[XmlElement("INSPOUT_GUID")]
		public string Inspout_Guid {
			get {
				return this._Inspout_Guid;
			}
			set {
				this._Inspout_Guid = value;
			}
		}

		[XmlElement("FOLLOW_UP")]
		public string Follow_Up {
			get {
				return this._Follow_Up;
			}
			set {
				this._Follow_Up = value;
			}
		}
	}

	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIITEMSHIP")]
	public class BAPIITEMSHIPTable : System.Collections.CollectionBase, ISAPType  {

		public System.Type GetElementType() {
			return typeof(BAPIITEMSHIP);
		}

		/// <summary>
		/// Each call returns a new row with every member null, so serializing it unchanged writes
		/// the row with no child elements.
		/// </summary>
		public object CreateNewRow() {
			return new BAPIITEMSHIP();
		}

		public BAPIITEMSHIP this[int index] {
			get {
				return (BAPIITEMSHIP)List[index];
			}
			set {
				List[index] = value;
			}
		}

		public int Add(BAPIITEMSHIP value) {
			return List.Add(value);
		}


		public void Insert(int index, BAPIITEMSHIP value) {
			List.Insert(index, value);
		}

		public int IndexOf(BAPIITEMSHIP value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Contains and IndexOf match by reference, because BAPIITEMSHIP does not override Equals.
		/// </summary>
		public bool Contains(BAPIITEMSHIP value) {
			return List.Contains(value);
		}

		public void Remove(BAPIITEMSHIP value) {
			List.Remove(value);
		}

		public void CopyTo(BAPIITEMSHIP[] array, int index) {
			List.CopyTo(array, index);
		}
	}
}
