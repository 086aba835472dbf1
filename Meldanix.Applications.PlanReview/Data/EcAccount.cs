/*
 * Wraps an ecaccount record as EcAccount, whose properties read and write the record's fields
 * directly, and converts it to and from a keyed Element. The Element constructor and GetElement
 * use the same key constants, plus a literal AccountOwnerName key for the virtual UserName, so an
 * account written with GetElement is read back under the same keys. EcAccountList does this
 * conversion for whole lists, with one Element per account. Lock state is not a separate field: it
 * is bit 0 of Flags, read and written through IsLocked.
 */
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Public;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;
using Meldanix.Public.Generic;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Binds the virtual ecusername column (string, 65) to the private field by its name, so
    /// renaming _ecusername means changing the Property string here as well.
    /// </summary>
    [VirtualColumn( "ecusername", DataType.STRING, 65, Property="_ecusername")]
    [Serializable]
    [XmlRootAttribute(ElementName = "EcAccount", Namespace = "" )]
    public class EcAccount : DataObjectContainer<ecaccount>
    {
        #region Account Status Enum
        /// <summary>
        /// The PlanReview Account status
        /// </summary>
        public enum AccountStatus : long
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// Locked
            /// </summary>
            Locked = (1 << 0)
        }
        #endregion
        #region Account type enum
        /// <summary>
        /// Defines the account type for PlanReview
        /// </summary>
        public enum AccountTypeValue : long
        {
            /// <summary>
            /// PayPerItem is 0 and Subscription takes the next implicit value, 1; AccountTypeNum
            /// holds the type as a raw long rather than as this enum.
            /// </summary>
            PayPerItem = 0,
            Subscription,
        }
        #endregion

        #region element keys
        /// <summary>
        /// Tests and sets only bit 0 of Flags, leaving the other bits as they are; e.g. Flags 6
        /// (110) set true becomes 7, get then gives (7 &amp; 1) == 1, true, and set false gives 7
        /// &amp; ~1 = 6 again.
        /// </summary>
        public bool IsLocked
        {
            // Masks the bit and compares it with the mask, so any other bits set in Flags do not
            // affect the result.
            get { return (Flags & (long)AccountStatus.Locked) == (long)AccountStatus.Locked; }
            set
            {
                // Setting ORs the bit in and clearing ANDs with its complement, so repeating
                // either assignment leaves Flags unchanged.
                if ( value )
                    Flags = Flags | (long)AccountStatus.Locked;
                else
                    Flags = Flags & ~(long)AccountStatus.Locked;
            }
        }
 
        /// <summary>
        /// Public because EcAccountList names its ElementList with it; the other keys are used only
        /// inside this class.
        /// </summary>
        public const string ELEMENT_ACCOUNT = "Account";
        private const string ELEMENT_ID = "ID";
        private const string ELEMENT_ACCOUNTNAME = "AccountName";
        private const string ELEMENT_PAYMENTTERMS = "PaymentTerms";
        private const string ELEMENT_BILLTOFIRSTNAME = "BillToFirstName";
        private const string ELEMENT_BILLTOMIDDLENAME = "BillToMiddleName";
        private const string ELEMENT_BILLTOLASTNAME = "BillToLastName";
        private const string ELEMENT_BILLTOADDRESS1 = "BillToAddress1";
        private const string ELEMENT_BILLTOADDRESS2 = "BillToAddress2";
        private const string ELEMENT_BILLTOCITY = "BillToCity";
        private const string ELEMENT_BILLTOSTATE = "BillToState";
        private const string ELEMENT_BILLTOZIPCODE = "BillToZipCode";
        private const string ELEMENT_BILLTOCOUNTRY = "BillToCountry";
        private const string ELEMENT_BILLTOPHONE = "BillToPhone";
        private const string ELEMENT_SHIPTOFIRSTNAME = "ShipToFirstName";
        private const string ELEMENT_SHIPTOMIDDLENAME = "ShipToMiddleName";
        private const string ELEMENT_SHIPTOLASTNAME = "ShipToLastName";
        private const string ELEMENT_SHIPTOADDRESS1 = "ShipToAddress1";
        private const string ELEMENT_SHIPTOADDRESS2 = "ShipToAddress2";
        private const string ELEMENT_SHIPTOCITY = "ShipToCity";
        private const string ELEMENT_SHIPTOSTATE = "ShipToState";
        private const string ELEMENT_SHIPTOZIPCODE = "ShipToZipCode";
        private const string ELEMENT_SHIPTOCOUNTRY = "ShipToCountry";
        private const string ELEMENT_SHIPTOPHONE = "ShipToPhone";
        private const string ELEMENT_ACCOUNTOWNERID = "AccountOwnerID";
        private const string ELEMENT_CREATEDATE = "CreateDate";
        /// <summary>
        /// The key text differs from the AccountTypeNum property name, so elements built elsewhere
        /// must use this key to fill that property.
        /// </summary>
        private const string ELEMENT_ACCOUNTTYPENUM = "AccountTypeID";
        private const string ELEMENT_FLAGS = "Flags";
        private const string ELEMENT_ACCESSLEVELTYPEID = "AccessLevelTypeID";
        private const string ELEMENT_DISPLAYNAME = "DisplayName";
        private const string ELEMENT_ISDELETED = "IsDeleted";
        #endregion

        #region virtual parameters
        /// <summary>
        /// Not part of the ecaccount record; it lives only on this wrapper and travels in elements
        /// under the AccountOwnerName key.
        /// </summary>
        string _ecusername;
        [XmlAttribute]
        public string UserName
        {
            get { return _ecusername; }
            set { _ecusername = value; }
        }
        #endregion

        /// <summary>
        /// Default constructor, e.g. for XML serialization.
        /// </summary>
        public EcAccount() : base() { }
        /// <summary>
        /// Takes the given record as the backing object that every data property below reads and
        /// writes.
        /// </summary>
        public EcAccount(ecaccount account) { dataObject = account; }

        /// <summary>
        /// Fills each property from the element's property bag under the matching key. Each numeric
        /// field goes through Convert.ToInt64, so a null value gives 0, a numeric string is parsed
        /// and a non-numeric string throws FormatException. A string field read with "as string"
        /// becomes null when its value is not a string.
        /// </summary>
        public EcAccount(Element element)
        {
            // set values for each element property
            ID = Convert.ToInt64(element.Properties[ELEMENT_ID]);
            AccountName = element.Properties[ELEMENT_ACCOUNTNAME] as string;
            PaymentTerms = Convert.ToInt64(element.Properties[ELEMENT_PAYMENTTERMS]);
            BillToFirstName = element.Properties[ELEMENT_BILLTOFIRSTNAME] as string;
            BillToMiddleName = element.Properties[ELEMENT_BILLTOMIDDLENAME] as string;
            BillToLastName = element.Properties[ELEMENT_BILLTOLASTNAME] as string;
            BillToAddress1 = element.Properties[ELEMENT_BILLTOADDRESS1] as string;
            BillToAddress2 = element.Properties[ELEMENT_BILLTOADDRESS2] as string;
            BillToCity = element.Properties[ELEMENT_BILLTOCITY] as string;
            BillToState = element.Properties[ELEMENT_BILLTOSTATE] as string;
            BillToZipCode = element.Properties[ELEMENT_BILLTOZIPCODE] as string;
            BillToCountry = element.Properties[ELEMENT_BILLTOCOUNTRY] as string;
            BillToPhone = element.Properties[ELEMENT_BILLTOPHONE] as string;
            ShipToFirstName = element.Properties[ELEMENT_SHIPTOFIRSTNAME] as string;
            ShipToMiddleName = element.Properties[ELEMENT_SHIPTOMIDDLENAME] as string;
            ShipToLastName = element.Properties[ELEMENT_SHIPTOLASTNAME] as string;
            ShipToAddress1 = element.Properties[ELEMENT_SHIPTOADDRESS1] as string;
            ShipToAddress2 = element.Properties[ELEMENT_SHIPTOADDRESS2] as string;
            ShipToCity = element.Properties[ELEMENT_SHIPTOCITY] as string;
            ShipToState = element.Properties[ELEMENT_SHIPTOSTATE] as string;
            ShipToZipCode = element.Properties[ELEMENT_SHIPTOZIPCODE] as string;
            ShipToCountry = element.Properties[ELEMENT_SHIPTOCOUNTRY] as string;
            ShipToPhone = element.Properties[ELEMENT_SHIPTOPHONE] as string;
            AccountOwnerID = Convert.ToInt64(element.Properties[ELEMENT_ACCOUNTOWNERID]);
            // Convert.ToDateTime turns a null value into DateTime.MinValue and parses a string
            // value.
            CreateDate = Convert.ToDateTime( element.Properties[ELEMENT_CREATEDATE] );
            AccountTypeNum = Convert.ToInt64(element.Properties[ELEMENT_ACCOUNTTYPENUM]);
            // Flags also carries the lock bit, so IsLocked follows whatever value the element
            // supplies.
            Flags = Convert.ToInt64(element.Properties[ELEMENT_FLAGS]);
            AccessLevelTypeID = Convert.ToInt64(element.Properties[ELEMENT_ACCESSLEVELTYPEID]);
            DisplayName = element.Properties[ELEMENT_DISPLAYNAME] as string;
            IsDeleted = Convert.ToInt64(element.Properties[ELEMENT_ISDELETED]);

            // set virtual parameters
            UserName = element.Properties["AccountOwnerName"] as string;
        }

        /// <summary>
        /// Builds a property bag from the current property values under the same keys the Element
        /// constructor reads, and returns it as an element named with ELEMENT_ACCOUNT. Numbers and
        /// CreateDate go in as their own types, which the constructor's Convert calls accept back.
        /// </summary>
        public Element GetElement()
        {
            // get element value collection
            PropertyBag values = new PropertyBag();
            values[ELEMENT_ID] = ID;
            values[ELEMENT_ACCOUNTNAME] = AccountName;
            values[ELEMENT_PAYMENTTERMS] = PaymentTerms;
            values[ELEMENT_BILLTOFIRSTNAME] = BillToFirstName;
            values[ELEMENT_BILLTOMIDDLENAME] = BillToMiddleName;
            values[ELEMENT_BILLTOLASTNAME] = BillToLastName;
            values[ELEMENT_BILLTOADDRESS1] = BillToAddress1;
            values[ELEMENT_BILLTOADDRESS2] = BillToAddress2;
            values[ELEMENT_BILLTOCITY] = BillToCity;
            values[ELEMENT_BILLTOSTATE] = BillToState;
            values[ELEMENT_BILLTOZIPCODE] = BillToZipCode;
            values[ELEMENT_BILLTOCOUNTRY] = BillToCountry;
            values[ELEMENT_BILLTOPHONE] = BillToPhone;
            values[ELEMENT_SHIPTOFIRSTNAME] = ShipToFirstName;
            values[ELEMENT_SHIPTOMIDDLENAME] = ShipToMiddleName;
            values[ELEMENT_SHIPTOLASTNAME] = ShipToLastName;
            values[ELEMENT_SHIPTOADDRESS1] = ShipToAddress1;
            values[ELEMENT_SHIPTOADDRESS2] = ShipToAddress2;
            values[ELEMENT_SHIPTOCITY] = ShipToCity;
            values[ELEMENT_SHIPTOSTATE] = ShipToState;
            values[ELEMENT_SHIPTOZIPCODE] = ShipToZipCode;
            values[ELEMENT_SHIPTOCOUNTRY] = ShipToCountry;
            values[ELEMENT_SHIPTOPHONE] = ShipToPhone;
            values[ELEMENT_ACCOUNTOWNERID] = AccountOwnerID;
            values[ELEMENT_CREATEDATE] = CreateDate;
            values[ELEMENT_ACCOUNTTYPENUM] = AccountTypeNum;
            values[ELEMENT_FLAGS] = Flags;
            values[ELEMENT_ACCESSLEVELTYPEID] = AccessLevelTypeID;
            values[ELEMENT_DISPLAYNAME] = DisplayName;
            values[ELEMENT_ISDELETED] = IsDeleted;
            // This literal key must match the one the Element constructor reads, since no constant
            // ties the two together.
            values["AccountOwnerName"] = UserName;

            // set element
            return new Element(ELEMENT_ACCOUNT) { Properties = values };
        }

        #region data object properties
        /// <summary>
        /// Read-only access to the backing record, for code that works with the record itself
        /// rather than this wrapper.
        /// </summary>
        public ecaccount DataObject
        {
            get { return dataObject; }
        }

        /// <summary>
        /// Maps to ecaccountnum; the Element key for it is ID.
        /// </summary>
        [XmlAttribute]
        public long ID
        {
            get { return dataObject.ecaccountnum; }
            set { dataObject.ecaccountnum = value; }
        }

        [XmlAttribute]
        public string AccountName
        {
            get { return dataObject.ecaccountname; }
            set { dataObject.ecaccountname = value; }
        }


        /// <summary>
        /// Holds the account type as a raw long; values 0 and 1 match the AccountTypeValue members.
        /// </summary>
        [XmlAttribute]
        public long AccountTypeNum
        {
            get { return dataObject.ecaccounttype; }
            set { dataObject.ecaccounttype = value; }
        }

        /// <summary>
        /// number of days allowed to pay from invoice date
        /// </summary>
        [XmlAttribute]
        public long PaymentTerms
        {
            get { return dataObject.paymentterms; }
            set { dataObject.paymentterms = value; }
        }
        
        [XmlAttribute]
        public string BillToFirstName
        {
            get { return dataObject.ecbilltofirstname; }
            set { dataObject.ecbilltofirstname = value; }
        }

        [XmlAttribute]
        public string BillToMiddleName
        {
            get { return dataObject.ecbilltomiddlename; }
            set { dataObject.ecbilltomiddlename = value; }
        }

        [XmlAttribute]
        public string BillToLastName
        {
            get { return dataObject.ecbilltolastname; }
            set { dataObject.ecbilltolastname = value; }
        }

        [XmlAttribute]
        public string BillToAddress1
        {
            get { return dataObject.ecbilltoaddress1; }
            set { dataObject.ecbilltoaddress1 = value; }
        }

        [XmlAttribute]
        public string BillToAddress2
        {
            get { return dataObject.ecbilltoaddress2; }
            set { dataObject.ecbilltoaddress2 = value; }
        }

        [XmlAttribute]
        public string BillToCity
        {
            get { return dataObject.ecbilltocity; }
            set { dataObject.ecbilltocity = value; }
        }

        [XmlAttribute]
        public string BillToState
        {
            get { return dataObject.ecbilltostate; }
            set { dataObject.ecbilltostate = value; }
        }

        [XmlAttribute]
        public string BillToZipCode
        {
            get { return dataObject.ecbilltozipcode; }
            set { dataObject.ecbilltozipcode = value; }
        }

        [XmlAttribute]
        public string BillToCountry
        {
            get { return dataObject.ecbilltocountry; }
            set { dataObject.ecbilltocountry = value; }
        }

        [XmlAttribute]
        public string BillToPhone
        {
            get { return dataObject.ecbilltophone; }
            set { dataObject.ecbilltophone = value; }
        }

        [XmlAttribute]
        public string ShipToFirstName
        {
            get { return dataObject.ecshiptofirstname; }
            set { dataObject.ecshiptofirstname = value; }
        }

        [XmlAttribute]
        public string ShipToMiddleName
        {
            get { return dataObject.ecshiptomiddlename; }
            set { dataObject.ecshiptomiddlename = value; }
        }

        [XmlAttribute]
        public string ShipToLastName
        {
            get { return dataObject.ecshiptolastname; }
            set { dataObject.ecshiptolastname = value; }
        }

        [XmlAttribute]
        public string ShipToAddress1
        {
            get { return dataObject.ecshiptoaddress1; }
            set { dataObject.ecshiptoaddress1 = value; }
        }

        [XmlAttribute]
        public string ShipToAddress2
        {
            get { return dataObject.ecshiptoaddress2; }
            set { dataObject.ecshiptoaddress2 = value; }
        }

        [XmlAttribute]
        public string ShipToCity
        {
            get { return dataObject.ecshiptocity; }
            set { dataObject.ecshiptocity = value; }
        }

        [XmlAttribute]
        public string ShipToState
        {
            get { return dataObject.ecshiptostate; }
            set { dataObject.ecshiptostate = value; }
        }

        [XmlAttribute]
        public string ShipToZipCode
        {
            get { return dataObject.ecshiptozipcode; }
            set { dataObject.ecshiptozipcode = value; }
        }

        [XmlAttribute]
        public string ShipToCountry
        {
            get { return dataObject.ecshiptocountry; }
            set { dataObject.ecshiptocountry = value; }
        }

        [XmlAttribute]
        public string ShipToPhone
        {
            get { return dataObject.ecshiptophone; }
            set { dataObject.ecshiptophone = value; }
        }

        [XmlAttribute]
        public long AccountOwnerID
        {
            // The owner's number only; the owner's name is carried separately in UserName.
            get { return dataObject.accountownernum; }
            set { dataObject.accountownernum = value; }
        }

        [XmlAttribute]
        public DateTime CreateDate
        {
            get { return dataObject.createdate; }
            set { dataObject.createdate = value; }
        }
        
        /// <summary>
        /// Bit 0 is the lock flag used by IsLocked; assigning here directly replaces every bit at
        /// once, including that one.
        /// </summary>
        [XmlAttribute]
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        [XmlAttribute]
        public long AccessLevelTypeID
        {
            get { return dataObject.accesslvltypenum; }
            set { dataObject.accesslvltypenum = value; }
        }

        [XmlAttribute]
        public string DisplayName
        {
            get { return dataObject.ecnamedisplay; }
            set { dataObject.ecnamedisplay = value; }
        }

        /// <summary>
        /// A long rather than a bool, stored as is in deleteditem and passed through unchanged in
        /// elements.
        /// </summary>
        [XmlAttribute]
        public long IsDeleted
        {
            get { return dataObject.deleteditem; }
            set { dataObject.deleteditem = value; }
        }
        #endregion
    }

    [Serializable]
    [XmlRootAttribute(ElementName="EcAccountList", Namespace="" )]
    public class EcAccountList : DataObjectList<EcAccount>
    {
        public EcAccountList() : base() { }
        /// <summary>
        /// A null or empty list yields an empty EcAccountList; otherwise each element becomes one
        /// EcAccount in the list's order, with the Element constructor's conversion rules.
        /// </summary>
        public EcAccountList(ElementList list)
        {
            // check for valid and non-empty list
            if (list != null && list.Count > 0)
            {
                // iterate through element list
                foreach (Element element in list)
                {
                    // add to data object list
                    Add(new EcAccount(element));
                }
            }
        }
        /// <summary>
        /// Returns an ElementList named with ELEMENT_ACCOUNT even when there are no accounts, so
        /// callers never get null.
        /// </summary>
        public ElementList GetElementList()
        {
            // create element list
            ElementList list = new ElementList(EcAccount.ELEMENT_ACCOUNT);

            // With no accounts the loop is skipped and the empty named list is returned.
            if (Count > 0)
            {
                // iterate through all the accounts
                using (IEnumerator<EcAccount> iter = this.GetEnumerator())
                {
                    // The using block disposes the enumerator once the loop ends or throws.
                    while (iter.MoveNext())
                    {
                        // Each account adds one element from GetElement, in enumeration order.
                        EcAccount account = iter.Current;

                        // add element to collection
                        list.Add(account.GetElement());
                    }
                }
            }
            return list;
        }
    }
}
