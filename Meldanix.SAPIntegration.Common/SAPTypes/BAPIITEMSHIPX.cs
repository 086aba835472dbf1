/*
 * Defines BAPIITEMSHIPX and its list type BAPIITEMSHIPXTable. The row has the eleven members of
 * BAPIITEMSHIP plus Po_Itemx, placed right after Po_Item, and all twelve are unchecked strings.
 * Neither type derives from the other, so converting between them means copying each property by
 * hand and setting Po_Itemx separately. The table wraps CollectionBase the same way as the other
 * tables here.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes {

	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIITEMSHIPX")]
	public class BAPIITEMSHIPX : ISAPType {

		private string _Po_Item;
		private string _Po_Itemx;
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

		[XmlElement("PO_ITEM")]
		public string Po_Item {
			get {
				return this._Po_Item;
			}
			set {
				this._Po_Item = value;
			}
		}

		/// <summary>
		/// Po_Itemx is independent of Po_Item, and the class neither derives one from the other nor
		/// compares them.
		/// </summary>
		[XmlElement("PO_ITEMX")]
		public string Po_Itemx {
			get {
				return this._Po_Itemx;
			}
			set {
				this._Po_Itemx = value;
			}
		}

		/// <summary>
		/// The remaining members mirror BAPIITEMSHIP name for name and element for element. A
		/// property added to one type does not appear in the other.
		/// </summary>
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
	[BAPIInformationAttribute(ABAPName="BAPIITEMSHIPX")]
	public class BAPIITEMSHIPXTable : System.Collections.CollectionBase, ISAPType  {

		public System.Type GetElementType() {
			return typeof(BAPIITEMSHIPX);
		}

		public object CreateNewRow() {
			return new BAPIITEMSHIPX();
		}

		/// <summary>
		/// The getter's cast throws InvalidCastException for a non-BAPIITEMSHIPX entry added
		/// through the untyped IList. Bad indexes throw ArgumentOutOfRangeException.
		/// </summary>
		public BAPIITEMSHIPX this[int index] {
			get {
				return (BAPIITEMSHIPX)List[index];
			}
			set {
				List[index] = value;
			}
		}

		public int Add(BAPIITEMSHIPX value) {
			return List.Add(value);
		}


		public void Insert(int index, BAPIITEMSHIPX value) {
			List.Insert(index, value);
		}

		public int IndexOf(BAPIITEMSHIPX value) {
			return List.IndexOf(value);
		}

		public bool Contains(BAPIITEMSHIPX value) {
			return List.Contains(value);
		}

		/// <summary>
		/// Removing a row that is not in the list throws ArgumentException, and matching is by
		/// reference.
		/// </summary>
		public void Remove(BAPIITEMSHIPX value) {
			List.Remove(value);
		}

		public void CopyTo(BAPIITEMSHIPX[] array, int index) {
			List.CopyTo(array, index);
		}
	}
}
