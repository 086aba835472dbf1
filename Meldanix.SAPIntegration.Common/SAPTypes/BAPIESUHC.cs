/*
 * Defines the BAPIESUHC row type and BAPIESUHCTable, a typed list of those rows built on
 * CollectionBase. The row has the same members as BAPIESUH except Act_Value, Freact_Val, Currency,
 * Curr_Isocd, Ssc_Actval and Tmp_Actval, giving 22 fields against 28. Values therefore cannot be
 * copied one to one between the two types. The table's methods only forward to CollectionBase.List
 * and cast, so List's own checks decide which calls fail.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes {

	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIESUHC")]
	public class BAPIESUHC : ISAPType {

		private string _Pckg_No;
		private decimal _Limit;
		private string _No_Limit;
		private decimal _Exp_Value;
		private string _Ssc_Exist;
		private string _Con_Exist;
		private string _Tmp_Exist;
		private string _Price_Chg;
		private decimal _Free_Limit;
		private string _No_Frlimit;
		private string _Serv_Type;
		private string _Edition;
		private decimal _Ssc_Limit;
		private string _Ssc_Nolim;
		private string _Ssc_Prschg;
		private decimal _Ssc_Perc;
		private string _Tmp_Number;
		private decimal _Tmp_Limit;
		private string _Tmp_Nolim;
		private string _Tmp_Prschg;
		private decimal _Tmp_Perc;
		private decimal _Cont_Perc;

		/// <summary>
		/// Unlike BAPIESUH, these XmlElement attributes set no Form. The elements therefore take
		/// the serializer's default form instead of being forced unqualified.
		/// </summary>
		[XmlElement("PCKG_NO")]
		public string Pckg_No {
			get {
				return this._Pckg_No;
			}
			set {
				this._Pckg_No = value;
			}
		}

		/// <summary>
		/// Limit and the other decimals default to 0m and are always written. The strings default
		/// to null and are omitted while unset.
		/// </summary>
		[XmlElement("LIMIT")]
		public decimal Limit {
			get {
				return this._Limit;
			}
			set {
				this._Limit = value;
			}
		}

		[XmlElement("NO_LIMIT")]
		public string No_Limit {
			get {
				return this._No_Limit;
			}
			set {
				this._No_Limit = value;
			}
		}

		[XmlElement("EXP_VALUE")]
		public decimal Exp_Value {
			get {
				return this._Exp_Value;
			}
			set {
				this._Exp_Value = value;
			}
		}

		[XmlElement("SSC_EXIST")]
		public string Ssc_Exist {
			get {
				return this._Ssc_Exist;
			}
			set {
				this._Ssc_Exist = value;
			}
		}

		[XmlElement("CON_EXIST")]
		public string Con_Exist {
			get {
				return this._Con_Exist;
			}
			set {
				this._Con_Exist = value;
			}
		}

		[XmlElement("TMP_EXIST")]
		public string Tmp_Exist {
			get {
				return this._Tmp_Exist;
			}
			set {
				this._Tmp_Exist = value;
			}
		}

		[XmlElement("PRICE_CHG")]
		public string Price_Chg {
			get {
				return this._Price_Chg;
			}
			set {
				this._Price_Chg = value;
			}
		}

		[XmlElement("FREE_LIMIT")]
		public decimal Free_Limit {
			get {
				return this._Free_Limit;
			}
			set {
				this._Free_Limit = value;
			}
		}

		[XmlElement("NO_FRLIMIT")]
		public string No_Frlimit {
			get {
				return this._No_Frlimit;
			}
			set {
				this._No_Frlimit = value;
			}
		}

		[XmlElement("SERV_TYPE")]
		public string Serv_Type {
			get {
				return this._Serv_Type;
			}
			set {
				this._Serv_Type = value;
			}
		}

		[XmlElement("EDITION")]
		public string Edition {
			get {
				return this._Edition;
			}
			set {
				this._Edition = value;
			}
		}

		[XmlElement("SSC_LIMIT")]
		public decimal Ssc_Limit {
			get {
				return this._Ssc_Limit;
			}
			set {
				this._Ssc_Limit = value;
			}
		}

		[XmlElement("SSC_NOLIM")]
		public string Ssc_Nolim {
			get {
				return this._Ssc_Nolim;
			}
			set {
				this._Ssc_Nolim = value;
			}
		}

		[XmlElement("SSC_PRSCHG")]
		public string Ssc_Prschg {
			get {
				return this._Ssc_Prschg;
			}
			set {
				this._Ssc_Prschg = value;
			}
		}

		[XmlElement("SSC_PERC")]
		public decimal Ssc_Perc {
			get {
				return this._Ssc_Perc;
			}
			set {
				this._Ssc_Perc = value;
			}
		}

		[XmlElement("TMP_NUMBER")]
		public string Tmp_Number {
			get {
				return this._Tmp_Number;
			}
			set {
				this._Tmp_Number = value;
			}
		}

		[XmlElement("TMP_LIMIT")]
		public decimal Tmp_Limit {
			get {
				return this._Tmp_Limit;
			}
			set {
				this._Tmp_Limit = value;
			}
		}

		[XmlElement("TMP_NOLIM")]
		public string Tmp_Nolim {
			get {
				return this._Tmp_Nolim;
			}
			set {
				this._Tmp_Nolim = value;
			}
		}

		[XmlElement("TMP_PRSCHG")]
		public string Tmp_Prschg {
			get {
				return this._Tmp_Prschg;
			}
			set {
				this._Tmp_Prschg = value;
			}
		}

		[XmlElement("TMP_PERC")]
		public decimal Tmp_Perc {
			get {
				return this._Tmp_Perc;
			}
			set {
				this._Tmp_Perc = value;
			}
		}

		[XmlElement("CONT_PERC")]
		public decimal Cont_Perc {
			get {
				return this._Cont_Perc;
			}
			set {
				this._Cont_Perc = value;
			}
		}
	}

	/// <summary>
	/// The table and the row carry the same ABAPName. The CollectionBase base, not the attribute,
	/// is what makes this type a list.
	/// </summary>
	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIESUHC")]
	public class BAPIESUHCTable : System.Collections.CollectionBase, ISAPType  {

		/// <summary>
		/// GetElementType and CreateNewRow give the row type and a fresh empty row to code that
		/// does not know the row type statically.
		/// </summary>
		public System.Type GetElementType() {
			return typeof(BAPIESUHC);
		}

		public object CreateNewRow() {
			return new BAPIESUHC();
		}

		/// <summary>
		/// The getter casts, so an entry of another type added through the untyped IList interface
		/// throws InvalidCastException here. An index outside 0..Count-1 throws
		/// ArgumentOutOfRangeException, and setting null throws ArgumentNullException from
		/// CollectionBase validation.
		/// </summary>
		public BAPIESUHC this[int index] {
			get {
				return (BAPIESUHC)List[index];
			}
			set {
				List[index] = value;
			}
		}

		/// <summary>
		/// Returns the new row's position, for example 0 for the first Add and 2 for the third.
		/// Null is rejected with ArgumentNullException.
		/// </summary>
		public int Add(BAPIESUHC value) {
			return List.Add(value);
		}


		public void Insert(int index, BAPIESUHC value) {
			List.Insert(index, value);
		}

		/// <summary>
		/// IndexOf, Contains and Remove compare with Equals, which BAPIESUHC does not override.
		/// Only the same instance matches, so IndexOf returns -1 for a copy with equal values, and
		/// Remove of an absent row throws ArgumentException.
		/// </summary>
		public int IndexOf(BAPIESUHC value) {
			return List.IndexOf(value);
		}

		public bool Contains(BAPIESUHC value) {
			return List.Contains(value);
		}

		public void Remove(BAPIESUHC value) {
			List.Remove(value);
		}

		public void CopyTo(BAPIESUHC[] array, int index) {
			List.CopyTo(array, index);
		}
	}
}
