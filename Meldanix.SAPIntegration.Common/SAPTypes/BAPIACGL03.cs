/*
 * Models one row of the BAPIACGL03 structure as a plain object with a settable property per field,
 * and a table that holds such rows in order. Each property reads and writes only its own backing
 * field, with no parsing, checks or links to any other property. Pairs such as a unit and its ISO
 * form, or a short and long functional area, therefore agree only if the caller sets both. XML
 * element names come from the XmlElement attributes, so renaming a property leaves the XML
 * unchanged. The table adds typed access on top of CollectionBase and builds blank rows that
 * callers must add themselves.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{

    /*
     *  Structure to add revenue line items
     *
     *      ___________________________________________________________
     *      | Field name    | Description                               |
     *      | -----------   | ----------------------------------------- |
     *      | ITEMNO_ACC    | Number of line item within accounting doc.|
     *      | GL_ACCOUNT    | Gl account number                         |
     *      | COMP_CODE     | Company code                              |
     *      | PSTNG_DATE    | Posting date in the document              |
     *      | DOC_TYPE      | Document type - WRGKZ                     |
     *      | AC_DOC_NO     | Accounting document number                |
     *      | FISC_YEAR     | Fiscal Year                               |
     *      | FIS_PERIOD    | Fiscal period                             |
     *      | STAT_CON      | Statistical indicator - TABKZ             |
     *      | REF_KEY_1     | Structured reference key for business part|
     *      | REF_KEY_2     | Structured reference key for business part|
     *      | REF_KEY_3     | Structured reference key for business part|
     *      | TAX_CODE      | Tax code                                  |
     *      | ACCT_KEY      | Account key                               |
     *      | TAXJURCODE    | Tax jurisdiction                          |
     *      | CSHDIS_IND    | Cash Discount Indicator                   |
     *      | ACCT_TYPE     | Account Type                              |
     *      | ALLOC_NMBR    | Assingment Number                         |
     *      | ITEM_TEXT     | Text                                      |
     *      | BUS_AREA      | Business Area                             |
     *      | COSTCENTER    | Cost Center                               |
     *      | PO_PR_QNT     | Quantity                                  |
     *      | PO_PR_UOM     | Order unit                                |
     *      | PO_PR_UOM_ISO | Order unit                                |
     *      | ORDERID       | Internal order number                     |
     *      | ASSET_NO      | Asset number                              |
     *      | SUB_NUMBER    | Asset subnumber                           |
     *      | ASVAL_DATE    | Value date                                |
     *      | MATERIAL      | Material number - MATNR                   |
     *      | QUANTITY      | Quantity                                  |
     *      | BASE_UOM      | Base unit of measure - MEINS              |
     *      | BASE_UOM_ISO  | Base unit of measure - MEINS              |
     *      | PLANT         | Plant - WERKS                             |
     *      | ORIG_GROUP    | Material origin group                     |
     *      | ORIG_MAT      | Material origin                           |
     *      | COST_OBJ      | Cost Object                               |
     *      | PROFIT_CTR    | Profit Center                             |
     *      | PART_PRCTR    | Partner Profit Center                     |
     *      | WBS_ELEMENT   | Work breakdown structure element (WBS eleme
     *      | NETWORK       | Network number for account assignment     |
     *      | ROUTING_NO    | Routing number of operations in the order |
     *      | ORDER_ITNO    | Order Item Number                         |
     *      | CMMT_ITEM     | Commitment Item                           |
     *      | FUNDS_CTR     | Funds Center                              |
     *      | FUND          | Fund                                      |
     *      | SALES_ORD     | Sales Document - VBELN_AU                 |
     *      | S_ORD_ITEM    | Sales Document Line Item - POSNR_AU       |
     *      | TRADE_ID      | Trading partner's business area - PARGB   |
     *      | VAL_AREA      | Valuation Area - BWKEY                    |
     *      | VAL_TYPE      | Valuation type - BWTAR                    |
     *      | OBJ_TYP_P     | Object: Internal Key Ref for Origin       |
     *      | OBJ_KEY_P     | Object: External Key for Origin (Act. Obj.|
     *      | OBJ_POS_P     | Object: Internal Reference to Origin      |
     *      | ITEM_CAT      | Item category in purchasing - PSTYP       |
     *      | DE_CRE_IND    | Debit/Credit indicator - SHKZG            |
     *      | MATL_TYPE     | Material type - MTART                     |
     *      | P_EL_PRCTR    | Partner element profit center - PPRCTR    |
     *      | COND_TYPE     | Condition type in the procurement process |
     *      | COND_ST_NO    | Condition step number in pricing procedure|
     *      | COND_COUNT    | Condition Counter                         |
     *      | FUNC_AREA     | Functional Area                           |
     *      | ENTRY_QNT     | Quantity                                  |
     *      | ENTRY_UOM     | Entry unit                                |
     *      | ENTRY_UOM_ISO | Entry Unit ISO Code                       |
     *      | ACTTYPE       | Activity type - LSTAR                     |
     *      | CO_BUSPROC    | Business process - Unit in the system     |
     *      | ACTIVITY      | Business process                          |
     *      | MATERIAL_EXTE | Material Number                           |
     *      | MATERIAL_GUID | GUID                                      |
     *      | MATERIAL_VERS | Version                                   |
     *      | FUNC_AREA_LON | Functional Area (long; 16 characters)     |
     *      | CMMT_ITEM_LON | Commitment Item (long 24 characters   )   |
     *      | GRANT_NBR     | Grant Number (long 20)                    |
     *      -----------------------------------------------------------
     */
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACGL03")]
    public class BAPIACGL03 : Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        
        /// <summary>
        /// Almost every field is a string, including ones that hold numbers, dates and indicators,
        /// so values are kept exactly as set. A line item number given as 0000000001 keeps its
        /// leading zeros, which a numeric type would drop. Strings start as null, and the three
        /// quantity fields are decimal and start at 0. These private fields are what [Serializable]
        /// runtime serialization stores, so renaming one changes that format while the XML, named
        /// by the attributes, stays the same.
        /// </summary>
        private string _Itemno_Acc;
        
        private string _Gl_Account;
        
        private string _Comp_Code;
        
        private string _Pstng_Date;
        
        private string _Doc_Type;
        
        private string _Ac_Doc_No;
        
        private string _Fisc_Year;
        
        private string _Fis_Period;
        
        private string _Stat_Con;
        
        private string _Ref_Key_1;
        
        private string _Ref_Key_2;
        
        private string _Ref_Key_3;
        
        private string _Tax_Code;
        
        private string _Acct_Key;
        
        private string _Taxjurcode;
        
        private string _Cshdis_Ind;
        
        private string _Acct_Type;
        
        private string _Alloc_Nmbr;
        
        private string _Item_Text;
        
        private string _Bus_Area;
        
        private string _Costcenter;
        
        /// <summary>
        /// This quantity is decimal rather than string, so it has no unset state: an untouched row
        /// and a row given 0 look alike, and both are written to XML as 0.
        /// </summary>
        private decimal _Po_Pr_Qnt;
        
        private string _Po_Pr_Uom;
        
        private string _Po_Pr_Uom_Iso;
        
        private string _Orderid;
        
        private string _Asset_No;
        
        private string _Sub_Number;
        
        private string _Asval_Date;
        
        private string _Material;
        
        private decimal _Quantity;
        
        private string _Base_Uom;
        
        private string _Base_Uom_Iso;
        
        private string _Plant;
        
        private string _Orig_Group;
        
        private string _Orig_Mat;
        
        private string _Cost_Obj;
        
        private string _Profit_Ctr;
        
        private string _Part_Prctr;
        
        private string _Wbs_Element;
        
        private string _Network;
        
        private string _Routing_No;
        
        private string _Order_Itno;
        
        private string _Cmmt_Item;
        
        private string _Funds_Ctr;
        
        private string _Fund;
        
        private string _Sales_Ord;
        
        private string _S_Ord_Item;
        
        private string _Trade_Id;
        
        private string _Val_Area;
        
        private string _Val_Type;
        
        private string _Obj_Typ_P;
        
        private string _Obj_Key_P;
        
        private string _Obj_Pos_P;
        
        private string _Item_Cat;
        
        private string _De_Cre_Ind;
        
        private string _Matl_Type;
        
        private string _P_El_Prctr;
        
        private string _Cond_Type;
        
        private string _Cond_St_No;
        
        private string _Cond_Count;
        
        private string _Func_Area;
        
        private decimal _Entry_Qnt;
        
        private string _Entry_Uom;
        
        private string _Entry_Uom_Iso;
        
        private string _Acttype;
        
        private string _Co_Busproc;
        
        private string _Activity;
        
        /// <summary>
        /// The three Material_ fields use full names both here and in their XmlElement strings,
        /// which are longer than the shortened names in the table above. The attribute strings are
        /// what decide the XML.
        /// </summary>
        private string _Material_External;
        
        private string _Material_Guid;
        
        private string _Material_Version;
        
        private string _Func_Area_Long;
        
        private string _Cmmt_Item_Long;
        
        private string _Grant_Nbr;
        
        /// <summary>
        /// Stored as given. Neither this property nor the table checks that item numbers are unique
        /// or ordered across the rows of a table, so two rows may carry the same value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ITEMNO_ACC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Itemno_Acc
        {
            get
            {
                return this._Itemno_Acc;
            }
            set
            {
                this._Itemno_Acc = value;
            }
        }
        
        /// <summary>
        /// The attribute string sets the element name GL_ACCOUNT, and Unqualified writes it without
        /// a namespace prefix. While the field is null XmlSerializer leaves the element out; any
        /// other value is written unchanged, with no padding, trimming or length check.
        /// </summary>
        [System.Xml.Serialization.XmlElement("GL_ACCOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gl_Account
        {
            get
            {
                return this._Gl_Account;
            }
            set
            {
                this._Gl_Account = value;
            }
        }
        
        /// <summary>
        /// Each row holds its own company code, and nothing in the row or the table makes the rows
        /// of one table share a value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("COMP_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Comp_Code
        {
            get
            {
                return this._Comp_Code;
            }
            set
            {
                this._Comp_Code = value;
            }
        }
        
        /// <summary>
        /// Kept as a string, not DateTime, so no date parsing or culture formatting happens here.
        /// Whatever text is set is the text written, and its format is left to the caller.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PSTNG_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pstng_Date
        {
            get
            {
                return this._Pstng_Date;
            }
            set
            {
                this._Pstng_Date = value;
            }
        }
        
        /// <summary>
        /// The document type is a free string; the setter accepts any text, including null, which
        /// simply drops the element from the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DOC_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Type
        {
            get
            {
                return this._Doc_Type;
            }
            set
            {
                this._Doc_Type = value;
            }
        }
        
        /// <summary>
        /// Held as text like the other keys; this property neither fills the value in nor checks
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AC_DOC_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ac_Doc_No
        {
            get
            {
                return this._Ac_Doc_No;
            }
            set
            {
                this._Ac_Doc_No = value;
            }
        }
        
        /// <summary>
        /// Fiscal year and period are strings, so a period set as 01 stays 01 rather than becoming
        /// 1. Nothing checks that the period is in range or that it matches Pstng_Date.
        /// </summary>
        [System.Xml.Serialization.XmlElement("FISC_YEAR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fisc_Year
        {
            get
            {
                return this._Fisc_Year;
            }
            set
            {
                this._Fisc_Year = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FIS_PERIOD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fis_Period
        {
            get
            {
                return this._Fis_Period;
            }
            set
            {
                this._Fis_Period = value;
            }
        }
        
        /// <summary>
        /// A one-field indicator stored as a string, so its allowed values are not enforced here.
        /// </summary>
        [System.Xml.Serialization.XmlElement("STAT_CON", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Stat_Con
        {
            get
            {
                return this._Stat_Con;
            }
            set
            {
                this._Stat_Con = value;
            }
        }
        
        /// <summary>
        /// The three reference keys are independent fields mapped to REF_KEY_1, REF_KEY_2 and
        /// REF_KEY_3; setting one never touches the others.
        /// </summary>
        [System.Xml.Serialization.XmlElement("REF_KEY_1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Key_1
        {
            get
            {
                return this._Ref_Key_1;
            }
            set
            {
                this._Ref_Key_1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("REF_KEY_2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Key_2
        {
            get
            {
                return this._Ref_Key_2;
            }
            set
            {
                this._Ref_Key_2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("REF_KEY_3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Key_3
        {
            get
            {
                return this._Ref_Key_3;
            }
            set
            {
                this._Ref_Key_3 = value;
            }
        }
        
        /// <summary>
        /// Tax code, account key and tax jurisdiction are each stored on their own; the row does
        /// not look up or validate one against another.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_Code
        {
            get
            {
                return this._Tax_Code;
            }
            set
            {
                this._Tax_Code = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ACCT_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Acct_Key
        {
            get
            {
                return this._Acct_Key;
            }
            set
            {
                this._Acct_Key = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        /// <summary>
        /// Cash discount indicator and account type are plain strings, each written as set, with no
        /// link between them.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CSHDIS_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cshdis_Ind
        {
            get
            {
                return this._Cshdis_Ind;
            }
            set
            {
                this._Cshdis_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ACCT_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Acct_Type
        {
            get
            {
                return this._Acct_Type;
            }
            set
            {
                this._Acct_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ALLOC_NMBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Alloc_Nmbr
        {
            get
            {
                return this._Alloc_Nmbr;
            }
            set
            {
                this._Alloc_Nmbr = value;
            }
        }
        
        /// <summary>
        /// Free text is stored as set with no length limit applied here, so an over-long text
        /// passes through to the XML unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ITEM_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Item_Text
        {
            get
            {
                return this._Item_Text;
            }
            set
            {
                this._Item_Text = value;
            }
        }
        
        /// <summary>
        /// Business area and cost center are independent strings, and either may stay null, in
        /// which case its element is omitted.
        /// </summary>
        [System.Xml.Serialization.XmlElement("BUS_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bus_Area
        {
            get
            {
                return this._Bus_Area;
            }
            set
            {
                this._Bus_Area = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("COSTCENTER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Costcenter
        {
            get
            {
                return this._Costcenter;
            }
            set
            {
                this._Costcenter = value;
            }
        }
        
        /// <summary>
        /// A decimal quantity that defaults to 0. In XML it is written with a point as the decimal
        /// separator whatever the current culture, so 12.5 stays 12.5 and never becomes 12,5. Its
        /// unit sits in Po_Pr_Uom and Po_Pr_Uom_Iso, which the row does not derive from this value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PO_PR_QNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Po_Pr_Qnt
        {
            get
            {
                return this._Po_Pr_Qnt;
            }
            set
            {
                this._Po_Pr_Qnt = value;
            }
        }
        
        /// <summary>
        /// The two unit fields map to separate elements. Setting Po_Pr_Uom does not fill
        /// Po_Pr_Uom_Iso, or the other way round, so a caller that needs both must set both.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PO_PR_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Pr_Uom
        {
            get
            {
                return this._Po_Pr_Uom;
            }
            set
            {
                this._Po_Pr_Uom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("PO_PR_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Pr_Uom_Iso
        {
            get
            {
                return this._Po_Pr_Uom_Iso;
            }
            set
            {
                this._Po_Pr_Uom_Iso = value;
            }
        }
        
        /// <summary>
        /// The internal order number is a string, so leading zeros set by the caller are kept as
        /// they are.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ORDERID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Orderid
        {
            get
            {
                return this._Orderid;
            }
            set
            {
                this._Orderid = value;
            }
        }
        
        /// <summary>
        /// Asset number and subnumber are separate fields; a subnumber can be set without an asset
        /// number, and nothing here checks that.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ASSET_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Asset_No
        {
            get
            {
                return this._Asset_No;
            }
            set
            {
                this._Asset_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SUB_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sub_Number
        {
            get
            {
                return this._Sub_Number;
            }
            set
            {
                this._Sub_Number = value;
            }
        }
        
        /// <summary>
        /// Like Pstng_Date, this is plain text written as set, with no conversion.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ASVAL_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Asval_Date
        {
            get
            {
                return this._Asval_Date;
            }
            set
            {
                this._Asval_Date = value;
            }
        }
        
        /// <summary>
        /// Material is a string separate from Material_External, Material_Guid and Material_Version
        /// further down; none of them fills any other.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MATERIAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        /// <summary>
        /// The second of the three decimal quantities. It is 0 when never set, and XmlSerializer
        /// writes it even then, since only null reference values are left out.
        /// </summary>
        [System.Xml.Serialization.XmlElement("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity
        {
            get
            {
                return this._Quantity;
            }
            set
            {
                this._Quantity = value;
            }
        }
        
        /// <summary>
        /// The base unit and its ISO form are two independent strings, handled the same way as the
        /// purchase order unit pair.
        /// </summary>
        [System.Xml.Serialization.XmlElement("BASE_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom
        {
            get
            {
                return this._Base_Uom;
            }
            set
            {
                this._Base_Uom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("BASE_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom_Iso
        {
            get
            {
                return this._Base_Uom_Iso;
            }
            set
            {
                this._Base_Uom_Iso = value;
            }
        }
        
        /// <summary>
        /// Plant, origin group and origin material each map to their own element, with no check
        /// between them.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PLANT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [System.Xml.Serialization.XmlElement("ORIG_GROUP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Orig_Group
        {
            get
            {
                return this._Orig_Group;
            }
            set
            {
                this._Orig_Group = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ORIG_MAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Orig_Mat
        {
            get
            {
                return this._Orig_Mat;
            }
            set
            {
                this._Orig_Mat = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("COST_OBJ", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cost_Obj
        {
            get
            {
                return this._Cost_Obj;
            }
            set
            {
                this._Cost_Obj = value;
            }
        }
        
        /// <summary>
        /// Profit center and partner profit center are separate; P_El_Prctr below is a third field,
        /// also independent.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PROFIT_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Profit_Ctr
        {
            get
            {
                return this._Profit_Ctr;
            }
            set
            {
                this._Profit_Ctr = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("PART_PRCTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Part_Prctr
        {
            get
            {
                return this._Part_Prctr;
            }
            set
            {
                this._Part_Prctr = value;
            }
        }
        
        /// <summary>
        /// WBS element, network and routing number are unlinked strings, each omitted from the XML
        /// while null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("WBS_ELEMENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Wbs_Element
        {
            get
            {
                return this._Wbs_Element;
            }
            set
            {
                this._Wbs_Element = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("NETWORK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Network
        {
            get
            {
                return this._Network;
            }
            set
            {
                this._Network = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ROUTING_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Routing_No
        {
            get
            {
                return this._Routing_No;
            }
            set
            {
                this._Routing_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ORDER_ITNO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Order_Itno
        {
            get
            {
                return this._Order_Itno;
            }
            set
            {
                this._Order_Itno = value;
            }
        }
        
        /// <summary>
        /// Cmmt_Item and Cmmt_Item_Long, like Func_Area and Func_Area_Long, are unlinked: each maps
        /// to its own element and neither setter copies into the other.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CMMT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cmmt_Item
        {
            get
            {
                return this._Cmmt_Item;
            }
            set
            {
                this._Cmmt_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FUNDS_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Funds_Ctr
        {
            get
            {
                return this._Funds_Ctr;
            }
            set
            {
                this._Funds_Ctr = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FUND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fund
        {
            get
            {
                return this._Fund;
            }
            set
            {
                this._Fund = value;
            }
        }
        
        /// <summary>
        /// Sales order and sales order item are separate strings; an item can be set without an
        /// order, and nothing here checks that.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SALES_ORD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sales_Ord
        {
            get
            {
                return this._Sales_Ord;
            }
            set
            {
                this._Sales_Ord = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("S_ORD_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string S_Ord_Item
        {
            get
            {
                return this._S_Ord_Item;
            }
            set
            {
                this._S_Ord_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TRADE_ID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Trade_Id
        {
            get
            {
                return this._Trade_Id;
            }
            set
            {
                this._Trade_Id = value;
            }
        }
        
        /// <summary>
        /// Valuation area and valuation type are stored independently; neither setter reads the
        /// other.
        /// </summary>
        [System.Xml.Serialization.XmlElement("VAL_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Val_Area
        {
            get
            {
                return this._Val_Area;
            }
            set
            {
                this._Val_Area = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("VAL_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Val_Type
        {
            get
            {
                return this._Val_Type;
            }
            set
            {
                this._Val_Type = value;
            }
        }
        
        /// <summary>
        /// The three _P fields map to OBJ_TYP_P, OBJ_KEY_P and OBJ_POS_P. The property name
        /// Obj_Typ_P mirrors that element name exactly.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OBJ_TYP_P", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Typ_P
        {
            get
            {
                return this._Obj_Typ_P;
            }
            set
            {
                this._Obj_Typ_P = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OBJ_KEY_P", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Key_P
        {
            get
            {
                return this._Obj_Key_P;
            }
            set
            {
                this._Obj_Key_P = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OBJ_POS_P", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Pos_P
        {
            get
            {
                return this._Obj_Pos_P;
            }
            set
            {
                this._Obj_Pos_P = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ITEM_CAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Item_Cat
        {
            get
            {
                return this._Item_Cat;
            }
            set
            {
                this._Item_Cat = value;
            }
        }
        
        /// <summary>
        /// The indicator accepts any string; the setter does not restrict it to a fixed set of
        /// codes.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DE_CRE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string De_Cre_Ind
        {
            get
            {
                return this._De_Cre_Ind;
            }
            set
            {
                this._De_Cre_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("MATL_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Matl_Type
        {
            get
            {
                return this._Matl_Type;
            }
            set
            {
                this._Matl_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("P_EL_PRCTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string P_El_Prctr
        {
            get
            {
                return this._P_El_Prctr;
            }
            set
            {
                this._P_El_Prctr = value;
            }
        }
        
        /// <summary>
        /// Condition type, step number and counter are strings, so any leading zeros set on the
        /// step or counter are kept.
        /// </summary>
        [System.Xml.Serialization.XmlElement("COND_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_Type
        {
            get
            {
                return this._Cond_Type;
            }
            set
            {
                this._Cond_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("COND_ST_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_St_No
        {
            get
            {
                return this._Cond_St_No;
            }
            set
            {
                this._Cond_St_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("COND_COUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_Count
        {
            get
            {
                return this._Cond_Count;
            }
            set
            {
                this._Cond_Count = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FUNC_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Func_Area
        {
            get
            {
                return this._Func_Area;
            }
            set
            {
                this._Func_Area = value;
            }
        }
        
        /// <summary>
        /// The third decimal quantity, paired with Entry_Uom and Entry_Uom_Iso. Nothing converts
        /// between it and Quantity or Po_Pr_Qnt, so the three quantities agree only if the caller
        /// makes them agree.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ENTRY_QNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Entry_Qnt
        {
            get
            {
                return this._Entry_Qnt;
            }
            set
            {
                this._Entry_Qnt = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ENTRY_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [System.Xml.Serialization.XmlElement("ENTRY_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        /// Activity type, business process and activity are three unrelated strings on the row,
        /// each written only when not null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ACTTYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Acttype
        {
            get
            {
                return this._Acttype;
            }
            set
            {
                this._Acttype = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("CO_BUSPROC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Co_Busproc
        {
            get
            {
                return this._Co_Busproc;
            }
            set
            {
                this._Co_Busproc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ACTIVITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Activity
        {
            get
            {
                return this._Activity;
            }
            set
            {
                this._Activity = value;
            }
        }
        
        /// <summary>
        /// The element name is MATERIAL_EXTERNAL in full, so changing this string changes the name
        /// that XML readers must look for.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MATERIAL_EXTERNAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        /// <summary>
        /// A string rather than System.Guid, so no GUID format is checked or imposed; the text is
        /// written as set.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MATERIAL_GUID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [System.Xml.Serialization.XmlElement("MATERIAL_VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        /// <summary>
        /// The long functional area sits beside Func_Area with no link between them; the row keeps
        /// whichever of the two, or both, the caller sets.
        /// </summary>
        [System.Xml.Serialization.XmlElement("FUNC_AREA_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Func_Area_Long
        {
            get
            {
                return this._Func_Area_Long;
            }
            set
            {
                this._Func_Area_Long = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("CMMT_ITEM_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cmmt_Item_Long
        {
            get
            {
                return this._Cmmt_Item_Long;
            }
            set
            {
                this._Cmmt_Item_Long = value;
            }
        }
        
        /// <summary>
        /// The last field of the row; like the others, it is a plain string written only when not
        /// null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("GRANT_NBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Grant_Nbr
        {
            get
            {
                return this._Grant_Nbr;
            }
            set
            {
                this._Grant_Nbr = value;
            }
        }
    }
    
    /*
     *  Structure to add revenue line items
     *
     *      ___________________________________________________________
     *      | Field name    | Description                               |
     *      | -----------   | ----------------------------------------- |
     *      | ITEMNO_ACC    | Number of line item within accounting doc.|
     *      | GL_ACCOUNT    | Gl account number                         |
     *      | COMP_CODE     | Company code                              |
     *      | PSTNG_DATE    | Posting date in the document              |
     *      | DOC_TYPE      | Document type - WRGKZ                     |
     *      | AC_DOC_NO     | Accounting document number                |
     *      | FISC_YEAR     | Fiscal Year                               |
     *      | FIS_PERIOD    | Fiscal period                             |
     *      | STAT_CON      | Statistical indicator - TABKZ             |
     *      | REF_KEY_1     | Structured reference key for business part|
     *      | REF_KEY_2     | Structured reference key for business part|
     *      | REF_KEY_3     | Structured reference key for business part|
     *      | TAX_CODE      | Tax code                                  |
     *      | ACCT_KEY      | Account key                               |
     *      | TAXJURCODE    | Tax jurisdiction                          |
     *      | CSHDIS_IND    | Cash Discount Indicator                   |
     *      | ACCT_TYPE     | Account Type                              |
     *      | ALLOC_NMBR    | Assingment Number                         |
     *      | ITEM_TEXT     | Text                                      |
     *      | BUS_AREA      | Business Area                             |
     *      | COSTCENTER    | Cost Center                               |
     *      | PO_PR_QNT     | Quantity                                  |
     *      | PO_PR_UOM     | Order unit                                |
     *      | PO_PR_UOM_ISO | Order unit                                |
     *      | ORDERID       | Internal order number                     |
     *      | ASSET_NO      | Asset number                              |
     *      | SUB_NUMBER    | Asset subnumber                           |
     *      | ASVAL_DATE    | Value date                                |
     *      | MATERIAL      | Material number - MATNR                   |
     *      | QUANTITY      | Quantity                                  |
     *      | BASE_UOM      | Base unit of measure - MEINS              |
     *      | BASE_UOM_ISO  | Base unit of measure - MEINS              |
     *      | PLANT         | Plant - WERKS                             |
     *      | ORIG_GROUP    | Material origin group                     |
     *      | ORIG_MAT      | Material origin                           |
     *      | COST_OBJ      | Cost Object                               |
     *      | PROFIT_CTR    | Profit Center                             |
     *      | PART_PRCTR    | Partner Profit Center                     |
     *      | WBS_ELEMENT   | Work breakdown structure element (WBS eleme
     *      | NETWORK       | Network number for account assignment     |
     *      | ROUTING_NO    | Routing number of operations in the order |
     *      | ORDER_ITNO    | Order Item Number                         |
     *      | CMMT_ITEM     | Commitment Item                           |
     *      | FUNDS_CTR     | Funds Center                              |
     *      | FUND          | Fund                                      |
     *      | SALES_ORD     | Sales Document - VBELN_AU                 |
     *      | S_ORD_ITEM    | Sales Document Line Item - POSNR_AU       |
     *      | TRADE_ID      | Trading partner's business area - PARGB   |
     *      | VAL_AREA      | Valuation Area - BWKEY                    |
     *      | VAL_TYPE      | Valuation type - BWTAR                    |
     *      | OBJ_TYP_P     | Object: Internal Key Ref for Origin       |
     *      | OBJ_KEY_P     | Object: External Key for Origin (Act. Obj.|
     *      | OBJ_POS_P     | Object: Internal Reference to Origin      |
     *      | ITEM_CAT      | Item category in purchasing - PSTYP       |
     *      | DE_CRE_IND    | Debit/Credit indicator - SHKZG            |
     *      | MATL_TYPE     | Material type - MTART                     |
     *      | P_EL_PRCTR    | Partner element profit center - PPRCTR    |
     *      | COND_TYPE     | Condition type in the procurement process |
     *      | COND_ST_NO    | Condition step number in pricing procedure|
     *      | COND_COUNT    | Condition Counter                         |
     *      | FUNC_AREA     | Functional Area                           |
     *      | ENTRY_QNT     | Quantity                                  |
     *      | ENTRY_UOM     | Entry unit                                |
     *      | ENTRY_UOM_ISO | Entry Unit ISO Code                       |
     *      | ACTTYPE       | Activity type - LSTAR                     |
     *      | CO_BUSPROC    | Business process - Unit in the system     |
     *      | ACTIVITY      | Business process                          |
     *      | MATERIAL_EXTE | Material Number                           |
     *      | MATERIAL_GUID | GUID                                      |
     *      | MATERIAL_VERS | Version                                   |
     *      | FUNC_AREA_LON | Functional Area (long; 16 characters)     |
     *      | CMMT_ITEM_LON | Commitment Item (long 24 characters   )   |
     *      | GRANT_NBR     | Grant Number (long 20)                    |
     *      -----------------------------------------------------------
     */
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACGL03")]
    public class BAPIACGL03Table : System.Collections.CollectionBase, Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        
        // Start the Table
        public System.Type GetElementType() 
        {
            // Reports BAPIACGL03 as the row type, so code holding the table through ISAPType or
            // CollectionBase can learn what rows it takes without naming the class.
            return typeof(BAPIACGL03);
        }
        
        public object CreateNewRow() 
        {
            // Returns a new, empty row with all strings null and the three quantities at 0. The
            // row is not stored; pass it to Add or Insert to put it in the table.
            return new BAPIACGL03();
        }
        
        /// <summary>
        /// The getter casts the stored object to BAPIACGL03, and any index outside 0 to Count-1
        /// throws ArgumentOutOfRangeException, so for a table of three rows only 0, 1 and 2 work.
        /// This int indexer and the typed Add are what XmlSerializer needs to read and write the
        /// table as a list of BAPIACGL03 elements, so removing either breaks XML handling of the
        /// table.
        /// </summary>
        public BAPIACGL03 this[int index] 
        {
            get 
            {
                return ((BAPIACGL03)(List[index]));
            }
            set 
            {
                // Replaces the row at that index; CollectionBase rejects null with
                // ArgumentNullException.
                List[index] = value;
            }
        }
        
        /// <summary>
        /// Appends and returns the new row's index, which equals the old Count: adding to an empty
        /// table returns 0, then 1. The same row object may be added twice, giving two entries that
        /// share one instance, so a change made through one index shows at the other.
        /// </summary>
        public int Add(BAPIACGL03 value) 
        {
            return List.Add(value);
        }
        
        /// <summary>
        /// Index may run from 0 to Count. Count appends, while any lower index pushes the row at
        /// that position and every row after it up by one.
        /// </summary>
        public void Insert(int index, BAPIACGL03 value) 
        {
            List.Insert(index, value);
        }
        
        /// <summary>
        /// The search uses object equality, which for this row class is reference equality, so a
        /// separate row with the same field values returns -1. When duplicates exist, the first
        /// index is returned.
        /// </summary>
        public int IndexOf(BAPIACGL03 value) 
        {
            return List.IndexOf(value);
        }
        
        /// <summary>
        /// Uses the same reference match as IndexOf, so the result is true only when this exact
        /// instance is stored.
        /// </summary>
        public bool Contains(BAPIACGL03 value) 
        {
            return List.Contains(value);
        }
        
        /// <summary>
        /// Removes only the first entry of that instance; a row not in the table makes
        /// CollectionBase throw ArgumentException, and null throws ArgumentNullException.
        /// </summary>
        public void Remove(BAPIACGL03 value) 
        {
            List.Remove(value);
        }
        
        public void CopyTo(BAPIACGL03[] array, int index) 
        {
            // Copies rows in table order into array from position index onward; the array must
            // have room for Count rows from that point, otherwise an exception is thrown.
            List.CopyTo(array, index);
        }
    }
}
