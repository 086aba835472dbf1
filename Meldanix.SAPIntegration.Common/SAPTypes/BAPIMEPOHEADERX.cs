using System.Xml.Serialization;
using Meldanix.SAPIntegration.Common.SAPTypes;
/*------------------------------------------------------------------------
This object was auto-generated

Using the General Information From BAPIINFR
BAPI Name: BAPI_PO_CREATE1
Description: Create Purchase-Order Header

Release:

-------------------------------------------------------------------------*/
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Change-flag side of the purchase order header. It has one property per field of
    /// BAPIMEPOHEADER, with the same XmlElement names, and each field is a one-character flag.
    /// Adding, removing or renaming a field in one class needs the same change here to keep the two
    /// aligned.
    /// </summary>
    [System.Serializable()]
    [BAPIInformation(ABAPName = "BAPIMEPOHEADERX")]
    public class BAPIMEPOHEADERX : ISAPType
    {
        #region  Class Members
        //----------------------------------------
        private string _Po_Number; // Char      1/ 0   Purchasing Document Number                                                      
        private string _Comp_Code; // Char      1/ 0   Company Code                                                                    
        private string _Doc_Type; // Char      1/ 0   Purchasing Document Category                                                    
        private string _Delete_Ind; // Char      1/ 0   Deletion Indicator                                                              
        private string _Status; // Char      1/ 0   Document Status                                                                 
        private string _Creat_Date; // Char      1/ 0   Purchasing Document Order Date                                                  
        private string _Created_By; // Char      1/ 0   Purchasing Document Created By                                                  
        private string _Item_Intvl; // Char      1/ 0   Purchasing Document - Item interval                                             
        private string _Vendor; // Char      1/ 0   Vendor's account number                                                         
        private string _Langu; // Char      1/ 0   Supplying Vendor Language                                                       
        private string _Langu_Iso; // Char      1/ 0   ISO Language Code                                                               
        private string _Pmnttrms; // Char      1/ 0   Terms of Payment Key                                                            
        /// <summary>
        /// Every flag is a string, even where the matching value field is a decimal. A null flag is
        /// left out of the XML, while the value class always writes its decimals.
        /// </summary>
        private string _Dscnt1_To; // Char      1/ 0   Discount % 1 for Terms of Payment                                               
        private string _Dscnt2_To; // Char      1/ 0   Discount % 2 for Terms of Payment                                               
        private string _Dscnt3_To; // Char      1/ 0   Cash discount for billing document                                              
        private string _Dsct_Pct1; // Char      1/ 0   Cash discount percentage 1                                                      
        private string _Dsct_Pct2; // Char      1/ 0   Cash discount percentage 2                                                      
        private string _Purch_Org; // Char      1/ 0   Purchasing organization                                                         
        private string _Pur_Group; // Char      1/ 0   Purchasing group                                                                
        private string _Currency; // Char      1/ 0   Currency Key                                                                    
        private string _Currency_Iso; // Char      1/ 0   ISO currency code                                                               
        /// <summary>
        /// The exchange rate flag is a one-character string like the rest, unlike its 9/5 decimal
        /// counterpart in the value class.
        /// </summary>
        private string _Exch_Rate; // Char      1/ 0   Exchange rate                                                                   
        private string _Ex_Rate_Fx; // Char      1/ 0   Exchange Rate Is Fixed                                                          
        private string _Doc_Date; // Char      1/ 0   Document date                                                                   
        private string _Vper_Start; // Char      1/ 0   Validity start                                                                  
        private string _Vper_End; // Char      1/ 0   Validity End                                                                    
        private string _Warranty; // Char      1/ 0   Warranty lines in comment form                                                  
        private string _Quotation; // Char      1/ 0   Vendor's Quotation Number                                                       
        private string _Quot_Date; // Char      1/ 0   Vendor's Quotation Submission Date                                              
        private string _Ref_1; // Char      1/ 0   Purchasing Document Reference Number                                            
        private string _Sales_Pers; // Char      1/ 0   Vendor's Salesperson                                                            
        private string _Telephone; // Char      1/ 0   Vendor Telephone Number                                                        
        private string _Suppl_Vend; // Char      1/ 0   Supplying Vendor                                                               
        private string _Customer; // Char      1/ 0   Customer Number                                                                 
        private string _Agreement; // Char      1/ 0   ID Number for Contract Length Agreement                                         
        private string _Gr_Message; // Char      1/ 0   Goods Receipt Message                                                           
        private string _Suppl_Plnt; // Char      1/ 0   The Vendor''s (Supplying) Plant                                                  
        private string _Incoterms1; // Char      1/ 0   Incoterms Part 1                                                                
        private string _Incoterms2; // Char      1/ 0   Incoterms Part 2                                                                
        private string _Collect_No; // Char      1/ 0   Collective Number of Purchase Requisition                                       
        private string _Diff_Inv; // Char      1/ 0   Alternative payee in document                                                   
        private string _Our_Ref; // Char      1/ 0   Internal Reference Number                                                       
        private string _Logsystem; // Char      1/ 0   Logical System                                                                  
        private string _Subitemint; // Char      1/ 0   Item Number Interval for Sub-Items Generated on GR for Services                 
        /// <summary>
        /// This trailing note is cut off at the field width. That affects nothing at runtime.
        /// </summary>
        private string _Po_Rel_Ind; // Char      1/ 0   Indicator: Is the purchasing document subject to external release documentatio  
        private string _Rel_Status; // Char      1/ 0   Release status of the purchasing document                                       
        private string _Vat_Cntry; // Char      1/ 0   Purchasing: VAT Country (Alpha-2 code per ISO/DIS 3166 (1988-08-15))           
        private string _Vat_Cntry_Iso; // Char      1/ 0   ISO Country Code                                                                
        private string _Reason_Cancel; // Char      1/ 0   Purchasing Document Item Text                                                   
        private string _Reason_Code; // Char      1/ 0   Purchasing Reason-for-Cancellation Code                                         
        #endregion
        /// <summary>
        /// The public parameterless constructor is needed by XmlSerializer, as in the value class.
        /// </summary>
        public BAPIMEPOHEADERX() { }
        //-----------------------------------------------------------
        // Class Properties
        [XmlElement("PO_NUMBER")]
        public string Po_Number
        {
            get { return _Po_Number; }
            set { _Po_Number = value; }
        }
        // Class Properties
        [XmlElement("COMP_CODE")]
        public string Comp_Code
        {
            get { return _Comp_Code; }
            set { _Comp_Code = value; }
        }
        // Class Properties
        [XmlElement("DOC_TYPE")]
        public string Doc_Type
        {
            get { return _Doc_Type; }
            set { _Doc_Type = value; }
        }
        // Class Properties
        [XmlElement("DELETE_IND")]
        public string Delete_Ind
        {
            get { return _Delete_Ind; }
            set { _Delete_Ind = value; }
        }
        // Class Properties
        [XmlElement("STATUS")]
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        // Class Properties
        [XmlElement("CREAT_DATE")]
        public string Creat_Date
        {
            get { return _Creat_Date; }
            set { _Creat_Date = value; }
        }
        // Class Properties
        [XmlElement("CREATED_BY")]
        public string Created_By
        {
            get { return _Created_By; }
            set { _Created_By = value; }
        }
        // Class Properties
        [XmlElement("ITEM_INTVL")]
        public string Item_Intvl
        {
            get { return _Item_Intvl; }
            set { _Item_Intvl = value; }
        }
        // Class Properties
        [XmlElement("VENDOR")]
        public string Vendor
        {
            get { return _Vendor; }
            set { _Vendor = value; }
        }
        // Class Properties
        [XmlElement("LANGU")]
        public string Langu
        {
            get { return _Langu; }
            set { _Langu = value; }
        }
        // Class Properties
        [XmlElement("LANGU_ISO")]
        public string Langu_Iso
        {
            get { return _Langu_Iso; }
            set { _Langu_Iso = value; }
        }
        // Class Properties
        [XmlElement("PMNTTRMS")]
        public string Pmnttrms
        {
            get { return _Pmnttrms; }
            set { _Pmnttrms = value; }
        }
        // Class Properties
        [XmlElement("DSCNT1_TO")]
        public string Dscnt1_To
        {
            get { return _Dscnt1_To; }
            set { _Dscnt1_To = value; }
        }
        // Class Properties
        [XmlElement("DSCNT2_TO")]
        public string Dscnt2_To
        {
            get { return _Dscnt2_To; }
            set { _Dscnt2_To = value; }
        }
        // Class Properties
        [XmlElement("DSCNT3_TO")]
        public string Dscnt3_To
        {
            get { return _Dscnt3_To; }
            set { _Dscnt3_To = value; }
        }
        // Class Properties
        [XmlElement("DSCT_PCT1")]
        public string Dsct_Pct1
        {
            get { return _Dsct_Pct1; }
            set { _Dsct_Pct1 = value; }
        }
        // Class Properties
        [XmlElement("DSCT_PCT2")]
        public string Dsct_Pct2
        {
            get { return _Dsct_Pct2; }
            set { _Dsct_Pct2 = value; }
        }
        // Class Properties
        [XmlElement("PURCH_ORG")]
        public string Purch_Org
        {
            get { return _Purch_Org; }
            set { _Purch_Org = value; }
        }
        // Class Properties
        [XmlElement("PUR_GROUP")]
        public string Pur_Group
        {
            get { return _Pur_Group; }
            set { _Pur_Group = value; }
        }
        // Class Properties
        [XmlElement("CURRENCY")]
        public string Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }
        // Class Properties
        [XmlElement("CURRENCY_ISO")]
        public string Currency_Iso
        {
            get { return _Currency_Iso; }
            set { _Currency_Iso = value; }
        }
        // Class Properties
        [XmlElement("EXCH_RATE")]
        public string Exch_Rate
        {
            get { return _Exch_Rate; }
            set { _Exch_Rate = value; }
        }
        // Class Properties
        [XmlElement("EX_RATE_FX")]
        public string Ex_Rate_Fx
        {
            get { return _Ex_Rate_Fx; }
            set { _Ex_Rate_Fx = value; }
        }
        // Class Properties
        [XmlElement("DOC_DATE")]
        public string Doc_Date
        {
            get { return _Doc_Date; }
            set { _Doc_Date = value; }
        }
        // Class Properties
        [XmlElement("VPER_START")]
        public string Vper_Start
        {
            get { return _Vper_Start; }
            set { _Vper_Start = value; }
        }
        // Class Properties
        [XmlElement("VPER_END")]
        public string Vper_End
        {
            get { return _Vper_End; }
            set { _Vper_End = value; }
        }
        // Class Properties
        [XmlElement("WARRANTY")]
        public string Warranty
        {
            get { return _Warranty; }
            set { _Warranty = value; }
        }
        // Class Properties
        [XmlElement("QUOTATION")]
        public string Quotation
        {
            get { return _Quotation; }
            set { _Quotation = value; }
        }
        // Class Properties
        [XmlElement("QUOT_DATE")]
        public string Quot_Date
        {
            get { return _Quot_Date; }
            set { _Quot_Date = value; }
        }
        // Class Properties
        [XmlElement("REF_1")]
        public string Ref_1
        {
            get { return _Ref_1; }
            set { _Ref_1 = value; }
        }
        // Class Properties
        [XmlElement("SALES_PERS")]
        public string Sales_Pers
        {
            get { return _Sales_Pers; }
            set { _Sales_Pers = value; }
        }
        // Class Properties
        [XmlElement("TELEPHONE")]
        public string Telephone
        {
            get { return _Telephone; }
            set { _Telephone = value; }
        }
        // Class Properties
        [XmlElement("SUPPL_VEND")]
        public string Suppl_Vend
        {
            get { return _Suppl_Vend; }
            set { _Suppl_Vend = value; }
        }
        // Class Properties
        [XmlElement("CUSTOMER")]
        public string Customer
        {
            get { return _Customer; }
            set { _Customer = value; }
        }
        // Class Properties
        [XmlElement("AGREEMENT")]
        public string Agreement
        {
            get { return _Agreement; }
            set { _Agreement = value; }
        }
        // Class Properties
        [XmlElement("GR_MESSAGE")]
        public string Gr_Message
        {
            get { return _Gr_Message; }
            set { _Gr_Message = value; }
        }
        // Class Properties
        [XmlElement("SUPPL_PLNT")]
        public string Suppl_Plnt
        {
            get { return _Suppl_Plnt; }
            set { _Suppl_Plnt = value; }
        }
        // Class Properties
        [XmlElement("INCOTERMS1")]
        public string Incoterms1
        {
            get { return _Incoterms1; }
            set { _Incoterms1 = value; }
        }
        // Class Properties
        [XmlElement("INCOTERMS2")]
        public string Incoterms2
        {
            get { return _Incoterms2; }
            set { _Incoterms2 = value; }
        }
        // Class Properties
        [XmlElement("COLLECT_NO")]
        public string Collect_No
        {
            get { return _Collect_No; }
            set { _Collect_No = value; }
        }
        // Class Properties
        [XmlElement("DIFF_INV")]
        public string Diff_Inv
        {
            get { return _Diff_Inv; }
            set { _Diff_Inv = value; }
        }
        // Class Properties
        [XmlElement("OUR_REF")]
        public string Our_Ref
        {
            get { return _Our_Ref; }
            set { _Our_Ref = value; }
        }
        // Class Properties
        [XmlElement("LOGSYSTEM")]
        public string Logsystem
        {
            get { return _Logsystem; }
            set { _Logsystem = value; }
        }
        // Class Properties
        [XmlElement("SUBITEMINT")]
        public string Subitemint
        {
            get { return _Subitemint; }
            set { _Subitemint = value; }
        }
        // Class Properties
        [XmlElement("PO_REL_IND")]
        public string Po_Rel_Ind
        {
            get { return _Po_Rel_Ind; }
            set { _Po_Rel_Ind = value; }
        }
        // Class Properties
        [XmlElement("REL_STATUS")]
        public string Rel_Status
        {
            get { return _Rel_Status; }
            set { _Rel_Status = value; }
        }
        // Class Properties
        [XmlElement("VAT_CNTRY")]
        public string Vat_Cntry
        {
            get { return _Vat_Cntry; }
            set { _Vat_Cntry = value; }
        }
        // Class Properties
        [XmlElement("VAT_CNTRY_ISO")]
        public string Vat_Cntry_Iso
        {
            get { return _Vat_Cntry_Iso; }
            set { _Vat_Cntry_Iso = value; }
        }
        // Class Properties
        [XmlElement("REASON_CANCEL")]
        public string Reason_Cancel
        {
            get { return _Reason_Cancel; }
            set { _Reason_Cancel = value; }
        }
        // Class Properties
        [XmlElement("REASON_CODE")]
        public string Reason_Code
        {
            get { return _Reason_Code; }
            set { _Reason_Code = value; }
        }
    }	// End Class MEPOHEADERX
}	//End Namespace
