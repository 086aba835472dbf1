/*
 * Holds one user as an ecuser record and moves it between that record and a generic Element whose
 * PropertyBag uses fixed string keys. Most properties pass straight through to record fields, so
 * setting them changes the record returned by DataObject. The Element constructor and GetElement
 * read and write the same fifteen keys, so for those fields each undoes the other. The account
 * properties are plain auto-properties outside the record and are named by the VirtualColumn
 * attributes on the class. IsLocked and IsAccountOwner are computed from other properties rather
 * than stored.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Represents a User object in Perceptive Content.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "EcUser", Namespace = "")]
    [VirtualColumn("accountownernum", DataType.Integer, Property = "AccountOwnerID")]
    [VirtualColumn("ecaccountname", DataType.String, 50, Property = "AccountName")]
    [VirtualColumn("AccountDisplayName", DataType.String, 50, Property = "AccountDisplayName")]
    [VirtualColumn("ecaccountnum", DataType.Integer, Property = "AccountID")]
    public class EcUser : DataObjectContainer<ecuser>
    {
        #region Nested objects and enumerations

        /// <summary>
        /// Values of this enum are long, matching the long UserApplication property, which itself
        /// accepts any long.
        /// </summary>
        public enum UserApplicationType : long
        {
            PlanReview = 1
        }

        /// <summary>
        /// Bit flags kept in UserStatus; IsLocked tests and toggles the Locked bit while leaving
        /// any other bits as they are.
        /// </summary>
        [Flags()]
        public enum UserStatusFlags : long
        {
            None = 0,
            Locked = 1
        }

        public enum UserResolutionModeType : long
        {
            DenyDuplicateUserNameOrEmail = 0,      // Only one user account may have a given user name and perhaps a given
                                                   // email if duplicate emails are checked. 
            MatchDuplicateUserNameAndEmail = 1     // Exactly one user account must either match the given user name and perhaps a given
                                                   // email (if user names are checked) or must match the given email (if duplicate
                                                   // emails are checked) or both the user name and email (if both are to be checked).  If
                                                   // no user matches or if multiple users match, the conflict is reported to the caller.
        }

        #endregion

        #region Constants

        /// <summary>
        /// Element name for a serialized user; it is internal so EcUserList can name its
        /// ElementList with the same value that GetElement uses.
        /// </summary>
        internal const string ELEMENT_USER = "PortalUser";
        /// <summary>
        /// These keys are shared by the Element constructor and GetElement, so renaming one changes
        /// both sides together, but Elements written with the old key will no longer be read back.
        /// </summary>
        private const string ELEMENT_ID = "ID";
        private const string ELEMENT_USERNAME = "UserName";
        private const string ELEMENT_USERPASSWORD = "UserPassword";
        private const string ELEMENT_USERPASSWORDSALT = "UserPasswordSalt";
        private const string ELEMENT_AUTHVERSION = "AuthVersion";
        private const string ELEMENT_RESETPASSWORD = "ResetPassword";
        private const string ELEMENT_USERSTATUS = "UserStatus";
        private const string ELEMENT_EMAIL = "Email";
        private const string ELEMENT_SECURITYHINT = "SecurityHint";
        private const string ELEMENT_CREATEDATE = "CreateDate";
        private const string ELEMENT_DEFAULTACCOUNTID = "DefaultAccountID";
        private const string ELEMENT_TIMEZONE = "TimeZone";
        private const string ELEMENT_DISPLAYNAME = "DisplayName";
        private const string ELEMENT_DISPLAYEMAIL = "DisplayEmail";
        private const string ELEMENT_ISDELETED = "IsDeleted";

        #endregion

        #region Constructors

        public EcUser() : base()
        {
        }

        /// <summary>
        /// Wraps the given record as the backing object; every property then reads and writes that
        /// record's fields.
        /// </summary>
        public EcUser(ecuser user)
            : base()
        {
            this.dataObject = user;
        }

        /// <summary>
        /// Fills the backing record from an Element's properties; each setter writes straight into
        /// that record, so one must be in place when this body runs.
        /// </summary>
        public EcUser(Element element)
             : base()
        {
            // Convert.ToInt64 turns a null value into 0 and parses a string such as "42" into 42,
            // while a non-numeric string throws FormatException.
            this.ID = Convert.ToInt64(element.Properties[ELEMENT_ID]);
            // The as string casts give null rather than throwing when the value is null or of
            // another type.
            this.UserName = element.Properties[ELEMENT_USERNAME] as string;
            this.UserPassword = element.Properties[ELEMENT_USERPASSWORD] as string;
            this.UserPasswordSalt = element.Properties[ELEMENT_USERPASSWORDSALT] as string;
            this.AuthVersion = Convert.ToInt64(element.Properties[ELEMENT_AUTHVERSION]);
            this.ResetPassword = element.Properties[ELEMENT_RESETPASSWORD] as string;
            // UserStatus carries the Locked bit that IsLocked reads, so the lock state travels
            // with the Element.
            this.UserStatus = Convert.ToInt64(element.Properties[ELEMENT_USERSTATUS]);
            this.Email = element.Properties[ELEMENT_EMAIL] as string;
            this.SecurityHint = element.Properties[ELEMENT_SECURITYHINT] as string;
            // Convert.ToDateTime maps a null value to DateTime.MinValue, so an absent creation
            // date arrives as that minimum rather than failing.
            this.CreateDate = Convert.ToDateTime(element.Properties[ELEMENT_CREATEDATE]);
            this.DefaultAccountID = Convert.ToInt64(element.Properties[ELEMENT_DEFAULTACCOUNTID]);
            this.TimeZone = Convert.ToInt64(element.Properties[ELEMENT_TIMEZONE]);
            this.DisplayName = element.Properties[ELEMENT_DISPLAYNAME] as string;
            this.DisplayEmail = element.Properties[ELEMENT_DISPLAYEMAIL] as string;
            // IsDeleted is read as a long, so an absent value becomes 0.
            this.IsDeleted = Convert.ToInt64(element.Properties[ELEMENT_ISDELETED]);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates an Element based off this object container.
        /// </summary>
        /// <returns><see cref="Meldanix.Types.Element"/></returns>
        public Element GetElement()
        {
            // Writes the same fifteen keys the Element constructor reads, so an EcUser built from
            // this Element gets these fields back. ExternalSource, ExternalName, UserApplication
            // and the account properties are not written and do not survive the round trip.
            Meldanix.Types.PropertyBag properties = new Meldanix.Types.PropertyBag();
            properties[ELEMENT_ID] = this.ID;
            properties[ELEMENT_USERNAME] = this.UserName;
            properties[ELEMENT_USERPASSWORD] = this.UserPassword;
            properties[ELEMENT_USERPASSWORDSALT] = this.UserPasswordSalt;
            properties[ELEMENT_AUTHVERSION] = this.AuthVersion;
            properties[ELEMENT_RESETPASSWORD] = this.ResetPassword;
            properties[ELEMENT_USERSTATUS] = this.UserStatus;
            properties[ELEMENT_EMAIL] = this.Email;
            properties[ELEMENT_SECURITYHINT] = this.SecurityHint;
            properties[ELEMENT_CREATEDATE] = this.CreateDate;
            properties[ELEMENT_DEFAULTACCOUNTID] = this.DefaultAccountID;
            properties[ELEMENT_TIMEZONE] = this.TimeZone;
            properties[ELEMENT_DISPLAYNAME] = this.DisplayName;
            properties[ELEMENT_DISPLAYEMAIL] = this.DisplayEmail;
            properties[ELEMENT_ISDELETED] = this.IsDeleted;

            // The element is named ELEMENT_USER, the same name EcUserList gives its ElementList.
            return new Element(ELEMENT_USER) { Properties = properties };
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the backing record itself, so changes made through it and through the properties
        /// are seen on both.
        /// </summary>
        public ecuser DataObject => this.dataObject;

        /// <summary>
        /// Gets or sets the numeric identifier of this user object.
        /// </summary>
        [XmlAttribute]
        public long ID
        {
            get
            {
                return this.dataObject.ecusernum;
            }
            set
            {
                this.dataObject.ecusernum = value;
            }
        }
        /// <summary>
        /// Gets or sets the Username property.
        /// </summary>
        [XmlAttribute]
        public string UserName
        {
            get
            {
                return this.dataObject.ecusername;
            }
            set
            {
                this.dataObject.ecusername = value;
            }
        }
        /// <summary>
        /// Gets or sets the UserPassword property.
        /// </summary>
        [XmlAttribute]
        public string UserPassword
        {
            get
            {
                return this.dataObject.ecuserpassword;
            }
            set
            {
                this.dataObject.ecuserpassword = value;
            }
        }

        /// <summary>
        /// Passed through unchanged; nothing in this class derives it or checks it against
        /// UserPassword.
        /// </summary>
        [XmlAttribute]
        public string UserPasswordSalt
        {
            get
            {
                return this.dataObject.ecuserpasswordsalt;
            }
            set
            {
                this.dataObject.ecuserpasswordsalt = value;
            }
        }
        [XmlAttribute]
        public long AuthVersion
        {
            get
            {
                return this.dataObject.ecauthversion;
            }
            set
            {
                this.dataObject.ecauthversion = value;
            }
        }

        /// <summary>
        /// Gets or sets the ResetPassword property.
        /// </summary>
        [XmlAttribute]
        public string ResetPassword
        {
            get
            {
                return this.dataObject.ecresetpassword;
            }
            set
            {
                this.dataObject.ecresetpassword = value;
            }
        }
        /// <summary>
        /// Gets or sets the UserStatus property.
        /// </summary>
        [XmlAttribute]
        public long UserStatus
        {
            get
            {
                return this.dataObject.ecuserstatus;
            }
            set
            {
                this.dataObject.ecuserstatus = value;
            }
        }
        /// <summary>
        /// Gets or sets the Email property.
        /// </summary>
        [XmlAttribute]
        public string Email
        {
            get
            {
                return this.dataObject.ecemail;
            }
            set
            {
                this.dataObject.ecemail = value;
            }
        }
        /// <summary>
        /// Gets or sets the SecurityHint property.
        /// </summary>
        [XmlAttribute]
        public string SecurityHint
        {
            get
            {
                return this.dataObject.ecsecurityhint;
            }
            set
            {
                this.dataObject.ecsecurityhint = value;
            }
        }
        /// <summary>
        /// Gets or sets the CreateDate property.
        /// </summary>
        [XmlAttribute]
        public DateTime CreateDate
        {
            get
            {
                return this.dataObject.createdate;
            }
            set
            {
                this.dataObject.createdate = value;
            }
        }
        /// <summary>
        /// Gets or sets the DefaultAccountID property.
        /// </summary>
        [XmlAttribute]
        public long DefaultAccountID
        {
            get
            {
                return this.dataObject.ecdefaultaccountnum;
            }
            set
            {
                this.dataObject.ecdefaultaccountnum = value;
            }
        }
        /// <summary>
        /// Gets or sets the TimeZone property.
        /// </summary>
        [XmlAttribute]
        public long TimeZone
        {
            get
            {
                return this.dataObject.ectimezone;
            }
            set
            {
                this.dataObject.ectimezone = value;
            }
        }
        /// <summary>
        /// Gets or sets the DisplayName property.
        /// </summary>
        [XmlAttribute]
        public string DisplayName
        {
            get
            {
                return this.dataObject.ecnamedisplay;
            }
            set
            {
                this.dataObject.ecnamedisplay = value;
            }
        }
        /// <summary>
        /// Gets or sets the DisplayEmail property.
        /// </summary>
        [XmlAttribute]
        public string DisplayEmail
        {
            get
            {
                return this.dataObject.ecemaildisplay;
            }
            set
            {
                this.dataObject.ecemaildisplay = value;
            }
        }
        /// <summary>
        /// Gets or sets the IsDeleted property.
        /// </summary>
        [XmlAttribute]
        public long IsDeleted
        {
            get
            {
                return this.dataObject.deleteditem;
            }
            set
            {
                this.dataObject.deleteditem = value;
            }
        }

        /// <summary>
        /// Gets or sets the AccountName property.
        /// </summary>
        public string AccountName
        {
            // Held on this object only, not in the ecuser record, so neither DataObject nor
            // GetElement carries it.
            get;
            set;
        }
        /// <summary>
        /// Gets or set the AccountDisplayName property.
        /// </summary>
        public string AccountDisplayName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the AccountID property.
        /// </summary>
        public long AccountID
        {
            get;
            set;
        }

        /// <summary>
        /// Like the other account properties, this is kept outside the record; it is 0 until set,
        /// and IsAccountOwner compares ID against it.
        /// </summary>
        public long AccountOwnerID
        {
            get;
            set;
        }

        public bool IsAccountOwner
        {
            get
            {
                // Example: ID 42 with AccountOwnerID 42 gives true, and with AccountOwnerID 7 it
                // gives false.
                return ID == AccountOwnerID;
            }
        }

        /// <summary>
        /// Reads and writes only the Locked bit of UserStatus, leaving the other bits as they are.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                // The value is masked before comparing, so a status of 3 or 5 still counts as
                // locked because bit 1 is set in both.
                return ((this.UserStatus & (long)UserStatusFlags.Locked) == (long)UserStatusFlags.Locked);
            }
            set
            {
                if (value)
                {
                    // OR sets the bit: a status of 6 becomes 7, and a status that is already
                    // locked is unchanged.
                    this.UserStatus |= (long)UserStatusFlags.Locked;
                }
                else
                {
                    // AND with the complement clears only that bit: 7 becomes 6, and 6 stays 6.
                    this.UserStatus &= ~((long)UserStatusFlags.Locked);
                }
            }
        }

        /// <summary>
        /// This and the next two properties pass through to the record, but GetElement does not
        /// write them and the Element constructor does not read them.
        /// </summary>
        [XmlAttribute]
        public long ExternalSource
        {
            get
            {
                return this.dataObject.ecextsrc;
            }
            set
            {
                this.dataObject.ecextsrc = value;
            }
        }
        [XmlAttribute]
        public string ExternalName
        {
            get
            {
                return this.dataObject.ecextname;
            }
            set
            {
                this.dataObject.ecextname = value;
            }
        }

        [XmlAttribute]
        public long UserApplication
        {
            get
            {
                return this.dataObject.ecuserapp;
            }
            set
            {
                this.dataObject.ecuserapp = value;
            }
        }
        #endregion


    }
}
