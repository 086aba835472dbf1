/*
 * Holds one flat record of purchasing-document header values as plain properties so that it can be
 * turned into XML and read back, with each property bound to a fixed upper-case element name.
 * Nothing links the properties to each other: every getter returns its backing field and every
 * setter stores the value unchanged, so callers can fill the object field by field in any order.
 * Only strings and decimals are used. Dates and indicators are kept as text, so no parsing or
 * checking happens here, and whatever format a value arrives in is the format it leaves in.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	/// <summary>
	/// This class was created based on the SAP data type of the same name.
	/// The purpose is to provide strong type support when making a call to 
	/// an SAP function module.  The attribute "BAPIInformationAttribute" is 
	/// used to correctly identify this class with the correct SAP data 
	/// type.
	/// </summary>
	[Serializable]
	[BAPIInformationAttribute( ABAPName = "BAPIEKKOL" )]
	public class BAPIEKKOL : ISAPType
	{
		/// <summary>
		/// Text backing fields start as null, so an instance that is never filled serializes with
		/// all of its text elements left out.
		/// </summary>
		private string _Po_Number;
		private string _Co_Code;
		private string _Doc_Cat;
		private string _Doc_Type;
		private string _Cntrl_Ind;
		private string _Delete_Ind;
		private string _Status;
		private string _Created_On;
		private string _Created_By;
		private string _Item_Intvl;
		private string _Last_Item;
		private string _Vendor;
		private string _Language;
		private string _Pmnttrms;
		/// <summary>
		/// Decimal fields start at 0 rather than null, so a value that was never set cannot be told
		/// apart from a real zero, either in memory or after a round trip through XML.
		/// </summary>
		private decimal _Dscnt1_To;
		private decimal _Dscnt2_To;
		private decimal _Dscnt3_To;
		private decimal _Cash_Disc1;
		private decimal _Cash_Disc2;
		private string _Purch_Org;
		private string _Pur_Group;
		private string _Currency;
		/// <summary>
		/// Exch_Rate is a decimal among text fields, so it follows the decimal rules described on
		/// Dscnt1_To rather than the string rules.
		/// </summary>
		private decimal _Exch_Rate;
		private string _Ex_Rate_Fx;
		/// <summary>
		/// Date-like values such as this one are plain strings and are never converted to DateTime,
		/// so the text passes through exactly as it was set or read.
		/// </summary>
		private string _Doc_Date;
		private string _Vper_Start;
		private string _Vper_End;
		private string _Applic_By;
		private string _Quot_Dead;
		private string _Bindg_Per;
		private string _Warranty;
		private string _Bidinv_No;
		private string _Quotation;
		private string _Quot_Date;
		private string _Ref_1;
		private string _Sales_Pers;
		private string _Telephone;
		private string _Suppl_Vend;
		private string _Customer;
		private string _Agreement;
		private string _Rej_Reason;
		private string _Compl_Dlv;
		private string _Gr_Message;
		private string _Suppl_Plnt;
		private string _Rcvg_Vend;
		private string _Incoterms1;
		private string _Incoterms2;
		/// <summary>
		/// Target_Val is another decimal in the middle of text fields; an empty TARGET_VAL element
		/// in incoming XML makes deserialization fail instead of leaving it at 0.
		/// </summary>
		private decimal _Target_Val;
		private string _Coll_No;
		private string _Doc_Cond;
		private string _Procedure;
		private string _Update_Grp;
		private string _Diff_Inv;
		private string _Export_No;
		private string _Our_Ref;
		private string _Logsystem;
		private string _Subitemint;
		private string _Mast_Cond;
		private string _Rel_Group;
		private string _Rel_Strat;
		private string _Rel_Ind;
		private string _Rel_Status;
		private string _Subj_To_R;
		private string _Taxr_Cntry;
		private string _Sched_Ind;
		private string _Vend_Name;
		private string _Currency_Iso;
		/// <summary>
		/// Exch_Rate_Cm is the last decimal field and has no tie to _Exch_Rate; each holds whatever
		/// was last assigned to it.
		/// </summary>
		private decimal _Exch_Rate_Cm;
		private string _Hold;

		/// <summary>
		/// The element name in this attribute, not the property name, is what appears in the XML.
		/// Renaming the property is harmless, but changing the string stops it from matching
		/// existing documents. The unqualified form means the element is written and matched
		/// without a namespace of its own. With XmlSerializer, a null Po_Number produces no
		/// PO_NUMBER element at all, while an empty string produces an empty PO_NUMBER element.
		/// </summary>
		[XmlElement( "PO_NUMBER", Form = XmlSchemaForm.Unqualified )]
		public string Po_Number
		{
			get { return _Po_Number; }
			// The setter stores the value as given, with no trimming, length limit or null check,
			// so any string, including null, is accepted and kept.
			set { _Po_Number = value; }
		}

		[XmlElement( "CO_CODE", Form = XmlSchemaForm.Unqualified )]
		public string Co_Code
		{
			get { return _Co_Code; }
			set { _Co_Code = value; }
		}

		[XmlElement( "DOC_CAT", Form = XmlSchemaForm.Unqualified )]
		public string Doc_Cat
		{
			get { return _Doc_Cat; }
			set { _Doc_Cat = value; }
		}

		[XmlElement( "DOC_TYPE", Form = XmlSchemaForm.Unqualified )]
		public string Doc_Type
		{
			get { return _Doc_Type; }
			set { _Doc_Type = value; }
		}

		[XmlElement( "CNTRL_IND", Form = XmlSchemaForm.Unqualified )]
		public string Cntrl_Ind
		{
			get { return _Cntrl_Ind; }
			set { _Cntrl_Ind = value; }
		}

		/// <summary>
		/// Delete_Ind is typed as a string, so any text is accepted here; nothing restricts it to a
		/// single character or a fixed set of values.
		/// </summary>
		[XmlElement( "DELETE_IND", Form = XmlSchemaForm.Unqualified )]
		public string Delete_Ind
		{
			get { return _Delete_Ind; }
			set { _Delete_Ind = value; }
		}

		[XmlElement( "STATUS", Form = XmlSchemaForm.Unqualified )]
		public string Status
		{
			get { return _Status; }
			set { _Status = value; }
		}

		[XmlElement( "CREATED_ON", Form = XmlSchemaForm.Unqualified )]
		public string Created_On
		{
			get { return _Created_On; }
			set { _Created_On = value; }
		}

		[XmlElement( "CREATED_BY", Form = XmlSchemaForm.Unqualified )]
		public string Created_By
		{
			get { return _Created_By; }
			set { _Created_By = value; }
		}

		[XmlElement( "ITEM_INTVL", Form = XmlSchemaForm.Unqualified )]
		public string Item_Intvl
		{
			get { return _Item_Intvl; }
			set { _Item_Intvl = value; }
		}

		[XmlElement( "LAST_ITEM", Form = XmlSchemaForm.Unqualified )]
		public string Last_Item
		{
			get { return _Last_Item; }
			set { _Last_Item = value; }
		}

		[XmlElement( "VENDOR", Form = XmlSchemaForm.Unqualified )]
		public string Vendor
		{
			get { return _Vendor; }
			set { _Vendor = value; }
		}

		[XmlElement( "LANGUAGE", Form = XmlSchemaForm.Unqualified )]
		public string Language
		{
			get { return _Language; }
			set { _Language = value; }
		}

		[XmlElement( "PMNTTRMS", Form = XmlSchemaForm.Unqualified )]
		public string Pmnttrms
		{
			get { return _Pmnttrms; }
			set { _Pmnttrms = value; }
		}

		/// <summary>
		/// As a value type, this decimal is always serialized, so an unset field is still written,
		/// as DSCNT1_TO with the text 0. On reading, the element text is parsed as an
		/// invariant-culture decimal. For example, 2.5 gives 2.5m, while 2,5 or an empty element
		/// makes deserialization throw, and a missing element leaves the field at 0.
		/// </summary>
		[XmlElement( "DSCNT1_TO", Form = XmlSchemaForm.Unqualified )]
		public decimal Dscnt1_To
		{
			get { return _Dscnt1_To; }
			set { _Dscnt1_To = value; }
		}

		[XmlElement( "DSCNT2_TO", Form = XmlSchemaForm.Unqualified )]
		public decimal Dscnt2_To
		{
			get { return _Dscnt2_To; }
			set { _Dscnt2_To = value; }
		}

		[XmlElement( "DSCNT3_TO", Form = XmlSchemaForm.Unqualified )]
		public decimal Dscnt3_To
		{
			get { return _Dscnt3_To; }
			set { _Dscnt3_To = value; }
		}

		/// <summary>
		/// Cash_Disc1 and Cash_Disc2 follow the same decimal rules as the discount fields above:
		/// always written, invariant parsing, 0 when absent.
		/// </summary>
		[XmlElement( "CASH_DISC1", Form = XmlSchemaForm.Unqualified )]
		public decimal Cash_Disc1
		{
			get { return _Cash_Disc1; }
			set { _Cash_Disc1 = value; }
		}

		[XmlElement( "CASH_DISC2", Form = XmlSchemaForm.Unqualified )]
		public decimal Cash_Disc2
		{
			get { return _Cash_Disc2; }
			set { _Cash_Disc2 = value; }
		}

		[XmlElement( "PURCH_ORG", Form = XmlSchemaForm.Unqualified )]
		public string Purch_Org
		{
			get { return _Purch_Org; }
			set { _Purch_Org = value; }
		}

		[XmlElement( "PUR_GROUP", Form = XmlSchemaForm.Unqualified )]
		public string Pur_Group
		{
			get { return _Pur_Group; }
			set { _Pur_Group = value; }
		}

		/// <summary>
		/// Currency is stored independently of Currency_Iso; no code here keeps the two consistent,
		/// so a caller that sets one must set the other itself if both are needed.
		/// </summary>
		[XmlElement( "CURRENCY", Form = XmlSchemaForm.Unqualified )]
		public string Currency
		{
			get { return _Currency; }
			set { _Currency = value; }
		}

		/// <summary>
		/// EXCH_RATE is written with the decimal's full invariant text form, so the number of
		/// decimal places in the output follows the value that was assigned.
		/// </summary>
		[XmlElement( "EXCH_RATE", Form = XmlSchemaForm.Unqualified )]
		public decimal Exch_Rate
		{
			get { return _Exch_Rate; }
			set { _Exch_Rate = value; }
		}

		[XmlElement( "EX_RATE_FX", Form = XmlSchemaForm.Unqualified )]
		public string Ex_Rate_Fx
		{
			get { return _Ex_Rate_Fx; }
			set { _Ex_Rate_Fx = value; }
		}

		/// <summary>
		/// DOC_DATE is read and written as text, so a malformed date passes through without error;
		/// any check must be done by the caller.
		/// </summary>
		[XmlElement( "DOC_DATE", Form = XmlSchemaForm.Unqualified )]
		public string Doc_Date
		{
			get { return _Doc_Date; }
			set { _Doc_Date = value; }
		}

		/// <summary>
		/// Vper_Start and Vper_End are separate strings with no ordering rule between them; an end
		/// before the start is stored without complaint.
		/// </summary>
		[XmlElement( "VPER_START", Form = XmlSchemaForm.Unqualified )]
		public string Vper_Start
		{
			get { return _Vper_Start; }
			set { _Vper_Start = value; }
		}

		[XmlElement( "VPER_END", Form = XmlSchemaForm.Unqualified )]
		public string Vper_End
		{
			get { return _Vper_End; }
			set { _Vper_End = value; }
		}

		[XmlElement( "APPLIC_BY", Form = XmlSchemaForm.Unqualified )]
		public string Applic_By
		{
			get { return _Applic_By; }
			set { _Applic_By = value; }
		}

		[XmlElement( "QUOT_DEAD", Form = XmlSchemaForm.Unqualified )]
		public string Quot_Dead
		{
			get { return _Quot_Dead; }
			set { _Quot_Dead = value; }
		}

		[XmlElement( "BINDG_PER", Form = XmlSchemaForm.Unqualified )]
		public string Bindg_Per
		{
			get { return _Bindg_Per; }
			set { _Bindg_Per = value; }
		}

		[XmlElement( "WARRANTY", Form = XmlSchemaForm.Unqualified )]
		public string Warranty
		{
			get { return _Warranty; }
			set { _Warranty = value; }
		}

		[XmlElement( "BIDINV_NO", Form = XmlSchemaForm.Unqualified )]
		public string Bidinv_No
		{
			get { return _Bidinv_No; }
			set { _Bidinv_No = value; }
		}

		[XmlElement( "QUOTATION", Form = XmlSchemaForm.Unqualified )]
		public string Quotation
		{
			get { return _Quotation; }
			set { _Quotation = value; }
		}

		[XmlElement( "QUOT_DATE", Form = XmlSchemaForm.Unqualified )]
		public string Quot_Date
		{
			get { return _Quot_Date; }
			set { _Quot_Date = value; }
		}

		[XmlElement( "REF_1", Form = XmlSchemaForm.Unqualified )]
		public string Ref_1
		{
			get { return _Ref_1; }
			set { _Ref_1 = value; }
		}

		[XmlElement( "SALES_PERS", Form = XmlSchemaForm.Unqualified )]
		public string Sales_Pers
		{
			get { return _Sales_Pers; }
			set { _Sales_Pers = value; }
		}

		[XmlElement( "TELEPHONE", Form = XmlSchemaForm.Unqualified )]
		public string Telephone
		{
			get { return _Telephone; }
			set { _Telephone = value; }
		}

		[XmlElement( "SUPPL_VEND", Form = XmlSchemaForm.Unqualified )]
		public string Suppl_Vend
		{
			get { return _Suppl_Vend; }
			set { _Suppl_Vend = value; }
		}

		[XmlElement( "CUSTOMER", Form = XmlSchemaForm.Unqualified )]
		public string Customer
		{
			get { return _Customer; }
			set { _Customer = value; }
		}

		[XmlElement( "AGREEMENT", Form = XmlSchemaForm.Unqualified )]
		public string Agreement
		{
			get { return _Agreement; }
			set { _Agreement = value; }
		}

		[XmlElement( "REJ_REASON", Form = XmlSchemaForm.Unqualified )]
		public string Rej_Reason
		{
			get { return _Rej_Reason; }
			set { _Rej_Reason = value; }
		}

		[XmlElement( "COMPL_DLV", Form = XmlSchemaForm.Unqualified )]
		public string Compl_Dlv
		{
			get { return _Compl_Dlv; }
			set { _Compl_Dlv = value; }
		}

		[XmlElement( "GR_MESSAGE", Form = XmlSchemaForm.Unqualified )]
		public string Gr_Message
		{
			get { return _Gr_Message; }
			set { _Gr_Message = value; }
		}

		[XmlElement( "SUPPL_PLNT", Form = XmlSchemaForm.Unqualified )]
		public string Suppl_Plnt
		{
			get { return _Suppl_Plnt; }
			set { _Suppl_Plnt = value; }
		}

		[XmlElement( "RCVG_VEND", Form = XmlSchemaForm.Unqualified )]
		public string Rcvg_Vend
		{
			get { return _Rcvg_Vend; }
			set { _Rcvg_Vend = value; }
		}

		[XmlElement( "INCOTERMS1", Form = XmlSchemaForm.Unqualified )]
		public string Incoterms1
		{
			get { return _Incoterms1; }
			set { _Incoterms1 = value; }
		}

		[XmlElement( "INCOTERMS2", Form = XmlSchemaForm.Unqualified )]
		public string Incoterms2
		{
			get { return _Incoterms2; }
			set { _Incoterms2 = value; }
		}

		/// <summary>
		/// For Target_Val, a value of 0 is written out like any other number, so the output cannot
		/// show whether a target value was left unset or set to zero.
		/// </summary>
		[XmlElement( "TARGET_VAL", Form = XmlSchemaForm.Unqualified )]
		public decimal Target_Val
		{
			get { return _Target_Val; }
			set { _Target_Val = value; }
		}

		[XmlElement( "COLL_NO", Form = XmlSchemaForm.Unqualified )]
		public string Coll_No
		{
			get { return _Coll_No; }
			set { _Coll_No = value; }
		}

		[XmlElement( "DOC_COND", Form = XmlSchemaForm.Unqualified )]
		public string Doc_Cond
		{
			get { return _Doc_Cond; }
			set { _Doc_Cond = value; }
		}

		[XmlElement( "PROCEDURE", Form = XmlSchemaForm.Unqualified )]
		public string Procedure
		{
			get { return _Procedure; }
			set { _Procedure = value; }
		}

		[XmlElement( "UPDATE_GRP", Form = XmlSchemaForm.Unqualified )]
		public string Update_Grp
		{
			get { return _Update_Grp; }
			set { _Update_Grp = value; }
		}

		[XmlElement( "DIFF_INV", Form = XmlSchemaForm.Unqualified )]
		public string Diff_Inv
		{
			get { return _Diff_Inv; }
			set { _Diff_Inv = value; }
		}

		[XmlElement( "EXPORT_NO", Form = XmlSchemaForm.Unqualified )]
		public string Export_No
		{
			get { return _Export_No; }
			set { _Export_No = value; }
		}

		[XmlElement( "OUR_REF", Form = XmlSchemaForm.Unqualified )]
		public string Our_Ref
		{
			get { return _Our_Ref; }
			set { _Our_Ref = value; }
		}

		/// <summary>
		/// Logsystem is a plain string like its neighbours; no lookup or validation ties it to
		/// anything else in this class.
		/// </summary>
		[XmlElement( "LOGSYSTEM", Form = XmlSchemaForm.Unqualified )]
		public string Logsystem
		{
			get { return _Logsystem; }
			set { _Logsystem = value; }
		}

		[XmlElement( "SUBITEMINT", Form = XmlSchemaForm.Unqualified )]
		public string Subitemint
		{
			get { return _Subitemint; }
			set { _Subitemint = value; }
		}

		[XmlElement( "MAST_COND", Form = XmlSchemaForm.Unqualified )]
		public string Mast_Cond
		{
			get { return _Mast_Cond; }
			set { _Mast_Cond = value; }
		}

		[XmlElement( "REL_GROUP", Form = XmlSchemaForm.Unqualified )]
		public string Rel_Group
		{
			get { return _Rel_Group; }
			set { _Rel_Group = value; }
		}

		[XmlElement( "REL_STRAT", Form = XmlSchemaForm.Unqualified )]
		public string Rel_Strat
		{
			get { return _Rel_Strat; }
			set { _Rel_Strat = value; }
		}

		[XmlElement( "REL_IND", Form = XmlSchemaForm.Unqualified )]
		public string Rel_Ind
		{
			get { return _Rel_Ind; }
			set { _Rel_Ind = value; }
		}

		[XmlElement( "REL_STATUS", Form = XmlSchemaForm.Unqualified )]
		public string Rel_Status
		{
			get { return _Rel_Status; }
			set { _Rel_Status = value; }
		}

		[XmlElement( "SUBJ_TO_R", Form = XmlSchemaForm.Unqualified )]
		public string Subj_To_R
		{
			get { return _Subj_To_R; }
			set { _Subj_To_R = value; }
		}

		[XmlElement( "TAXR_CNTRY", Form = XmlSchemaForm.Unqualified )]
		public string Taxr_Cntry
		{
			get { return _Taxr_Cntry; }
			set { _Taxr_Cntry = value; }
		}

		[XmlElement( "SCHED_IND", Form = XmlSchemaForm.Unqualified )]
		public string Sched_Ind
		{
			get { return _Sched_Ind; }
			set { _Sched_Ind = value; }
		}

		[XmlElement( "VEND_NAME", Form = XmlSchemaForm.Unqualified )]
		public string Vend_Name
		{
			get { return _Vend_Name; }
			set { _Vend_Name = value; }
		}

		/// <summary>
		/// Currency_Iso is independent of Currency; setting either property leaves the other
		/// untouched.
		/// </summary>
		[XmlElement( "CURRENCY_ISO", Form = XmlSchemaForm.Unqualified )]
		public string Currency_Iso
		{
			get { return _Currency_Iso; }
			set { _Currency_Iso = value; }
		}

		/// <summary>
		/// EXCH_RATE_CM is written even when it was never set, so every serialized record carries
		/// it, with 0 as the default.
		/// </summary>
		[XmlElement( "EXCH_RATE_CM", Form = XmlSchemaForm.Unqualified )]
		public decimal Exch_Rate_Cm
		{
			get { return _Exch_Rate_Cm; }
			set { _Exch_Rate_Cm = value; }
		}

		/// <summary>
		/// HOLD is the last element. A null value leaves it out of the output entirely, the same as
		/// every other string property in this class.
		/// </summary>
		[XmlElement( "HOLD", Form = XmlSchemaForm.Unqualified )]
		public string Hold
		{
			get { return _Hold; }
			set { _Hold = value; }
		}
	}
}
