/*
 * Defines data holders that XmlSerializer and runtime serialization can read and write, for four
 * record shapes, each tagged with BAPIInformation naming an ABAP structure, plus one typed list
 * class per shape. Each row class is a flat set of public properties over private fields.
 * XmlElement maps every property to the upper-case field name, so the XML elements carry exactly
 * those names. Each Table class derives from CollectionBase and keeps its rows in the inherited
 * List. Its GetElementType and CreateNewRow let code that holds only the ISAPType learn the row
 * type and get a blank row to fill and then Add. The account record comes in two shapes:
 * BAPIMEPOACCOUNT, which has decimal amounts, and BAPIMEPOACCOUNTX, whose members are all strings.
 */
using System;
using System.Xml.Serialization;
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    #region BAPIMEDCM_ALLVERSIONS
    /// <summary>
    /// Serializable version of BAPIMEDCM_ALLVERSIONS
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEDCM_ALLVERSIONS")]
    [Serializable]
    public class BAPIMEDCM_ALLVERSIONS : ISAPType
    {
        #region Properties
        /// <summary>
        /// Every property in this class is a bare get/set pair over its own private field, with no
        /// checks, so any string, including null or empty, is stored exactly as given. String
        /// fields start null, and XmlSerializer leaves out elements whose value is null. A row from
        /// CreateNewRow that was only partly filled therefore writes just the elements that were
        /// set.
        /// </summary>
        [XmlElement("DOC_TYPE")]
        public string Doc_Type
        {
            get { return _Doc_Type; }
            set { _Doc_Type = value; }
        }
        [XmlElement("DOC_NUMBER")]
        public string Doc_Number
        {
            get { return _Doc_Number; }
            set { _Doc_Number = value; }
        }
        [XmlElement("ITEM_NUMBER")]
        public string Item_Number
        {
            get { return _Item_Number; }
            set { _Item_Number = value; }
        }
        [XmlElement("VERSION")]
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        [XmlElement("CREATED_BY")]
        public string Created_By
        {
            get { return _Created_By; }
            set { _Created_By = value; }
        }
        /// <summary>
        /// Cr_On, Rec_Time and the release and post dates and times are held as strings, not
        /// DateTime, so their text passes through serialization unchanged and no format is parsed
        /// or checked here.
        /// </summary>
        [XmlElement("CR_ON")]
        public string Cr_On
        {
            get { return _Cr_On; }
            set { _Cr_On = value; }
        }
        [XmlElement("REC_TIME")]
        public string Rec_Time
        {
            get { return _Rec_Time; }
            set { _Rec_Time = value; }
        }
        [XmlElement("RELEASED_BY")]
        public string Released_By
        {
            get { return _Released_By; }
            set { _Released_By = value; }
        }
        [XmlElement("RELEASE_DATE")]
        public string Release_Date
        {
            get { return _Release_Date; }
            set { _Release_Date = value; }
        }
        [XmlElement("RELEASE_TIME")]
        public string Release_Time
        {
            get { return _Release_Time; }
            set { _Release_Time = value; }
        }
        [XmlElement("RELEASEBY_PUR")]
        public string Releaseby_Pur
        {
            get { return _Releaseby_Pur; }
            set { _Releaseby_Pur = value; }
        }
        [XmlElement("RELEASEDATE_PUR")]
        public string Releasedate_Pur
        {
            get { return _Releasedate_Pur; }
            set { _Releasedate_Pur = value; }
        }
        [XmlElement("RELEASETIME_PUR")]
        public string Releasetime_Pur
        {
            get { return _Releasetime_Pur; }
            set { _Releasetime_Pur = value; }
        }
        /// <summary>
        /// Reason and Description are free strings with no length limit enforced in this class; any
        /// bound the receiving structure has is not checked before serialization.
        /// </summary>
        [XmlElement("REASON")]
        public string Reason
        {
            get { return _Reason; }
            set { _Reason = value; }
        }
        [XmlElement("DESCRIPTION")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        [XmlElement("REQ_BY_EXT")]
        public string Req_By_Ext
        {
            get { return _Req_By_Ext; }
            set { _Req_By_Ext = value; }
        }
        [XmlElement("REQ_BY")]
        public string Req_By
        {
            get { return _Req_By; }
            set { _Req_By = value; }
        }
        /// <summary>
        /// Net_Value and Value_Changed are the only decimal members of this class. A decimal cannot
        /// be null, so both start at 0 and are always written by XmlSerializer. A row whose amount
        /// was never set looks the same in XML as one whose amount was set to zero.
        /// </summary>
        [XmlElement("NET_VALUE")]
        public decimal Net_Value
        {
            get { return _Net_Value; }
            set { _Net_Value = value; }
        }
        [XmlElement("VALUE_CHANGED")]
        public decimal Value_Changed
        {
            get { return _Value_Changed; }
            set { _Value_Changed = value; }
        }
        /// <summary>
        /// Currency and Currency_Iso are separate strings; nothing here keeps them consistent with
        /// each other or with the two amounts above.
        /// </summary>
        [XmlElement("CURRENCY")]
        public string Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }
        [XmlElement("CURRENCY_ISO")]
        public string Currency_Iso
        {
            get { return _Currency_Iso; }
            set { _Currency_Iso = value; }
        }
        [XmlElement("POST_DATE")]
        public string Post_Date
        {
            get { return _Post_Date; }
            set { _Post_Date = value; }
        }
        /// <summary>
        /// Completed, Status and Delete_Ind are strings rather than bool, so whatever flag text the
        /// caller sets is passed through as is, and an unset flag is null and left out of the XML.
        /// </summary>
        [XmlElement("COMPLETED")]
        public string Completed
        {
            get { return _Completed; }
            set { _Completed = value; }
        }
        [XmlElement("STATUS")]
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        [XmlElement("DELETE_IND")]
        public string Delete_Ind
        {
            get { return _Delete_Ind; }
            set { _Delete_Ind = value; }
        }
        [XmlElement("STATUS_DOC_OLD")]
        public string Status_Doc_Old
        {
            get { return _Status_Doc_Old; }
            set { _Status_Doc_Old = value; }
        }
        #endregion
        #region Member Variables
        /// <summary>
        /// One backing field per property, named as the property with a leading underscore. Each
        /// accessor reads or writes its field directly, so a field's type must match its property's
        /// type.
        /// </summary>
        private string _Doc_Type;
        private string _Doc_Number;
        private string _Item_Number;
        private string _Version;
        private string _Created_By;
        private string _Cr_On;
        private string _Rec_Time;
        private string _Released_By;
        private string _Release_Date;
        private string _Release_Time;
        private string _Releaseby_Pur;
        private string _Releasedate_Pur;
        private string _Releasetime_Pur;
        private string _Reason;
        private string _Description;
        private string _Req_By_Ext;
        private string _Req_By;
        private decimal _Net_Value;
        private decimal _Value_Changed;
        private string _Currency;
        private string _Currency_Iso;
        private string _Post_Date;
        private string _Completed;
        private string _Status;
        private string _Delete_Ind;
        private string _Status_Doc_Old;
        #endregion
    }
    #endregion
    #region BAPIMEDCM_ALLVERSIONS Table
    /// <summary>
    /// Serializable collection of BAPIMEDCM_ALLVERSIONS
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEDCM_ALLVERSIONS")]
    [Serializable]
    public class BAPIMEDCM_ALLVERSIONSTable : System.Collections.CollectionBase, ISAPType
    {
        #region ISAPType Members
        /// <summary>
        /// Reports the row type this table holds. It is the same class that CreateNewRow builds and
        /// that the indexer casts to, so all three must change together if the row type changes.
        /// </summary>
        public Type GetElementType()
        {
            return typeof(BAPIMEDCM_ALLVERSIONS);
        }
        /// <summary>
        /// Returns a new blank row typed as object; it is not placed in the table, so the caller
        /// must fill it and pass it to Add or Insert.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPIMEDCM_ALLVERSIONS();
        }
        #endregion
        #region Indexer
        /// <summary>
        /// Retrieves or inserts a BAPIMEDCM_ALLVERSIONS based on a zero-based index
        /// </summary>
        public BAPIMEDCM_ALLVERSIONS this[int index]
        {
            get
            {
                // The inherited List stores object, so the cast restores the row type. The typed
                // Add, Insert and setter admit only BAPIMEDCM_ALLVERSIONS, so for rows stored
                // through them the cast holds. An index below 0 or at or past Count throws
                // ArgumentOutOfRangeException.
                return (BAPIMEDCM_ALLVERSIONS)List[index];
            }
            set
            {
                // Replaces the row at an existing index and never grows the list, so setting at
                // Count throws. Going through List runs CollectionBase's validation, which rejects
                // null with ArgumentNullException.
                List[index] = value;
            }
        }
        #endregion
        #region List Methods
        /// <summary>
        /// Adds a BAPIMEDCM_ALLVERSIONS to the end of the list
        /// <param name="value">The BAPIMEDCM_ALLVERSIONS to add</param>
        /// <returns>The index of the added object</returns>
        /// </summary>
        public int Add(BAPIMEDCM_ALLVERSIONS value)
        {
            // List.Add appends and returns the new zero-based index, which equals Count before the
            // call; for example, adding to a table of 3 rows returns 3. Null is rejected by
            // CollectionBase validation. The same object may be added twice, giving two entries
            // that refer to one row.
            return(List.Add(value));
        }
        /// <summary>
        /// Inserts a BAPIMEDCM_ALLVERSIONS into a given location
        /// <param name="index">The index to insert the object</param>
        /// <param name="value">The BAPIMEDCM_ALLVERSIONS to insert</param>
        /// </summary>
        public void Insert(int index, BAPIMEDCM_ALLVERSIONS value)
        {
            // The index may run from 0 to Count inclusive; inserting at Count appends, and rows at
            // or after the index shift up by one. For example, inserting at 1 into [a, b] gives
            // [a, new, b]. An index outside that range throws ArgumentOutOfRangeException.
            List.Insert(index, value);
        }
        /// <summary>
        /// Returns the index of a spcified BAPIMEDCM_ALLVERSIONS
        /// </summary>
        /// <param name="value">The BAPIMEDCM_ALLVERSIONS</param>
        /// <returns>The zero-based index of the BAPIMEDCM_ALLVERSIONS</returns>
        public int IndexOf(BAPIMEDCM_ALLVERSIONS value)
        {
            // The row class does not override Equals, so the search compares references: another
            // object with identical field values is not found and -1 is returned. When one object
            // was added twice, the lower index is returned.
            return List.IndexOf(value);
        }
        /// <summary>
        /// Returns whether the specified BAPIMEDCM_ALLVERSIONS is in the collection
        /// </summary>
        /// <param name="value">The BAPIMEDCM_ALLVERSIONS</param>
        /// <returns>True if the BAPIMEDCM_ALLVERSIONS is in the collection</returns>
        public bool Contains(BAPIMEDCM_ALLVERSIONS value)
        {
            // Uses the same reference comparison as IndexOf, so this is true only when this exact
            // object is in the table.
            return List.Contains(value);
        }
        /// <summary>
        /// Removes the specified BAPIMEDCM_ALLVERSIONS
        /// </summary>
        /// <param name="value">The BAPIMEDCM_ALLVERSIONS to remove</param>
        public void Remove(BAPIMEDCM_ALLVERSIONS value)
        {
            // Removes only the first entry that refers to this object. CollectionBase throws
            // ArgumentException when the object is not in the list, so check Contains first where
            // absence is possible.
            List.Remove(value);
        }
        /// <summary>
        /// Copies the collection to a typed array
        /// </summary>
        /// <param name="array">An array of BAPIMEDCM_ALLVERSIONS</param>
        /// <param name="index">The index to start copying to</param>
        public void CopyTo(BAPIMEDCM_ALLVERSIONS[] array, int index)
        {
            // Copies rows in list order into the array from the given index. The array must have
            // room for Count elements from that position, or the call throws; a null array throws
            // ArgumentNullException.
            List.CopyTo(array, index);
        }
        #endregion
    }
    #endregion
    #region BAPIMEPOACCOUNT
    /// <summary>
    /// Serializable version of BAPIMEPOACCOUNT
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEPOACCOUNT")]
    [Serializable]
    public class BAPIMEPOACCOUNT : ISAPType
    {
        #region Properties
        /// <summary>
        /// Uses the same pattern as the class above. Po_Item and Serial_No lead this class, the
        /// profit segment class and the X class alike, so they are the columns a row of those
        /// classes shares with a row of this one.
        /// </summary>
        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get { return _Po_Item; }
            set { _Po_Item = value; }
        }
        [XmlElement("SERIAL_NO")]
        public string Serial_No
        {
            get { return _Serial_No; }
            set { _Serial_No = value; }
        }
        [XmlElement("DELETE_IND")]
        public string Delete_Ind
        {
            get { return _Delete_Ind; }
            set { _Delete_Ind = value; }
        }
        /// <summary>
        /// Creat_Date and Ref_Date are kept as strings and are passed through without parsing.
        /// </summary>
        [XmlElement("CREAT_DATE")]
        public string Creat_Date
        {
            get { return _Creat_Date; }
            set { _Creat_Date = value; }
        }
        /// <summary>
        /// Quantity, Distr_Perc, Net_Value and Nond_Itax are the four decimal members here. They
        /// default to 0 and are always serialized, unlike the string members, which are dropped
        /// while null. BAPIMEPOACCOUNTX declares the same four names as strings, so values copied
        /// between the two classes need an explicit conversion.
        /// </summary>
        [XmlElement("QUANTITY")]
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        [XmlElement("DISTR_PERC")]
        public decimal Distr_Perc
        {
            get { return _Distr_Perc; }
            set { _Distr_Perc = value; }
        }
        [XmlElement("NET_VALUE")]
        public decimal Net_Value
        {
            get { return _Net_Value; }
            set { _Net_Value = value; }
        }
        /// <summary>
        /// The account assignment columns from Gl_Account through Grant_Nbr are all plain strings;
        /// they are not checked against one another, so a row can carry any mix of them set or
        /// null.
        /// </summary>
        [XmlElement("GL_ACCOUNT")]
        public string Gl_Account
        {
            get { return _Gl_Account; }
            set { _Gl_Account = value; }
        }
        [XmlElement("BUS_AREA")]
        public string Bus_Area
        {
            get { return _Bus_Area; }
            set { _Bus_Area = value; }
        }
        [XmlElement("COSTCENTER")]
        public string Costcenter
        {
            get { return _Costcenter; }
            set { _Costcenter = value; }
        }
        [XmlElement("SD_DOC")]
        public string Sd_Doc
        {
            get { return _Sd_Doc; }
            set { _Sd_Doc = value; }
        }
        [XmlElement("ITM_NUMBER")]
        public string Itm_Number
        {
            get { return _Itm_Number; }
            set { _Itm_Number = value; }
        }
        [XmlElement("SCHED_LINE")]
        public string Sched_Line
        {
            get { return _Sched_Line; }
            set { _Sched_Line = value; }
        }
        [XmlElement("ASSET_NO")]
        public string Asset_No
        {
            get { return _Asset_No; }
            set { _Asset_No = value; }
        }
        [XmlElement("SUB_NUMBER")]
        public string Sub_Number
        {
            get { return _Sub_Number; }
            set { _Sub_Number = value; }
        }
        [XmlElement("ORDERID")]
        public string Orderid
        {
            get { return _Orderid; }
            set { _Orderid = value; }
        }
        [XmlElement("GR_RCPT")]
        public string Gr_Rcpt
        {
            get { return _Gr_Rcpt; }
            set { _Gr_Rcpt = value; }
        }
        [XmlElement("UNLOAD_PT")]
        public string Unload_Pt
        {
            get { return _Unload_Pt; }
            set { _Unload_Pt = value; }
        }
        [XmlElement("CO_AREA")]
        public string Co_Area
        {
            get { return _Co_Area; }
            set { _Co_Area = value; }
        }
        [XmlElement("COSTOBJECT")]
        public string Costobject
        {
            get { return _Costobject; }
            set { _Costobject = value; }
        }
        [XmlElement("PROFIT_CTR")]
        public string Profit_Ctr
        {
            get { return _Profit_Ctr; }
            set { _Profit_Ctr = value; }
        }
        [XmlElement("WBS_ELEMENT")]
        public string Wbs_Element
        {
            get { return _Wbs_Element; }
            set { _Wbs_Element = value; }
        }
        [XmlElement("NETWORK")]
        public string Network
        {
            get { return _Network; }
            set { _Network = value; }
        }
        [XmlElement("RL_EST_KEY")]
        public string Rl_Est_Key
        {
            get { return _Rl_Est_Key; }
            set { _Rl_Est_Key = value; }
        }
        [XmlElement("PART_ACCT")]
        public string Part_Acct
        {
            get { return _Part_Acct; }
            set { _Part_Acct = value; }
        }
        [XmlElement("CMMT_ITEM")]
        public string Cmmt_Item
        {
            get { return _Cmmt_Item; }
            set { _Cmmt_Item = value; }
        }
        [XmlElement("REC_IND")]
        public string Rec_Ind
        {
            get { return _Rec_Ind; }
            set { _Rec_Ind = value; }
        }
        [XmlElement("FUNDS_CTR")]
        public string Funds_Ctr
        {
            get { return _Funds_Ctr; }
            set { _Funds_Ctr = value; }
        }
        [XmlElement("FUND")]
        public string Fund
        {
            get { return _Fund; }
            set { _Fund = value; }
        }
        [XmlElement("FUNC_AREA")]
        public string Func_Area
        {
            get { return _Func_Area; }
            set { _Func_Area = value; }
        }
        [XmlElement("REF_DATE")]
        public string Ref_Date
        {
            get { return _Ref_Date; }
            set { _Ref_Date = value; }
        }
        [XmlElement("TAX_CODE")]
        public string Tax_Code
        {
            get { return _Tax_Code; }
            set { _Tax_Code = value; }
        }
        [XmlElement("TAXJURCODE")]
        public string Taxjurcode
        {
            get { return _Taxjurcode; }
            set { _Taxjurcode = value; }
        }
        [XmlElement("NOND_ITAX")]
        public decimal Nond_Itax
        {
            get { return _Nond_Itax; }
            set { _Nond_Itax = value; }
        }
        [XmlElement("ACTTYPE")]
        public string Acttype
        {
            get { return _Acttype; }
            set { _Acttype = value; }
        }
        [XmlElement("CO_BUSPROC")]
        public string Co_Busproc
        {
            get { return _Co_Busproc; }
            set { _Co_Busproc = value; }
        }
        [XmlElement("RES_DOC")]
        public string Res_Doc
        {
            get { return _Res_Doc; }
            set { _Res_Doc = value; }
        }
        [XmlElement("RES_ITEM")]
        public string Res_Item
        {
            get { return _Res_Item; }
            set { _Res_Item = value; }
        }
        [XmlElement("ACTIVITY")]
        public string Activity
        {
            get { return _Activity; }
            set { _Activity = value; }
        }
        [XmlElement("GRANT_NBR")]
        public string Grant_Nbr
        {
            get { return _Grant_Nbr; }
            set { _Grant_Nbr = value; }
        }
        /// <summary>
        /// Cmmt_Item_Long and Func_Area_Long have no counterpart in BAPIMEPOACCOUNTX, whose members
        /// end at Grant_Nbr. Code that copies between the two classes by property name finds no
        /// match for these two.
        /// </summary>
        [XmlElement("CMMT_ITEM_LONG")]
        public string Cmmt_Item_Long
        {
            get { return _Cmmt_Item_Long; }
            set { _Cmmt_Item_Long = value; }
        }
        [XmlElement("FUNC_AREA_LONG")]
        public string Func_Area_Long
        {
            get { return _Func_Area_Long; }
            set { _Func_Area_Long = value; }
        }
        #endregion
        #region Member Variables
        /// <summary>
        /// Each field is touched only by its own property. The decimal fields keep the value 0 and
        /// the string fields null until a setter runs.
        /// </summary>
        private string _Po_Item;
        private string _Serial_No;
        private string _Delete_Ind;
        private string _Creat_Date;
        private decimal _Quantity;
        private decimal _Distr_Perc;
        private decimal _Net_Value;
        private string _Gl_Account;
        private string _Bus_Area;
        private string _Costcenter;
        private string _Sd_Doc;
        private string _Itm_Number;
        private string _Sched_Line;
        private string _Asset_No;
        private string _Sub_Number;
        private string _Orderid;
        private string _Gr_Rcpt;
        private string _Unload_Pt;
        private string _Co_Area;
        private string _Costobject;
        private string _Profit_Ctr;
        private string _Wbs_Element;
        private string _Network;
        private string _Rl_Est_Key;
        private string _Part_Acct;
        private string _Cmmt_Item;
        private string _Rec_Ind;
        private string _Funds_Ctr;
        private string _Fund;
        private string _Func_Area;
        private string _Ref_Date;
        private string _Tax_Code;
        private string _Taxjurcode;
        private decimal _Nond_Itax;
        private string _Acttype;
        private string _Co_Busproc;
        private string _Res_Doc;
        private string _Res_Item;
        private string _Activity;
        private string _Grant_Nbr;
        private string _Cmmt_Item_Long;
        private string _Func_Area_Long;
        #endregion
    }
    #endregion
    #region BAPIMEPOACCOUNTPROFITSEGMENT
    /// <summary>
    /// Serializable version of BAPIMEPOACCOUNTPROFITSEGMENT
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEPOACCOUNTPROFITSEGMENT")]
    [Serializable]
    public class BAPIMEPOACCOUNTPROFITSEGMENT : ISAPType
    {
        #region Properties
        /// <summary>
        /// A row of this class holds one Fieldname and its Value under a Po_Item and Serial_No.
        /// Several rows can share the same Po_Item and Serial_No while differing in Fieldname, and
        /// the table below keeps them as separate entries.
        /// </summary>
        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get { return _Po_Item; }
            set { _Po_Item = value; }
        }
        [XmlElement("SERIAL_NO")]
        public string Serial_No
        {
            get { return _Serial_No; }
            set { _Serial_No = value; }
        }
        [XmlElement("FIELDNAME")]
        public string Fieldname
        {
            get { return _Fieldname; }
            set { _Fieldname = value; }
        }
        /// <summary>
        /// Inside this setter, value is the C# keyword for the incoming argument, not this
        /// property, so the assignment stores the argument in _Value. The content is a string
        /// whatever field Fieldname names, and nothing here converts or checks it.
        /// </summary>
        [XmlElement("VALUE")]
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        #endregion
        #region Member Variables
        /// <summary>
        /// All four fields start null, so a blank row from CreateNewRow serializes with none of
        /// these elements.
        /// </summary>
        private string _Po_Item;
        private string _Serial_No;
        private string _Fieldname;
        private string _Value;
        #endregion
    }
    #endregion
    #region BAPIMEPOACCOUNTPROFITSEGMENT Table
    /// <summary>
    /// Serializable collection of BAPIMEPOACCOUNTPROFITSEGMENT
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEPOACCOUNTPROFITSEGMENT")]
    [Serializable]
    public class BAPIMEPOACCOUNTPROFITSEGMENTTable : System.Collections.CollectionBase, ISAPType
    {
        #region ISAPType Members
        /// <summary>
        /// Pairs with CreateNewRow and the indexer cast; all three name
        /// BAPIMEPOACCOUNTPROFITSEGMENT and must stay in step.
        /// </summary>
        public Type GetElementType()
        {
            return typeof(BAPIMEPOACCOUNTPROFITSEGMENT);
        }
        public object CreateNewRow()
        {
            // Builds an unattached blank row; it joins the table only through Add or Insert.
            return new BAPIMEPOACCOUNTPROFITSEGMENT();
        }
        #endregion
        #region Indexer
        /// <summary>
        /// Retrieves or inserts a BAPIMEPOACCOUNTPROFITSEGMENT based on a zero-based index
        /// </summary>
        public BAPIMEPOACCOUNTPROFITSEGMENT this[int index]
        {
            get
            {
                // Casts back from object. An index outside 0 to Count minus 1 throws
                // ArgumentOutOfRangeException, so loop up to Count rather than a fixed size.
                return (BAPIMEPOACCOUNTPROFITSEGMENT)List[index];
            }
            set
            {
                // Overwrites an existing slot only; null is rejected by CollectionBase validation.
                List[index] = value;
            }
        }
        #endregion
        #region List Methods
        /// <summary>
        /// Adds a BAPIMEPOACCOUNTPROFITSEGMENT to the end of the list
        /// <param name="value">The BAPIMEPOACCOUNTPROFITSEGMENT to add</param>
        /// <returns>The index of the added object</returns>
        /// </summary>
        public int Add(BAPIMEPOACCOUNTPROFITSEGMENT value)
        {
            // Returns where the row landed; the first Add on an empty table returns 0.
            return(List.Add(value));
        }
        /// <summary>
        /// Inserts a BAPIMEPOACCOUNTPROFITSEGMENT into a given location
        /// <param name="index">The index to insert the object</param>
        /// <param name="value">The BAPIMEPOACCOUNTPROFITSEGMENT to insert</param>
        /// </summary>
        public void Insert(int index, BAPIMEPOACCOUNTPROFITSEGMENT value)
        {
            // Shifts later rows up by one; an index of Count appends, and anything greater throws.
            List.Insert(index, value);
        }
        /// <summary>
        /// Returns the index of a spcified BAPIMEPOACCOUNTPROFITSEGMENT
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNTPROFITSEGMENT</param>
        /// <returns>The zero-based index of the BAPIMEPOACCOUNTPROFITSEGMENT</returns>
        public int IndexOf(BAPIMEPOACCOUNTPROFITSEGMENT value)
        {
            // Compares references, as in the other tables: two rows with the same Fieldname and
            // Value are still distinct entries, and each is found only by its own object.
            return List.IndexOf(value);
        }
        /// <summary>
        /// Returns whether the specified BAPIMEPOACCOUNTPROFITSEGMENT is in the collection
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNTPROFITSEGMENT</param>
        /// <returns>True if the BAPIMEPOACCOUNTPROFITSEGMENT is in the collection</returns>
        public bool Contains(BAPIMEPOACCOUNTPROFITSEGMENT value)
        {
            // True only for this exact object, not for an equal-looking copy.
            return List.Contains(value);
        }
        /// <summary>
        /// Removes the specified BAPIMEPOACCOUNTPROFITSEGMENT
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNTPROFITSEGMENT to remove</param>
        public void Remove(BAPIMEPOACCOUNTPROFITSEGMENT value)
        {
            // Throws ArgumentException if the object is not present, and removes only its first
            // occurrence.
            List.Remove(value);
        }
        /// <summary>
        /// Copies the collection to a typed array
        /// </summary>
        /// <param name="array">An array of BAPIMEPOACCOUNTPROFITSEGMENT</param>
        /// <param name="index">The index to start copying to</param>
        public void CopyTo(BAPIMEPOACCOUNTPROFITSEGMENT[] array, int index)
        {
            // The target array needs room for Count rows from index onward.
            List.CopyTo(array, index);
        }
        #endregion
    }
    #endregion
    #region BAPIMEPOACCOUNT Table
    /// <summary>
    /// Serializable collection of BAPIMEPOACCOUNT
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEPOACCOUNT")]
    [Serializable]
    public class BAPIMEPOACCOUNTTable : System.Collections.CollectionBase, ISAPType
    {
        #region ISAPType Members
        /// <summary>
        /// This table holds BAPIMEPOACCOUNT, the row with decimal amounts, not BAPIMEPOACCOUNTX,
        /// which has its own table below.
        /// </summary>
        public Type GetElementType()
        {
            return typeof(BAPIMEPOACCOUNT);
        }
        public object CreateNewRow()
        {
            // Every member of the blank row is null except the four decimals, which are 0.
            return new BAPIMEPOACCOUNT();
        }
        #endregion
        #region Indexer
        /// <summary>
        /// Retrieves or inserts a BAPIMEPOACCOUNT based on a zero-based index
        /// </summary>
        public BAPIMEPOACCOUNT this[int index]
        {
            get
            {
                // The cast holds for rows stored through the typed members; an out-of-range index
                // throws ArgumentOutOfRangeException.
                return (BAPIMEPOACCOUNT)List[index];
            }
            set
            {
                // Replaces in place without changing Count; null is rejected.
                List[index] = value;
            }
        }
        #endregion
        #region List Methods
        /// <summary>
        /// Adds a BAPIMEPOACCOUNT to the end of the list
        /// <param name="value">The BAPIMEPOACCOUNT to add</param>
        /// <returns>The index of the added object</returns>
        /// </summary>
        public int Add(BAPIMEPOACCOUNT value)
        {
            // Returns Count as it was before the append, for example 0 on an empty table.
            return(List.Add(value));
        }
        /// <summary>
        /// Inserts a BAPIMEPOACCOUNT into a given location
        /// <param name="index">The index to insert the object</param>
        /// <param name="value">The BAPIMEPOACCOUNT to insert</param>
        /// </summary>
        public void Insert(int index, BAPIMEPOACCOUNT value)
        {
            // Index must be between 0 and Count; later rows move up one place.
            List.Insert(index, value);
        }
        /// <summary>
        /// Returns the index of a spcified BAPIMEPOACCOUNT
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNT</param>
        /// <returns>The zero-based index of the BAPIMEPOACCOUNT</returns>
        public int IndexOf(BAPIMEPOACCOUNT value)
        {
            // Returns -1 when this object is absent; equal field values in another object do not
            // count.
            return List.IndexOf(value);
        }
        /// <summary>
        /// Returns whether the specified BAPIMEPOACCOUNT is in the collection
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNT</param>
        /// <returns>True if the BAPIMEPOACCOUNT is in the collection</returns>
        public bool Contains(BAPIMEPOACCOUNT value)
        {
            // Matches by reference, like IndexOf.
            return List.Contains(value);
        }
        /// <summary>
        /// Removes the specified BAPIMEPOACCOUNT
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNT to remove</param>
        public void Remove(BAPIMEPOACCOUNT value)
        {
            // Throws ArgumentException when the row is absent; a row added twice needs two calls.
            List.Remove(value);
        }
        /// <summary>
        /// Copies the collection to a typed array
        /// </summary>
        /// <param name="array">An array of BAPIMEPOACCOUNT</param>
        /// <param name="index">The index to start copying to</param>
        public void CopyTo(BAPIMEPOACCOUNT[] array, int index)
        {
            // Copies in list order; the array must be long enough from index on.
            List.CopyTo(array, index);
        }
        #endregion
    }
    #endregion
    #region BAPIMEPOACCOUNTX
    /// <summary>
    /// Serializable version of BAPIMEPOACCOUNTX
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEPOACCOUNTX")]
    [Serializable]
    public class BAPIMEPOACCOUNTX : ISAPType
    {
        #region Properties
        /// <summary>
        /// Matches BAPIMEPOACCOUNT member for member from Delete_Ind to Grant_Nbr. It also declares
        /// Po_Itemx and Serial_Nox right after Po_Item and Serial_No, and it has no Cmmt_Item_Long
        /// or Func_Area_Long.
        /// </summary>
        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get { return _Po_Item; }
            set { _Po_Item = value; }
        }
        [XmlElement("SERIAL_NO")]
        public string Serial_No
        {
            get { return _Serial_No; }
            set { _Serial_No = value; }
        }
        /// <summary>
        /// Po_Itemx and Serial_Nox exist only in this class; BAPIMEPOACCOUNT has no matching
        /// properties.
        /// </summary>
        [XmlElement("PO_ITEMX")]
        public string Po_Itemx
        {
            get { return _Po_Itemx; }
            set { _Po_Itemx = value; }
        }
        [XmlElement("SERIAL_NOX")]
        public string Serial_Nox
        {
            get { return _Serial_Nox; }
            set { _Serial_Nox = value; }
        }
        [XmlElement("DELETE_IND")]
        public string Delete_Ind
        {
            get { return _Delete_Ind; }
            set { _Delete_Ind = value; }
        }
        [XmlElement("CREAT_DATE")]
        public string Creat_Date
        {
            get { return _Creat_Date; }
            set { _Creat_Date = value; }
        }
        /// <summary>
        /// Unlike in BAPIMEPOACCOUNT, Quantity is a string here, so it starts null and is left out
        /// of the XML until set, rather than defaulting to 0 and always being written. Distr_Perc,
        /// Net_Value and Nond_Itax below behave the same way.
        /// </summary>
        [XmlElement("QUANTITY")]
        public string Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        [XmlElement("DISTR_PERC")]
        public string Distr_Perc
        {
            get { return _Distr_Perc; }
            set { _Distr_Perc = value; }
        }
        [XmlElement("NET_VALUE")]
        public string Net_Value
        {
            get { return _Net_Value; }
            set { _Net_Value = value; }
        }
        [XmlElement("GL_ACCOUNT")]
        public string Gl_Account
        {
            get { return _Gl_Account; }
            set { _Gl_Account = value; }
        }
        [XmlElement("BUS_AREA")]
        public string Bus_Area
        {
            get { return _Bus_Area; }
            set { _Bus_Area = value; }
        }
        [XmlElement("COSTCENTER")]
        public string Costcenter
        {
            get { return _Costcenter; }
            set { _Costcenter = value; }
        }
        [XmlElement("SD_DOC")]
        public string Sd_Doc
        {
            get { return _Sd_Doc; }
            set { _Sd_Doc = value; }
        }
        [XmlElement("ITM_NUMBER")]
        public string Itm_Number
        {
            get { return _Itm_Number; }
            set { _Itm_Number = value; }
        }
        [XmlElement("SCHED_LINE")]
        public string Sched_Line
        {
            get { return _Sched_Line; }
            set { _Sched_Line = value; }
        }
        [XmlElement("ASSET_NO")]
        public string Asset_No
        {
            get { return _Asset_No; }
            set { _Asset_No = value; }
        }
        [XmlElement("SUB_NUMBER")]
        public string Sub_Number
        {
            get { return _Sub_Number; }
            set { _Sub_Number = value; }
        }
        [XmlElement("ORDERID")]
        public string Orderid
        {
            get { return _Orderid; }
            set { _Orderid = value; }
        }
        [XmlElement("GR_RCPT")]
        public string Gr_Rcpt
        {
            get { return _Gr_Rcpt; }
            set { _Gr_Rcpt = value; }
        }
        [XmlElement("UNLOAD_PT")]
        public string Unload_Pt
        {
            get { return _Unload_Pt; }
            set { _Unload_Pt = value; }
        }
        [XmlElement("CO_AREA")]
        public string Co_Area
        {
            get { return _Co_Area; }
            set { _Co_Area = value; }
        }
        [XmlElement("COSTOBJECT")]
        public string Costobject
        {
            get { return _Costobject; }
            set { _Costobject = value; }
        }
        [XmlElement("PROFIT_CTR")]
        public string Profit_Ctr
        {
            get { return _Profit_Ctr; }
            set { _Profit_Ctr = value; }
        }
        [XmlElement("WBS_ELEMENT")]
        public string Wbs_Element
        {
            get { return _Wbs_Element; }
            set { _Wbs_Element = value; }
        }
        [XmlElement("NETWORK")]
        public string Network
        {
            get { return _Network; }
            set { _Network = value; }
        }
        [XmlElement("RL_EST_KEY")]
        public string Rl_Est_Key
        {
            get { return _Rl_Est_Key; }
            set { _Rl_Est_Key = value; }
        }
        [XmlElement("PART_ACCT")]
        public string Part_Acct
        {
            get { return _Part_Acct; }
            set { _Part_Acct = value; }
        }
        [XmlElement("CMMT_ITEM")]
        public string Cmmt_Item
        {
            get { return _Cmmt_Item; }
            set { _Cmmt_Item = value; }
        }
        [XmlElement("REC_IND")]
        public string Rec_Ind
        {
            get { return _Rec_Ind; }
            set { _Rec_Ind = value; }
        }
        [XmlElement("FUNDS_CTR")]
        public string Funds_Ctr
        {
            get { return _Funds_Ctr; }
            set { _Funds_Ctr = value; }
        }
        [XmlElement("FUND")]
        public string Fund
        {
            get { return _Fund; }
            set { _Fund = value; }
        }
        [XmlElement("FUNC_AREA")]
        public string Func_Area
        {
            get { return _Func_Area; }
            set { _Func_Area = value; }
        }
        [XmlElement("REF_DATE")]
        public string Ref_Date
        {
            get { return _Ref_Date; }
            set { _Ref_Date = value; }
        }
        [XmlElement("TAX_CODE")]
        public string Tax_Code
        {
            get { return _Tax_Code; }
            set { _Tax_Code = value; }
        }
        [XmlElement("TAXJURCODE")]
        public string Taxjurcode
        {
            get { return _Taxjurcode; }
            set { _Taxjurcode = value; }
        }
        [XmlElement("NOND_ITAX")]
        public string Nond_Itax
        {
            get { return _Nond_Itax; }
            set { _Nond_Itax = value; }
        }
        [XmlElement("ACTTYPE")]
        public string Acttype
        {
            get { return _Acttype; }
            set { _Acttype = value; }
        }
        [XmlElement("CO_BUSPROC")]
        public string Co_Busproc
        {
            get { return _Co_Busproc; }
            set { _Co_Busproc = value; }
        }
        [XmlElement("RES_DOC")]
        public string Res_Doc
        {
            get { return _Res_Doc; }
            set { _Res_Doc = value; }
        }
        [XmlElement("RES_ITEM")]
        public string Res_Item
        {
            get { return _Res_Item; }
            set { _Res_Item = value; }
        }
        [XmlElement("ACTIVITY")]
        public string Activity
        {
            get { return _Activity; }
            set { _Activity = value; }
        }
        [XmlElement("GRANT_NBR")]
        public string Grant_Nbr
        {
            get { return _Grant_Nbr; }
            set { _Grant_Nbr = value; }
        }
        #endregion
        #region Member Variables
        /// <summary>
        /// All 42 backing fields are strings, so every member of a fresh row is null and a blank
        /// row serializes with no child elements.
        /// </summary>
        private string _Po_Item;
        private string _Serial_No;
        private string _Po_Itemx;
        private string _Serial_Nox;
        private string _Delete_Ind;
        private string _Creat_Date;
        private string _Quantity;
        private string _Distr_Perc;
        private string _Net_Value;
        private string _Gl_Account;
        private string _Bus_Area;
        private string _Costcenter;
        private string _Sd_Doc;
        private string _Itm_Number;
        private string _Sched_Line;
        private string _Asset_No;
        private string _Sub_Number;
        private string _Orderid;
        private string _Gr_Rcpt;
        private string _Unload_Pt;
        private string _Co_Area;
        private string _Costobject;
        private string _Profit_Ctr;
        private string _Wbs_Element;
        private string _Network;
        private string _Rl_Est_Key;
        private string _Part_Acct;
        private string _Cmmt_Item;
        private string _Rec_Ind;
        private string _Funds_Ctr;
        private string _Fund;
        private string _Func_Area;
        private string _Ref_Date;
        private string _Tax_Code;
        private string _Taxjurcode;
        private string _Nond_Itax;
        private string _Acttype;
        private string _Co_Busproc;
        private string _Res_Doc;
        private string _Res_Item;
        private string _Activity;
        private string _Grant_Nbr;
        #endregion
    }
    #endregion
    #region BAPIMEPOACCOUNTX Table
    /// <summary>
    /// Serializable collection of BAPIMEPOACCOUNTX
    /// </summary>
    [BAPIInformation(ABAPName="BAPIMEPOACCOUNTX")]
    [Serializable]
    public class BAPIMEPOACCOUNTXTable : System.Collections.CollectionBase, ISAPType
    {
        #region ISAPType Members
        /// <summary>
        /// Names BAPIMEPOACCOUNTX as the row type, matching CreateNewRow and the indexer cast.
        /// </summary>
        public Type GetElementType()
        {
            return typeof(BAPIMEPOACCOUNTX);
        }
        public object CreateNewRow()
        {
            // Returns an unattached row with every member null.
            return new BAPIMEPOACCOUNTX();
        }
        #endregion
        #region Indexer
        /// <summary>
        /// Retrieves or inserts a BAPIMEPOACCOUNTX based on a zero-based index
        /// </summary>
        public BAPIMEPOACCOUNTX this[int index]
        {
            get
            {
                // The cast succeeds for rows stored through the typed members; an index outside 0
                // to Count minus 1 throws.
                return (BAPIMEPOACCOUNTX)List[index];
            }
            set
            {
                // Replaces an existing row; setting at Count or with null throws.
                List[index] = value;
            }
        }
        #endregion
        #region List Methods
        /// <summary>
        /// Adds a BAPIMEPOACCOUNTX to the end of the list
        /// <param name="value">The BAPIMEPOACCOUNTX to add</param>
        /// <returns>The index of the added object</returns>
        /// </summary>
        public int Add(BAPIMEPOACCOUNTX value)
        {
            // Returns the appended row's index, equal to the old Count.
            return(List.Add(value));
        }
        /// <summary>
        /// Inserts a BAPIMEPOACCOUNTX into a given location
        /// <param name="index">The index to insert the object</param>
        /// <param name="value">The BAPIMEPOACCOUNTX to insert</param>
        /// </summary>
        public void Insert(int index, BAPIMEPOACCOUNTX value)
        {
            // Accepts 0 to Count; inserting at 0 pushes every existing row up by one.
            List.Insert(index, value);
        }
        /// <summary>
        /// Returns the index of a spcified BAPIMEPOACCOUNTX
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNTX</param>
        /// <returns>The zero-based index of the BAPIMEPOACCOUNTX</returns>
        public int IndexOf(BAPIMEPOACCOUNTX value)
        {
            // Reference search; -1 when absent, first index when the object appears twice.
            return List.IndexOf(value);
        }
        /// <summary>
        /// Returns whether the specified BAPIMEPOACCOUNTX is in the collection
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNTX</param>
        /// <returns>True if the BAPIMEPOACCOUNTX is in the collection</returns>
        public bool Contains(BAPIMEPOACCOUNTX value)
        {
            // True only for the very object passed to Add, Insert or the setter.
            return List.Contains(value);
        }
        /// <summary>
        /// Removes the specified BAPIMEPOACCOUNTX
        /// </summary>
        /// <param name="value">The BAPIMEPOACCOUNTX to remove</param>
        public void Remove(BAPIMEPOACCOUNTX value)
        {
            // Throws ArgumentException if the object is not in the table.
            List.Remove(value);
        }
        /// <summary>
        /// Copies the collection to a typed array
        /// </summary>
        /// <param name="array">An array of BAPIMEPOACCOUNTX</param>
        /// <param name="index">The index to start copying to</param>
        public void CopyTo(BAPIMEPOACCOUNTX[] array, int index)
        {
            // Fills the typed array from index in list order; it throws when the array is null or
            // too short.
            List.CopyTo(array, index);
        }
        #endregion
    }
    #endregion
}
