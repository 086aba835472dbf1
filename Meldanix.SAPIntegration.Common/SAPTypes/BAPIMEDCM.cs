/*
 * Holds one BAPIMEDCM record as seven string properties mapped to XML elements with the upper-case
 * names, with no list type alongside it. Setters store values unchecked, and unset members stay
 * null, which XmlSerializer leaves out.
 */
using System;
using System.Xml.Serialization;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes {
	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIMEDCM")]
	public class BAPIMEDCM : ISAPType {

		private string _Post_Date;
		private string _Completed;
		private string _Reason;
		private string _Description;
		private string _Req_By;
		private string _Req_By_Ext;
		private string _Activity;

		/// <summary>
		/// Post_Date is a string, not a DateTime, so no parsing or culture conversion happens. The
		/// text is written exactly as set, in whatever format the caller chose.
		/// </summary>
		[XmlElement("POST_DATE")]
		public string Post_Date {
			get {
				return this._Post_Date;
			}
			set {
				this._Post_Date = value;
			}
		}

		[XmlElement("COMPLETED")]
		public string Completed {
			get {
				return this._Completed;
			}
			set {
				this._Completed = value;
			}
		}

		[XmlElement("REASON")]
		public string Reason {
			get {
				return this._Reason;
			}
			set {
				this._Reason = value;
			}
		}

		[XmlElement("DESCRIPTION")]
		public string Description {
			get {
				return this._Description;
			}
			set {
				this._Description = value;
			}
		}

		[XmlElement("REQ_BY")]
		public string Req_By {
			get {
				return this._Req_By;
			}
			set {
				this._Req_By = value;
			}
		}

		[XmlElement("REQ_BY_EXT")]
		public string Req_By_Ext {
			get {
				return this._Req_By_Ext;
			}
			set {
				this._Req_By_Ext = value;
			}
		}

		[XmlElement("ACTIVITY")]
		public string Activity {
			get {
				return this._Activity;
			}
			set {
				this._Activity = value;
			}
		}
	}
}
