/*
 * Carries one BAPIACPO00 record as plain properties that XmlSerializer can write and read, each
 * property bound to an upper-case element through its XmlElement attribute. Every property passes
 * straight through to a private field, with no validation, trimming or conversion, so values
 * travel exactly as the caller set them. Text fields, dates included, are strings that start as
 * null, and every numeric field is a decimal that starts at zero. Because the class is also marked
 * Serializable, binary serialization uses the private field names, while the XML form depends only
 * on the element names in the attributes.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    //ABAP structure: BAPIACPO00

    
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPIACPO00")]
    public class BAPIACPO00 : ISAPType
    {
	    #region Properties
	        /// <summary>
	        /// Starts as null, and XmlSerializer leaves a null string property out of the output.
	        /// An unset Obj_Type therefore sends no OBJ_TYPE element at all, while an empty string
	        /// sends an empty OBJ_TYPE element.
	        /// </summary>
	        private string _Obj_Type;
	        /// <summary>
	        /// The XML must match the name in the attribute, not the property name, and the match
	        /// is case-sensitive: OBJ_TYPE binds, but obj_type is skipped as an unknown element.
	        /// Unqualified means the element is written with no namespace prefix.
	        /// </summary>
	        [XmlElement("OBJ_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Type
	        {    
	            // Returns the stored reference unchanged, so trailing blanks or leading zeros the
	            // caller put in come back as they were.
	            get
	            {
	                return _Obj_Type;
	            }
	            // There is no length or content check, so a value longer than the matching ABAP
	            // field is accepted here unchanged.
	            set
	            {
	                _Obj_Type = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Obj_Key, Obj_Sys, Obj_Pos and Obj_Id follow the same rule that null means the
	        /// element is omitted. None is checked against the others, so any combination, all null
	        /// included, can be held and written.
	        /// </summary>
	        private string _Obj_Key;
	        [XmlElement("OBJ_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Key
	        {    
	            get
	            {
	                return _Obj_Key;
	            }
	            set
	            {
	                _Obj_Key = value;
	            }
	
	        }
	        

	    
	        private string _Obj_Sys;
	        [XmlElement("OBJ_SYS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Sys
	        {    
	            get
	            {
	                return _Obj_Sys;
	            }
	            set
	            {
	                _Obj_Sys = value;
	            }
	
	        }
	        

	    
	        private string _Obj_Pos;
	        [XmlElement("OBJ_POS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Pos
	        {    
	            get
	            {
	                return _Obj_Pos;
	            }
	            set
	            {
	                _Obj_Pos = value;
	            }
	
	        }
	        

	    
	        private string _Obj_Id;
	        [XmlElement("OBJ_ID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Id
	        {    
	            get
	            {
	                return _Obj_Id;
	            }
	            set
	            {
	                _Obj_Id = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Kept as text rather than DateTime, so nothing is parsed. The caller must supply the
	        /// date in the format the receiver expects, and a wrong format is written out without
	        /// complaint.
	        /// </summary>
	        private string _Doc_Date;
	        [XmlElement("DOC_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Doc_Date
	        {    
	            get
	            {
	                return _Doc_Date;
	            }
	            set
	            {
	                _Doc_Date = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Written as given, so a key such as 0000012345 keeps its leading zeros only because
	        /// the type is string.
	        /// </summary>
	        private string _Vendor;
	        [XmlElement("VENDOR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Vendor
	        {    
	            get
	            {
	                return _Vendor;
	            }
	            set
	            {
	                _Vendor = value;
	            }
	
	        }
	        

	    
	        private string _Trade_Id;
	        [XmlElement("TRADE_ID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Trade_Id
	        {    
	            get
	            {
	                return _Trade_Id;
	            }
	            set
	            {
	                _Trade_Id = value;
	            }
	
	        }
	        

	    
	        private string _Tr_Part_Ba;
	        [XmlElement("TR_PART_BA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Tr_Part_Ba
	        {    
	            get
	            {
	                return _Tr_Part_Ba;
	            }
	            set
	            {
	                _Tr_Part_Ba = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Po_Date and Deliv_Date share Doc_Date's string handling, and nothing here keeps the
	        /// three in one format or in any order relative to each other.
	        /// </summary>
	        private string _Po_Date;
	        [XmlElement("PO_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Po_Date
	        {    
	            get
	            {
	                return _Po_Date;
	            }
	            set
	            {
	                _Po_Date = value;
	            }
	
	        }
	        

	    
	        private string _Deliv_Date;
	        [XmlElement("DELIV_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Deliv_Date
	        {    
	            get
	            {
	                return _Deliv_Date;
	            }
	            set
	            {
	                _Deliv_Date = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Obj_Typ_P, Obj_Key_P and Obj_Pos_P are independent of Obj_Type, Obj_Key and Obj_Pos
	        /// above: setting one group never fills or clears the other.
	        /// </summary>
	        private string _Obj_Typ_P;
	        [XmlElement("OBJ_TYP_P", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Typ_P
	        {    
	            get
	            {
	                return _Obj_Typ_P;
	            }
	            set
	            {
	                _Obj_Typ_P = value;
	            }
	
	        }
	        

	    
	        private string _Obj_Key_P;
	        [XmlElement("OBJ_KEY_P", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Key_P
	        {    
	            get
	            {
	                return _Obj_Key_P;
	            }
	            set
	            {
	                _Obj_Key_P = value;
	            }
	
	        }
	        

	    
	        private string _Obj_Pos_P;
	        [XmlElement("OBJ_POS_P", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Obj_Pos_P
	        {    
	            get
	            {
	                return _Obj_Pos_P;
	            }
	            set
	            {
	                _Obj_Pos_P = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Comp_Code through Costcenter are further free strings. The class sets no defaults,
	        /// so on a new row they are all null and none of their elements is sent.
	        /// </summary>
	        private string _Comp_Code;
	        [XmlElement("COMP_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Comp_Code
	        {    
	            get
	            {
	                return _Comp_Code;
	            }
	            set
	            {
	                _Comp_Code = value;
	            }
	
	        }
	        

	    
	        private string _Bus_Area;
	        [XmlElement("BUS_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Bus_Area
	        {    
	            get
	            {
	                return _Bus_Area;
	            }
	            set
	            {
	                _Bus_Area = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// BAPIACTX01 also declares Gl_Account under the same element name, but the two classes
	        /// share no code, so a value set on one is never seen by the other.
	        /// </summary>
	        private string _Gl_Account;
	        [XmlElement("GL_ACCOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Gl_Account
	        {    
	            get
	            {
	                return _Gl_Account;
	            }
	            set
	            {
	                _Gl_Account = value;
	            }
	
	        }
	        

	    
	        private string _Orig_Group;
	        [XmlElement("ORIG_GROUP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Orig_Group
	        {    
	            get
	            {
	                return _Orig_Group;
	            }
	            set
	            {
	                _Orig_Group = value;
	            }
	
	        }
	        

	    
	        private string _Network;
	        [XmlElement("NETWORK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Network
	        {    
	            get
	            {
	                return _Network;
	            }
	            set
	            {
	                _Network = value;
	            }
	
	        }
	        

	    
	        private string _Orderid;
	        [XmlElement("ORDERID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Orderid
	        {    
	            get
	            {
	                return _Orderid;
	            }
	            set
	            {
	                _Orderid = value;
	            }
	
	        }
	        

	    
	        private string _Wbs_Element;
	        [XmlElement("WBS_ELEMENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Wbs_Element
	        {    
	            get
	            {
	                return _Wbs_Element;
	            }
	            set
	            {
	                _Wbs_Element = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Asset_No and Sub_Number are stored separately, and no code joins them or checks them
	        /// as a pair.
	        /// </summary>
	        private string _Asset_No;
	        [XmlElement("ASSET_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Asset_No
	        {    
	            get
	            {
	                return _Asset_No;
	            }
	            set
	            {
	                _Asset_No = value;
	            }
	
	        }
	        

	    
	        private string _Sub_Number;
	        [XmlElement("SUB_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Sub_Number
	        {    
	            get
	            {
	                return _Sub_Number;
	            }
	            set
	            {
	                _Sub_Number = value;
	            }
	
	        }
	        

	    
	        private string _Costcenter;
	        [XmlElement("COSTCENTER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Costcenter
	        {    
	            get
	            {
	                return _Costcenter;
	            }
	            set
	            {
	                _Costcenter = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Pmnttrms is a string, unlike the four decimal properties after it, so it can be null
	        /// and omitted while they are always written.
	        /// </summary>
	        private string _Pmnttrms;
	        [XmlElement("PMNTTRMS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Pmnttrms
	        {    
	            get
	            {
	                return _Pmnttrms;
	            }
	            set
	            {
	                _Pmnttrms = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// A decimal cannot be null, so a new row holds 0 here and XmlSerializer always writes
	        /// it. An unset Dsct_Days1 goes out as DSCT_DAYS1 with the value 0, which cannot be
	        /// told apart from an explicit zero.
	        /// </summary>
	        private decimal _Dsct_Days1;
	        /// <summary>
	        /// On read, a value such as 14 or 14.5 parses under invariant rules. Text such as 14,5,
	        /// or an empty DSCT_DAYS1 element, is not read as 0 and makes deserialization fail.
	        /// </summary>
	        [XmlElement("DSCT_DAYS1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Dsct_Days1
	        {    
	            get
	            {
	                // Returns the stored decimal with its scale kept, so 14 and 14.0 compare equal
	                // but print differently.
	                return _Dsct_Days1;
	            }
	            set
	            {
	                _Dsct_Days1 = value;
	            }
	
	        }
	        

	    
	        private decimal _Dsct_Days2;
	        [XmlElement("DSCT_DAYS2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Dsct_Days2
	        {    
	            get
	            {
	                return _Dsct_Days2;
	            }
	            set
	            {
	                _Dsct_Days2 = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Follows the same rules as Dsct_Days1: it starts at 0, is always serialized and has
	        /// no range check, so a negative value is accepted.
	        /// </summary>
	        private decimal _Netterms;
	        [XmlElement("NETTERMS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Netterms
	        {    
	            get
	            {
	                return _Netterms;
	            }
	            set
	            {
	                _Netterms = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Worked case: reading DSCT_PCT1 with the text 3.000 stores 3.000m, and writing the
	        /// row back produces 3.000 again, because the decimal keeps its three places.
	        /// </summary>
	        private decimal _Dsct_Pct1;
	        [XmlElement("DSCT_PCT1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Dsct_Pct1
	        {    
	            get
	            {
	                return _Dsct_Pct1;
	            }
	            set
	            {
	                _Dsct_Pct1 = value;
	            }
	
	        }
	        

	    
	        private string _Material;
	        [XmlElement("MATERIAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Material
	        {    
	            get
	            {
	                return _Material;
	            }
	            set
	            {
	                _Material = value;
	            }
	
	        }
	        

	    
	        private string _Matl_Group;
	        [XmlElement("MATL_GROUP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Matl_Group
	        {    
	            get
	            {
	                return _Matl_Group;
	            }
	            set
	            {
	                _Matl_Group = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Free text. Characters special in XML, such as an ampersand, are escaped by
	        /// XmlSerializer on write and restored on read, so the property holds the plain text.
	        /// </summary>
	        private string _Seg_Text;
	        [XmlElement("SEG_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Seg_Text
	        {    
	            get
	            {
	                return _Seg_Text;
	            }
	            set
	            {
	                _Seg_Text = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Decimal keeps quantities exact in base ten: adding 0.1 and 0.2 gives exactly 0.3,
	        /// where a double would not.
	        /// </summary>
	        private decimal _Deliv_Qty;
	        [XmlElement("DELIV_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Deliv_Qty
	        {    
	            get
	            {
	                return _Deliv_Qty;
	            }
	            set
	            {
	                _Deliv_Qty = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Base_Uom and Base_Uom_Iso are stored independently, and nothing here converts one
	        /// into the other or checks that they agree.
	        /// </summary>
	        private string _Base_Uom;
	        [XmlElement("BASE_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Base_Uom
	        {    
	            get
	            {
	                return _Base_Uom;
	            }
	            set
	            {
	                _Base_Uom = value;
	            }
	
	        }
	        

	    
	        private string _Base_Uom_Iso;
	        [XmlElement("BASE_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Base_Uom_Iso
	        {    
	            get
	            {
	                return _Base_Uom_Iso;
	            }
	            set
	            {
	                _Base_Uom_Iso = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// A string rather than a bool, so any text is accepted. The class gives no meaning to
	        /// particular values, and null means the element is left out.
	        /// </summary>
	        private string _Delete_Ind;
	        [XmlElement("DELETE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Delete_Ind
	        {    
	            get
	            {
	                return _Delete_Ind;
	            }
	            set
	            {
	                _Delete_Ind = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Cmmt_Item and Cmmt_Item_Long further down are separate elements. No code copies a
	        /// value between them, so a caller that fills only one leaves the other null.
	        /// </summary>
	        private string _Cmmt_Item;
	        [XmlElement("CMMT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Cmmt_Item
	        {    
	            get
	            {
	                return _Cmmt_Item;
	            }
	            set
	            {
	                _Cmmt_Item = value;
	            }
	
	        }
	        

	    
	        private string _Fund;
	        [XmlElement("FUND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Fund
	        {    
	            get
	            {
	                return _Fund;
	            }
	            set
	            {
	                _Fund = value;
	            }
	
	        }
	        

	    
	        private string _Funds_Ctr;
	        [XmlElement("FUNDS_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Funds_Ctr
	        {    
	            get
	            {
	                return _Funds_Ctr;
	            }
	            set
	            {
	                _Funds_Ctr = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Purchase_Qty, Invoice_Qty and Deliv_Qty are not tied together: no sum or limit is
	        /// enforced, and each goes out as 0 when unset.
	        /// </summary>
	        private decimal _Purchase_Qty;
	        [XmlElement("PURCHASE_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Purchase_Qty
	        {    
	            get
	            {
	                return _Purchase_Qty;
	            }
	            set
	            {
	                _Purchase_Qty = value;
	            }
	
	        }
	        

	    
	        private decimal _Invoice_Qty;
	        [XmlElement("INVOICE_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Invoice_Qty
	        {    
	            get
	            {
	                return _Invoice_Qty;
	            }
	            set
	            {
	                _Invoice_Qty = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Material, Material_External, Material_Guid and Material_Version are four unlinked
	        /// strings, and setting one neither derives nor validates the others.
	        /// </summary>
	        private string _Material_External;
	        [XmlElement("MATERIAL_EXTERNAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Material_External
	        {    
	            get
	            {
	                return _Material_External;
	            }
	            set
	            {
	                _Material_External = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Held as a string rather than System.Guid, so any text is accepted and its exact
	        /// casing and punctuation are written back unchanged.
	        /// </summary>
	        private string _Material_Guid;
	        [XmlElement("MATERIAL_GUID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Material_Guid
	        {    
	            get
	            {
	                return _Material_Guid;
	            }
	            set
	            {
	                _Material_Guid = value;
	            }
	
	        }
	        

	    
	        private string _Material_Version;
	        [XmlElement("MATERIAL_VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Material_Version
	        {    
	            get
	            {
	                return _Material_Version;
	            }
	            set
	            {
	                _Material_Version = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Handled like Dsct_Pct1, zero default included. The two are never compared, so either
	        /// one may be the larger.
	        /// </summary>
	        private decimal _Dsct_Pct2;
	        [XmlElement("DSCT_PCT2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Dsct_Pct2
	        {    
	            get
	            {
	                return _Dsct_Pct2;
	            }
	            set
	            {
	                _Dsct_Pct2 = value;
	            }
	
	        }
	        

	    
	        private string _Cmmt_Item_Long;
	        [XmlElement("CMMT_ITEM_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Cmmt_Item_Long
	        {    
	            get
	            {
	                return _Cmmt_Item_Long;
	            }
	            set
	            {
	                _Cmmt_Item_Long = value;
	            }
	
	        }
	        

	    
	        private string _Grant_Nbr;
	        [XmlElement("GRANT_NBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Grant_Nbr
	        {    
	            get
	            {
	                return _Grant_Nbr;
	            }
	            set
	            {
	                _Grant_Nbr = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Func_Area_Long is stored on its own and has no shorter counterpart in this class.
	        /// </summary>
	        private string _Func_Area_Long;
	        [XmlElement("FUNC_AREA_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Func_Area_Long
	        {    
	            get
	            {
	                return _Func_Area_Long;
	            }
	            set
	            {
	                _Func_Area_Long = value;
	            }
	
	        }
	        

	    
	        private string _Activity;
	        [XmlElement("ACTIVITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Activity
	        {    
	            get
	            {
	                return _Activity;
	            }
	            set
	            {
	                _Activity = value;
	            }
	
	        }
	        

	    
	        private string _Funds_Res;
	        [XmlElement("FUNDS_RES", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Funds_Res
	        {    
	            get
	            {
	                return _Funds_Res;
	            }
	            set
	            {
	                _Funds_Res = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// The class declares no constructor, so the compiler-supplied parameterless one gives
	        /// every new row this all-null, all-zero state. XmlSerializer also uses that
	        /// constructor to create rows when reading.
	        /// </summary>
	        private string _Res_Item;
	        [XmlElement("RES_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Res_Item
	        {    
	            get
	            {
	                return _Res_Item;
	            }
	            set
	            {
	                _Res_Item = value;
	            }
	
	        }
	        

	    #endregion
    }
}
