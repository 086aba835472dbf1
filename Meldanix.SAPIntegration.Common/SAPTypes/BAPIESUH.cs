/*
 * Holds one BAPIESUH record as a mutable data object for XML and [Serializable] transport. Each
 * private field backs a public property, and each property's XmlElement name is the upper-case
 * form of its own name. The setters store values with no checks. Decimal members start at 0 and
 * string members at null. After XmlSerializer runs, an unset decimal is therefore written just
 * like an explicit zero, while an unset string is left out of the output. BAPIESUHTable in this
 * document collects these rows into a list.
 */
using System;
using System.Xml.Serialization;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes {
	/// <summary>
	/// [Serializable] lets binary serializers copy the private fields directly. The BAPIInformation
	/// attribute carries the ABAP name for this shape, and BAPIESUHTable uses that same name for
	/// its rows.
	/// </summary>
	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIESUH")]
	public class BAPIESUH : ISAPType {

		private string _Pckg_No;
		/// <summary>
		/// _Limit and the other decimal fields default to 0m, not null. Nothing distinguishes an
		/// amount that was never set from a real zero.
		/// </summary>
		private decimal _Limit;
		private string _No_Limit;
		private decimal _Exp_Value;
		private decimal _Act_Value;
		private string _Ssc_Exist;
		private string _Con_Exist;
		private string _Tmp_Exist;
		private string _Price_Chg;
		private decimal _Free_Limit;
		private string _No_Frlimit;
		private decimal _Freact_Val;
		private string _Currency;
		private string _Curr_Isocd;
		private string _Serv_Type;
		private string _Edition;
		private decimal _Ssc_Limit;
		private string _Ssc_Nolim;
		private decimal _Ssc_Actval;
		private string _Ssc_Prschg;
		private decimal _Ssc_Perc;
		private string _Tmp_Number;
		private decimal _Tmp_Limit;
		private string _Tmp_Nolim;
		private decimal _Tmp_Actval;
		private string _Tmp_Prschg;
		private decimal _Tmp_Perc;
		private decimal _Cont_Perc;

		/// <summary>
		/// Form Unqualified keeps this element out of any namespace the serializer gives the
		/// enclosing type. Every property in this class uses the same setting, so a reader must
		/// expect unprefixed element names throughout.
		/// </summary>
		[XmlElement("PCKG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Pckg_No {
			get {
				return this._Pckg_No;
			}
			set {
				this._Pckg_No = value;
			}
		}

		/// <summary>
		/// Decimals serialize through invariant formatting that keeps the scale. Setting 1500.50m
		/// writes &lt;LIMIT&gt;1500.50&lt;/LIMIT&gt; whatever the thread culture. On read, a
		/// missing LIMIT element leaves the field at 0.
		/// </summary>
		[XmlElement("LIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Limit {
			get {
				return this._Limit;
			}
			set {
				this._Limit = value;
			}
		}

		/// <summary>
		/// No_Limit is a separate string, and nothing in the class ties it to Limit, so the caller
		/// must keep the two consistent. A null value makes XmlSerializer omit the element, while
		/// an empty string writes an empty element.
		/// </summary>
		[XmlElement("NO_LIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string No_Limit {
			get {
				return this._No_Limit;
			}
			set {
				this._No_Limit = value;
			}
		}

		[XmlElement("EXP_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Exp_Value {
			get {
				return this._Exp_Value;
			}
			set {
				this._Exp_Value = value;
			}
		}

		[XmlElement("ACT_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Act_Value {
			get {
				return this._Act_Value;
			}
			set {
				this._Act_Value = value;
			}
		}

		[XmlElement("SSC_EXIST", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Ssc_Exist {
			get {
				return this._Ssc_Exist;
			}
			set {
				this._Ssc_Exist = value;
			}
		}

		[XmlElement("CON_EXIST", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Con_Exist {
			get {
				return this._Con_Exist;
			}
			set {
				this._Con_Exist = value;
			}
		}

		[XmlElement("TMP_EXIST", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tmp_Exist {
			get {
				return this._Tmp_Exist;
			}
			set {
				this._Tmp_Exist = value;
			}
		}

		[XmlElement("PRICE_CHG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Price_Chg {
			get {
				return this._Price_Chg;
			}
			set {
				this._Price_Chg = value;
			}
		}

		[XmlElement("FREE_LIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Free_Limit {
			get {
				return this._Free_Limit;
			}
			set {
				this._Free_Limit = value;
			}
		}

		[XmlElement("NO_FRLIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string No_Frlimit {
			get {
				return this._No_Frlimit;
			}
			set {
				this._No_Frlimit = value;
			}
		}

		[XmlElement("FREACT_VAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Freact_Val {
			get {
				return this._Freact_Val;
			}
			set {
				this._Freact_Val = value;
			}
		}

		/// <summary>
		/// Currency and Curr_Isocd are stored independently, with no validation or conversion
		/// between them.
		/// </summary>
		[XmlElement("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Currency {
			get {
				return this._Currency;
			}
			set {
				this._Currency = value;
			}
		}

		[XmlElement("CURR_ISOCD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Curr_Isocd {
			get {
				return this._Curr_Isocd;
			}
			set {
				this._Curr_Isocd = value;
			}
		}

		[XmlElement("SERV_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Serv_Type {
			get {
				return this._Serv_Type;
			}
			set {
				this._Serv_Type = value;
			}
		}

		[XmlElement("EDITION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Edition {
			get {
				return this._Edition;
			}
			set {
				this._Edition = value;
			}
		}

		[XmlElement("SSC_LIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Ssc_Limit {
			get {
				return this._Ssc_Limit;
			}
			set {
				this._Ssc_Limit = value;
			}
		}

		[XmlElement("SSC_NOLIM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Ssc_Nolim {
			get {
				return this._Ssc_Nolim;
			}
			set {
				this._Ssc_Nolim = value;
			}
		}

		[XmlElement("SSC_ACTVAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Ssc_Actval {
			get {
				return this._Ssc_Actval;
			}
			set {
				this._Ssc_Actval = value;
			}
		}

		[XmlElement("SSC_PRSCHG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Ssc_Prschg {
			get {
				return this._Ssc_Prschg;
			}
			set {
				this._Ssc_Prschg = value;
			}
		}

		/// <summary>
		/// Ssc_Perc, Tmp_Perc and Cont_Perc are plain decimals. The class applies no range to them,
		/// such as 0 to 100, so any value the caller sets is written as it is.
		/// </summary>
		[XmlElement("SSC_PERC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Ssc_Perc {
			get {
				return this._Ssc_Perc;
			}
			set {
				this._Ssc_Perc = value;
			}
		}

		[XmlElement("TMP_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tmp_Number {
			get {
				return this._Tmp_Number;
			}
			set {
				this._Tmp_Number = value;
			}
		}

		[XmlElement("TMP_LIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Tmp_Limit {
			get {
				return this._Tmp_Limit;
			}
			set {
				this._Tmp_Limit = value;
			}
		}

		[XmlElement("TMP_NOLIM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tmp_Nolim {
			get {
				return this._Tmp_Nolim;
			}
			set {
				this._Tmp_Nolim = value;
			}
		}

		[XmlElement("TMP_ACTVAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Tmp_Actval {
			get {
				return this._Tmp_Actval;
			}
			set {
				this._Tmp_Actval = value;
			}
		}

		[XmlElement("TMP_PRSCHG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tmp_Prschg {
			get {
				return this._Tmp_Prschg;
			}
			set {
				this._Tmp_Prschg = value;
			}
		}

		[XmlElement("TMP_PERC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Tmp_Perc {
			get {
				return this._Tmp_Perc;
			}
			set {
				this._Tmp_Perc = value;
			}
		}

		[XmlElement("CONT_PERC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Cont_Perc {
			get {
				return this._Cont_Perc;
			}
			set {
				this._Cont_Perc = value;
			}
		}
	}
}
