/*
 * Carries one BAPIACTX01 record for XmlSerializer, each property passing through to a private
 * field and bound to an upper-case, unqualified element. Strings start null and are then left out
 * of the output. Tax_Rate is the only decimal and is always written, as 0 when unset. No property
 * validates, trims or converts its value.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    //ABAP structure: BAPIACTX01

    
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPIACTX01")]
    public class BAPIACTX01 : ISAPType
    {
	    #region Properties
	        /// <summary>
	        /// Itemno_Acc is text, so 1 and 0000000001 are different values and leading zeros
	        /// survive a round trip. No code here checks that item numbers within a table are
	        /// unique.
	        /// </summary>
	        private string _Itemno_Acc;
	        [XmlElement("ITEMNO_ACC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Itemno_Acc
	        {    
	            get
	            {
	                return _Itemno_Acc;
	            }
	            set
	            {
	                _Itemno_Acc = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Uses the same element name as Gl_Account on BAPIACPO00, but the classes are
	        /// unrelated, so values are never shared between them.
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
	        

	    
	        private string _Tax_Code;
	        [XmlElement("TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Tax_Code
	        {    
	            get
	            {
	                return _Tax_Code;
	            }
	            set
	            {
	                _Tax_Code = value;
	            }
	
	        }
	        

	    
	        private string _Acct_Key;
	        [XmlElement("ACCT_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Acct_Key
	        {    
	            get
	            {
	                return _Acct_Key;
	            }
	            set
	            {
	                _Acct_Key = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Taxjurcode, Taxjurcode_Deep and Taxjurcode_Level are independent strings, and none
	        /// is derived from or checked against the others.
	        /// </summary>
	        private string _Taxjurcode;
	        [XmlElement("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Taxjurcode
	        {    
	            get
	            {
	                return _Taxjurcode;
	            }
	            set
	            {
	                _Taxjurcode = value;
	            }
	
	        }
	        

	    
	        private string _Cond_Key;
	        [XmlElement("COND_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Cond_Key
	        {    
	            get
	            {
	                return _Cond_Key;
	            }
	            set
	            {
	                _Cond_Key = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Worked case: reading TAX_RATE with the text 19.000 stores 19.000m, which writes back
	        /// as 19.000. An empty TAX_RATE element fails to parse instead of becoming 0, and a
	        /// negative rate is accepted.
	        /// </summary>
	        private decimal _Tax_Rate;
	        [XmlElement("TAX_RATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public decimal Tax_Rate
	        {    
	            get
	            {
	                return _Tax_Rate;
	            }
	            set
	            {
	                _Tax_Rate = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Stored as text rather than DateTime, so the date is written exactly as supplied and
	        /// is never parsed or checked here.
	        /// </summary>
	        private string _Tax_Date;
	        [XmlElement("TAX_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Tax_Date
	        {    
	            get
	            {
	                return _Tax_Date;
	            }
	            set
	            {
	                _Tax_Date = value;
	            }
	
	        }
	        

	    
	        /// <summary>
	        /// Stat_Con, like the other strings, is sent only when non-null, and an empty string
	        /// still produces an empty element.
	        /// </summary>
	        private string _Stat_Con;
	        [XmlElement("STAT_CON", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Stat_Con
	        {    
	            get
	            {
	                return _Stat_Con;
	            }
	            set
	            {
	                _Stat_Con = value;
	            }
	
	        }
	        

	    
	        private string _Taxjurcode_Deep;
	        [XmlElement("TAXJURCODE_DEEP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Taxjurcode_Deep
	        {    
	            get
	            {
	                return _Taxjurcode_Deep;
	            }
	            set
	            {
	                _Taxjurcode_Deep = value;
	            }
	
	        }
	        

	    
	        private string _Taxjurcode_Level;
	        [XmlElement("TAXJURCODE_LEVEL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	        public string Taxjurcode_Level
	        {    
	            get
	            {
	                return _Taxjurcode_Level;
	            }
	            set
	            {
	                _Taxjurcode_Level = value;
	            }
	
	        }
	        

	    #endregion
    }
}
