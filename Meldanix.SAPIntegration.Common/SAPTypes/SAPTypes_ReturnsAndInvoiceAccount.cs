/*
 * Defines plain data holders for three SAP structures, BAPIRET2, BAPIRETURN and
 * BAPI_INCINV_CREATE_ACCOUNT, each paired with a strongly typed collection that stands for a table
 * of such rows. Every holder is a set of private fields behind get/set properties. XmlElement
 * attributes fix the uppercase element name each property reads and writes under XmlSerializer.
 * Each class carries a BAPIInformationAttribute whose ABAPName gives the structure name, and a row
 * class and its table class carry the same name. The table classes build on CollectionBase, so
 * their storage, bounds checks and null checks come from its List wrapper.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using System.Collections;

	/// <summary>
	/// Holds one BAPIRET2 row: thirteen string fields plus the integer Row. Serializable exposes
	/// the private fields to runtime serialization, so renaming a field changes that serialized
	/// form even though the XML names stay fixed by the attributes.
	/// </summary>
	[System.Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIRET2")]
	public class BAPIRET2 : ISAPType
	{	
		
		private string _Type;

		private string _Id;

		private string _Number;

		private string _Message;

		private string _Log_No;

		private string _Log_Msg_No;

		private string _Message_V1;

		private string _Message_V2;

		private string _Message_V3;

		private string _Message_V4;

		private string _Parameter;

		/// <summary>
		/// As a value type, Row starts at 0, and XmlSerializer writes a ROW element for it even
		/// when it was never set. A null string property produces no element at all.
		/// </summary>
		private System.Int32 _Row;

		private string _Field;

		private string _System;

		/// <summary>
		/// Form uses global::System because this class has a property named System. A plain
		/// System.Xml.Schema in an attribute argument would bind to that string property and fail
		/// to compile. Type names such as System.Int32 are unaffected, since type lookup skips
		/// properties.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("TYPE", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Type
		{
			get {return _Type;}
			set {_Type=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("ID", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Id
		{
			get {return _Id;}
			set {_Id=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("NUMBER", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Number
		{
			get {return _Number;}
			set {_Number=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message
		{
			get {return _Message;}
			set {_Message=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("LOG_NO", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Log_No
		{
			get {return _Log_No;}
			set {_Log_No=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("LOG_MSG_NO", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Log_Msg_No
		{
			get {return _Log_Msg_No;}
			set {_Log_Msg_No=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V1", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V1
		{
			get {return _Message_V1;}
			set {_Message_V1=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V2", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V2
		{
			get {return _Message_V2;}
			set {_Message_V2=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V3", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V3
		{
			get {return _Message_V3;}
			set {_Message_V3=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V4", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V4
		{
			get {return _Message_V4;}
			set {_Message_V4=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PARAMETER", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Parameter
		{
			get {return _Parameter;}
			set {_Parameter=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("ROW", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.Int32 Row
		{
			get {return _Row;}
			set {_Row=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("FIELD", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Field
		{
			get {return _Field;}
			set {_Field=value;}
		}
		/// <summary>
		/// Inside this class, any expression starting with System resolves to this string property
		/// first, so new code here must write global::System to reach the namespace.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("SYSTEM", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string System
		{
			get {return _System;}
			set {_System=value;}
		}
	}

	/// <summary>
	/// Collection of BAPIRET2 rows standing for a table of that structure. Its typed members
	/// forward to CollectionBase.List, so the base checks apply: a null row is rejected with
	/// ArgumentNullException, and an index outside the valid range throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	[System.Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIRET2")]
	public class BAPIRET2Table : CollectionBase, ISAPType
	{
		/// <summary>
		/// Reports the element type from the class itself rather than from a stored row, so it
		/// gives the same answer on an empty table.
		/// </summary>
		public System.Type GetElementType() {
			return typeof(BAPIRET2);
		}
		/// <summary>
		/// Returns a fresh BAPIRET2 with all strings null and Row 0. It is not added to this table;
		/// a caller must pass it to Add or Insert for it to become a row.
		/// </summary>
		public object CreateNewRow() {
			return new BAPIRET2();
		}
		
		/// <summary>
		/// The getter casts the stored object back to BAPIRET2. The setter replaces the row at an
		/// existing index and cannot append, so index must lie between 0 and Count - 1.
		/// </summary>
		public BAPIRET2 this[int index] 
		{
			get {
                return (BAPIRET2)List[index];
            }
			set {
                List[index] = value;
            }
		}
				
		/// <summary>
		/// Appends the row and returns its zero-based position, which equals the previous Count:
		/// adding to a table of 2 rows returns 2. The same instance may be added more than once.
		/// </summary>
		public int Add(BAPIRET2 value) {
            return List.Add(value);
        }
        
		/// <summary>
		/// Index may equal Count, which appends. With 3 rows, Insert(3, r) adds at the end, while
		/// Insert(4, r) throws; rows at or after index shift up by one.
		/// </summary>
		public void Insert(int index, BAPIRET2 value) {
            List.Insert(index, value);
        }

		/// <summary>
		/// Matching uses Equals, which BAPIRET2 does not override, so only the same instance is
		/// found. A separate row with identical field values gives -1.
		/// </summary>
		public int IndexOf(BAPIRET2 value) {
            return List.IndexOf(value);
        }

		/// <summary>
		/// Uses the same reference test as IndexOf, so a copy with equal fields is reported absent.
		/// </summary>
		public bool Contains(BAPIRET2 value) {
             return List.Contains(value);
        }

		/// <summary>
		/// Removes the first occurrence of this exact instance. CollectionBase throws
		/// ArgumentException when the row is not in the table.
		/// </summary>
		public void Remove(BAPIRET2 value) {
            List.Remove(value);
        }

		/// <summary>
		/// Copies the rows into array starting at index. The array must have room for Count rows
		/// from that position, or the underlying copy throws.
		/// </summary>
		public void CopyTo(BAPIRET2[] array, int index) {
            List.CopyTo(array, index);
        }
	}

	/// <summary>
	/// Holds one BAPIRETURN row. Where BAPIRET2 has separate Id and Number, this layout has a
	/// single Code, and it has no Parameter, Row, Field or System. All nine fields are strings, so
	/// an untouched row serializes to no child elements.
	/// </summary>
	[System.Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIRETURN")]
	public class BAPIRETURN : ISAPType
	{	
		
		private string _Type;

		private string _Code;

		private string _Message;

		private string _Log_No;

		private string _Log_Msg_No;

		private string _Message_V1;

		private string _Message_V2;

		private string _Message_V3;

		private string _Message_V4;

		/// <summary>
		/// No property here is named System, so the unqualified System.Xml.Schema form binds to the
		/// namespace as usual.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Type
		{
			get {return _Type;}
			set {_Type=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Code
		{
			get {return _Code;}
			set {_Code=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message
		{
			get {return _Message;}
			set {_Message=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("LOG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Log_No
		{
			get {return _Log_No;}
			set {_Log_No=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("LOG_MSG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Log_Msg_No
		{
			get {return _Log_Msg_No;}
			set {_Log_Msg_No=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V1
		{
			get {return _Message_V1;}
			set {_Message_V1=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V2
		{
			get {return _Message_V2;}
			set {_Message_V2=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V3
		{
			get {return _Message_V3;}
			set {_Message_V3=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("MESSAGE_V4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Message_V4
		{
			get {return _Message_V4;}
			set {_Message_V4=value;}
		}
	}

	/// <summary>
	/// Follows the same pattern as BAPIRET2Table, specialized to BAPIRETURN. The same
	/// CollectionBase range and null rules apply, and so does reference equality in IndexOf,
	/// Contains and Remove.
	/// </summary>
	[System.Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIRETURN")]
	public class BAPIRETURNTable : CollectionBase, ISAPType
	{
		public System.Type GetElementType() {
			return typeof(BAPIRETURN);
		}
		/// <summary>
		/// The new row is detached from this table until it is passed to Add or Insert.
		/// </summary>
		public object CreateNewRow() {
			return new BAPIRETURN();
		}
		
		/// <summary>
		/// Reads and overwrites only existing positions, from 0 to Count - 1; any other index
		/// throws.
		/// </summary>
		public BAPIRETURN this[int index] 
		{
			get {
                return (BAPIRETURN)List[index];
            }
			set {
                List[index] = value;
            }
		}
				
		public int Add(BAPIRETURN value) {
            return List.Add(value);
        }
        
		public void Insert(int index, BAPIRETURN value) {
            List.Insert(index, value);
        }

		public int IndexOf(BAPIRETURN value) {
            return List.IndexOf(value);
        }

		public bool Contains(BAPIRETURN value) {
             return List.Contains(value);
        }

		/// <summary>
		/// Throws ArgumentException if this exact instance is not present, even when an
		/// equal-looking row is.
		/// </summary>
		public void Remove(BAPIRETURN value) {
            List.Remove(value);
        }

		public void CopyTo(BAPIRETURN[] array, int index) {
            List.CopyTo(array, index);
        }
	}

	/// <summary>
	/// Holds one BAPI_INCINV_CREATE_ACCOUNT row with thirty-six fields. Three are decimal
	/// (Item_Amount, Quantity, Po_Pr_Qnt) and the rest are strings. No setter checks length, format
	/// or range; each stores the value exactly as given.
	/// </summary>
	[System.Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPI_INCINV_CREATE_ACCOUNT")]
	public class BAPI_INCINV_CREATE_ACCOUNT : ISAPType
	{	
		
		private string _Invoice_Doc_Item;

		private string _Xunpl;

		private string _Serial_No;

		private string _Tax_Code;

		private string _Taxjurcode;

		/// <summary>
		/// Decimals start at 0 and, unlike null strings, are always written by XmlSerializer. An
		/// untouched row therefore still emits ITEM_AMOUNT, QUANTITY and PO_PR_QNT elements holding
		/// 0.
		/// </summary>
		private decimal _Item_Amount;

		private decimal _Quantity;

		private string _Po_Unit;

		private string _Po_Unit_Iso;

		/// <summary>
		/// Quantity and Po_Pr_Qnt are independent decimals, each with its own unit pair:
		/// Po_Unit/Po_Unit_Iso and Po_Pr_Uom/Po_Pr_Uom_Iso. Nothing here converts one into the
		/// other or keeps them consistent.
		/// </summary>
		private decimal _Po_Pr_Qnt;

		private string _Po_Pr_Uom;

		private string _Po_Pr_Uom_Iso;

		private string _Gl_Account;

		private string _Costcenter;

		private string _Sd_Doc;

		private string _Sdoc_Item;

		private string _Asset_No;

		private string _Sub_Number;

		private string _Orderid;

		/// <summary>
		/// Kept as a string, so no date parsing or formatting happens here; REF_DATE carries
		/// exactly the text assigned.
		/// </summary>
		private string _Ref_Date;

		private string _Cmmt_Item;

		private string _Funds_Ctr;

		private string _Func_Area;

		private string _Fund;

		private string _Bus_Area;

		private string _Rl_Est_Key;

		private string _Co_Area;

		private string _Costobject;

		private string _Network;

		private string _Activity;

		private string _Profit_Segm_No;

		private string _Profit_Ctr;

		private string _Wbs_Elem;

		private string _Grant_Nbr;

		/// <summary>
		/// Stored separately from _Cmmt_Item with no link between them, as _Func_Area_Long is from
		/// _Func_Area. Setting one field leaves its partner unchanged, and both go out as separate
		/// elements.
		/// </summary>
		private string _Cmmt_Item_Long;

		private string _Func_Area_Long;

		[System.Xml.Serialization.XmlElementAttribute("INVOICE_DOC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Invoice_Doc_Item
		{
			get {return _Invoice_Doc_Item;}
			set {_Invoice_Doc_Item=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("XUNPL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Xunpl
		{
			get {return _Xunpl;}
			set {_Xunpl=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("SERIAL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Serial_No
		{
			get {return _Serial_No;}
			set {_Serial_No=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Tax_Code
		{
			get {return _Tax_Code;}
			set {_Tax_Code=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Taxjurcode
		{
			get {return _Taxjurcode;}
			set {_Taxjurcode=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("ITEM_AMOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Item_Amount
		{
			get {return _Item_Amount;}
			set {_Item_Amount=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Quantity
		{
			get {return _Quantity;}
			set {_Quantity=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PO_UNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Po_Unit
		{
			get {return _Po_Unit;}
			set {_Po_Unit=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PO_UNIT_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Po_Unit_Iso
		{
			get {return _Po_Unit_Iso;}
			set {_Po_Unit_Iso=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PO_PR_QNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal Po_Pr_Qnt
		{
			get {return _Po_Pr_Qnt;}
			set {_Po_Pr_Qnt=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PO_PR_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Po_Pr_Uom
		{
			get {return _Po_Pr_Uom;}
			set {_Po_Pr_Uom=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PO_PR_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Po_Pr_Uom_Iso
		{
			get {return _Po_Pr_Uom_Iso;}
			set {_Po_Pr_Uom_Iso=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("GL_ACCOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Gl_Account
		{
			get {return _Gl_Account;}
			set {_Gl_Account=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("COSTCENTER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Costcenter
		{
			get {return _Costcenter;}
			set {_Costcenter=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("SD_DOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Sd_Doc
		{
			get {return _Sd_Doc;}
			set {_Sd_Doc=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("SDOC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Sdoc_Item
		{
			get {return _Sdoc_Item;}
			set {_Sdoc_Item=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("ASSET_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Asset_No
		{
			get {return _Asset_No;}
			set {_Asset_No=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("SUB_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Sub_Number
		{
			get {return _Sub_Number;}
			set {_Sub_Number=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("ORDERID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Orderid
		{
			get {return _Orderid;}
			set {_Orderid=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("REF_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Ref_Date
		{
			get {return _Ref_Date;}
			set {_Ref_Date=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("CMMT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Cmmt_Item
		{
			get {return _Cmmt_Item;}
			set {_Cmmt_Item=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("FUNDS_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Funds_Ctr
		{
			get {return _Funds_Ctr;}
			set {_Funds_Ctr=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("FUNC_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Func_Area
		{
			get {return _Func_Area;}
			set {_Func_Area=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("FUND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Fund
		{
			get {return _Fund;}
			set {_Fund=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("BUS_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Bus_Area
		{
			get {return _Bus_Area;}
			set {_Bus_Area=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("RL_EST_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Rl_Est_Key
		{
			get {return _Rl_Est_Key;}
			set {_Rl_Est_Key=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("CO_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Co_Area
		{
			get {return _Co_Area;}
			set {_Co_Area=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("COSTOBJECT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Costobject
		{
			get {return _Costobject;}
			set {_Costobject=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("NETWORK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Network
		{
			get {return _Network;}
			set {_Network=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("ACTIVITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Activity
		{
			get {return _Activity;}
			set {_Activity=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PROFIT_SEGM_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Profit_Segm_No
		{
			get {return _Profit_Segm_No;}
			set {_Profit_Segm_No=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("PROFIT_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Profit_Ctr
		{
			get {return _Profit_Ctr;}
			set {_Profit_Ctr=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("WBS_ELEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Wbs_Elem
		{
			get {return _Wbs_Elem;}
			set {_Wbs_Elem=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("GRANT_NBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Grant_Nbr
		{
			get {return _Grant_Nbr;}
			set {_Grant_Nbr=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("CMMT_ITEM_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Cmmt_Item_Long
		{
			get {return _Cmmt_Item_Long;}
			set {_Cmmt_Item_Long=value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("FUNC_AREA_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Func_Area_Long
		{
			get {return _Func_Area_Long;}
			set {_Func_Area_Long=value;}
		}
	}

	/// <summary>
	/// Collection of BAPI_INCINV_CREATE_ACCOUNT rows, built the same way as the other two tables
	/// and sharing the ABAPName of its row class.
	/// </summary>
	[System.Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPI_INCINV_CREATE_ACCOUNT")]
	public class BAPI_INCINV_CREATE_ACCOUNTTable : CollectionBase, ISAPType
	{
		public System.Type GetElementType() {
			return typeof(BAPI_INCINV_CREATE_ACCOUNT);
		}
		/// <summary>
		/// A row created here has zero decimals and null strings, and is not yet part of the table.
		/// </summary>
		public object CreateNewRow() {
			return new BAPI_INCINV_CREATE_ACCOUNT();
		}
		
		/// <summary>
		/// Reading or writing an index at or beyond Count throws ArgumentOutOfRangeException. The
		/// setter only overwrites existing rows and rejects null.
		/// </summary>
		public BAPI_INCINV_CREATE_ACCOUNT this[int index] 
		{
			get {
                return (BAPI_INCINV_CREATE_ACCOUNT)List[index];
            }
			set {
                List[index] = value;
            }
		}
				
		/// <summary>
		/// Returns the position of the appended row: the first Add on an empty table returns 0 and
		/// the next returns 1.
		/// </summary>
		public int Add(BAPI_INCINV_CREATE_ACCOUNT value) {
            return List.Add(value);
        }
        
		public void Insert(int index, BAPI_INCINV_CREATE_ACCOUNT value) {
            List.Insert(index, value);
        }

		/// <summary>
		/// Compares by reference, since BAPI_INCINV_CREATE_ACCOUNT does not override Equals; a row
		/// with the same values built separately is not found.
		/// </summary>
		public int IndexOf(BAPI_INCINV_CREATE_ACCOUNT value) {
            return List.IndexOf(value);
        }

		public bool Contains(BAPI_INCINV_CREATE_ACCOUNT value) {
             return List.Contains(value);
        }

		/// <summary>
		/// Throws ArgumentException if this exact instance is absent. When the same row was added
		/// twice, only the first occurrence is removed.
		/// </summary>
		public void Remove(BAPI_INCINV_CREATE_ACCOUNT value) {
            List.Remove(value);
        }

		/// <summary>
		/// The array needs room from index onward: with Count 3 and index 2, its Length must be at
		/// least 5.
		/// </summary>
		public void CopyTo(BAPI_INCINV_CREATE_ACCOUNT[] array, int index) {
            List.CopyTo(array, index);
        }
	}
}
