using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Integrations.Enumerations;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.Server;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DateFormat = Meldanix.Common.DateTimeFormat;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// EIS message item containing the message data for the message item type
    /// and meta-data about the request.
    /// </summary>
    public class EISMessageItem : CoreDataObjectContainerSessionBased<eismsgitem>, IDataIndexedById, IAutoNameable
    {
        //---------------------------
        //---------------------------
        #region enumerators
        //---------------------------
        //---------------------------
        /// <summary>
        /// Describes the message item statuses.
        /// </summary>
        public enum MessageItemStatus : long
        {
            /// <summary>
            /// Stored as a long in the status column; the cast in Status accepts any stored value,
            /// including ones outside these names.
            /// </summary>
            NotProcessed = 0,
            New = NotProcessed,
            Success = 1,
            Failure = 2,
            Retrying = 3,

            // Names the callers use; no caller or data shows their numbers, so they take unused ones.
            Error = 4,
            Failed = 5,
            FailedRetried = 6,
            Processed = 7,
            Ready = 8,
            Retry = 9,
            Sent = 10,
            Unprocessed = 11,
        }
        #endregion

        //---------------------------
        //---------------------------
        #region fields
        //---------------------------
        //---------------------------

        private readonly Lazy<EisMessageItemProperties> _messageItemProperties;
        #endregion

        /// <summary>
        /// Properties load lazily on first use, reading Session and ID at that moment, so both must
        /// be set before MessageItemProperties is read.
        /// </summary>
        public EISMessageItem()
            : base()
        {
            // The lazy value is computed once; properties saved after the first read are not seen
            // by this instance.
            _messageItemProperties = new Lazy<EisMessageItemProperties>(() =>
                EisMessageItemProperties.LoadProperties(this.Session?.DataSourceName, this.ID, EisMessageItemProperty.MessageItemPropertyUsage.Request));
        }

        /// <summary>
        /// Chains to the default constructor so the lazy property loader is always set up.
        /// </summary>
        public EISMessageItem(eismsgitem data, Session session)
            : this()
        {
            this.dataObject = data;
            this.Session = session;
        }

        //---------------------------
        //---------------------------
        #region properties
        //---------------------------
        //---------------------------
        /// <summary>
        /// Gets the message item ID.
        /// </summary>
        public long ID
        {
            // Assigned from a generated key in Save for new items; it stays zero until then.
            get { return this.dataObject.eismsgitemnum; }
            set { this.dataObject.eismsgitemnum = value; }
        }

        /// <summary>
        /// Gets the name of the message item.
        /// </summary>
        public string Title
        {
            get { return this.dataObject.itemname; }
            set { this.dataObject.itemname = value; }
        }

        /// <summary>
        /// The ID of the MessageDataType
        /// </summary>
        public long MessageItemTypeId
        {
            get { return this.dataObject.eismsgitemtypenum; }
        }

        /// <summary>
        /// Gets the source <see cref="EISMessageItem"/> ID if this ItemMessageItem is produced as the result of a
        /// transformation" otherwise 0
        /// </summary>
        public long TransformSourceMessageItemID
        {
            // Zero when the item was not created by a transformation.
            get { return this.dataObject.trnsfrmsrceismsgitemnum; }
            private set { this.dataObject.trnsfrmsrceismsgitemnum = value; }
        }

        /// <summary>
        /// Gets the date time that the <see cref="EISMessageItem" /> was created.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return this.dataObject.createddate; }
        }

        /// <summary>
        /// Gets the defined <see cref="EISMessageItemType" />
        /// </summary>
        public EISMessageItemType MessageItemType
        {
            // Looks the type up in the data source cache each time it is read; returns null if the
            // type id is not found.
            get { return EISMessageItemType.FromID(this.Session.DataSourceName, this.MessageItemTypeId); }
        }

        /// <summary>
        /// The data content blob num
        /// </summary>
        public long DataBlobNum
        {
            get
            {
                return dataObject.datablobnum;
            }
        }

        /// <summary>
        /// Gets the response blob identifier of the message item.
        /// </summary>
        /// <value>
        /// The response blob identifier.
        /// </value>
        public long ResponseBlobNum
        {
            get
            {
                return this.dataObject.responseblobnum;
            }
            set
            {
                this.dataObject.responseblobnum = value;
            }
        }

        /// <summary>
        /// Obtains a stream for the message data.
        /// </summary>
        /// <param name="session">The session.</param>
        public Stream GetMessageBlob(Session session)
        {
            // Uses the given session rather than the item's own session.
            EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(session);
            return eisMessageItemDataAccess.GetBlobDataAsStream(this.DataBlobNum);
        }

        /// <summary>
        /// Gets or sets the date time that the message item was completed.
        /// </summary>
        public DateTime CompletedDate
        {
            get { return this.dataObject.completeddate; }
            set { this.dataObject.completeddate = value; }
        }

        /// <summary>
        /// Gets the user ID that the message item belongs to.
        /// </summary>
        public long UserID
        {
            get { return this.dataObject.usernum; }
            private set { this.dataObject.usernum = value; }
        }

        /// <summary>
        /// Gets the flags for the message item.
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
            private set { this.dataObject.flags = value; }
        }

        /// <summary>
        /// Gets the retry count.
        /// </summary>
        public long RetryCount
        {
            get { return this.dataObject.retrycount; }
            private set { this.dataObject.retrycount = value; }
        }

        /// <summary>
        /// Gets the current status of the message item as an enumerator.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public MessageItemStatus Status
        {
            get
            {
                // Values outside the enum still cast through without error.
                return (MessageItemStatus)this.dataObject.status;
            }
            private set
            {
                this.dataObject.status = (long)value;
            }
        }

        /// <summary>
        /// Gets the message item properties.
        /// </summary>
        /// <value>
        /// The message item properties.
        /// </value>
        public EisMessageItemProperties MessageItemProperties
        {
            get { return _messageItemProperties.Value; }
        }

        #endregion

        //---------------------------
        //---------------------------
        #region static methods
        //---------------------------
        //---------------------------
        /// <summary>
        /// Returns a message item object associated with the given message database ID
        /// </summary>
        /// <param name="session"></param>
        /// <param name="id">Message ID</param>
        /// <returns>A message item object for the Message ID; otherwise null</returns>
        public static EISMessageItem FromID(Session session, long id)
        {
            EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(session);
            return eisMessageItemDataAccess.GetMessagedataItem(id);
        }
        #endregion

        //---------------------------
        //---------------------------
        #region public methods
        //---------------------------
        //---------------------------
        
        string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
        {
            string output = null;
            // Tokens come from the named "token" group of the auto-name regex; unknown tokens
            // return null.
            switch (options.Match.Groups["token"].Value)
            {
                case "#":
                    return this.ID.ToString();
                case "C":
                    // For "C", a user missing from the cache falls through and yields null.
                    var user = CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this.dataObject.usernum);
                    if (user != null)
                    {
                        return user.DisplayName;
                    }                    
                    break;
                case "D1":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, CreatedDate, DateFormat.ShortDateTime);
                // Associative Array pattern string
                case "<D1":
                    // The "<D1" token goes through the real-time date handler instead of a fixed
                    // short-date format.
                    return AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, CreatedDate);
                case "N":
                    return MessageItemType.Name;
                case "U":
                    // "U" and "R" describe the current session user, not the item's owner as "C"
                    // does.
                    return this.Session.User.Name;
                case "%":
                    return "%";
                case "R":
                    // Falls back to the login name when the real name is empty.
                    return string.IsNullOrEmpty(this.Session.User.RealName) ? this.Session.User.Name : this.Session.User.RealName;
            }
            return output;
        }

        public string AutoNameString
        {
            get
            {
                // The pattern comes from the message item type, so every item of a type follows
                // the same naming rule.
                return this.MessageItemType.AutoNameString;
            }
        }

        public string AutoNameStringLocalized
        {
            get
            {
                return this.AutoNameString;
            }
        }

        public System.Text.RegularExpressions.Regex AutoNameRegex
        {
            get
            {
                // Items share the document auto-name pattern syntax.
                return AutoNameUtility.RegEx.DocumentAutoName;
            }
        }

        /// <summary>
        /// Finds the property.
        /// </summary>
        /// <param name="propertyUsage"></param>
        /// <param name="messageItemPropertyType"></param>
        /// <param name="propertyName">Name of the property.</param>
        public string[] FindValueInMessageProperties(EisMessageItemProperty.MessageItemPropertyUsage propertyUsage, SetPropFromMsgItemSourceType messageItemPropertyType, string propertyName)
        {
            // Returns an empty array when nothing matches or when anything inside fails, since all
            // exceptions are swallowed.
            IList<string> propvalues = new List<string>();
            try
            {
                // The name comparison ignores case, and the source type is cast straight to the
                // property type, so the two enums must share numeric values.
                foreach (var prop in this.MessageItemProperties.Where(m => m.PropertyUsage == propertyUsage && 
                                                                            m.PropertyType == (EisMessageItemProperty.MessageItemPropertyType)messageItemPropertyType && 
                                                                            string.Equals(m.PropertyName, propertyName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Values are comma separated; example: " a, ,b" gives ["a", "b"]. Several
                    // matching properties are concatenated in list order.
                    propvalues.AddRange(prop.PropertyValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(x => !String.IsNullOrWhiteSpace(x)).Select(s => s.Trim()));
                }
            }
            catch
            {
            }

            return propvalues.ToArray();
        }

        #endregion

        //---------------------------
        //---------------------------
        #region internal methods
        //---------------------------
        //---------------------------
        /// <summary>
        /// Automatically apply the expanded name to the document
        /// </summary>
        internal void AutoName()
        {
            // If no autonaming, does nothing.
            string name = AutoNameUtility.Generate(this);

            // If the name hasn't been set
            if(name != null)
            {
                // A null name keeps the existing title.
                this.Title = name;
            }
        }

        /// <summary>
        /// Stores the message item into a database.
        /// </summary>
        internal void Save(Stream stream = null, EisMessageItemProperties msgItemProps = null)
        {
            EISMessageItemDataAccess eisMessageItemData = new EISMessageItemDataAccess(this.Session);

            // New items need a stream; dirty existing items are updated without changing blob
            // data; clean items are not written.
            if(this.dataObject.IsNew)
            {
                if(stream != null)
                {
                    // The key is generated before naming so the "#" token expands to the real ID.
                    this.ID = KeyGenerator.GenerateLegacyKey(this.Session.DataSourceName, LegacyKeys.IDBNUM_EISMSGITEM);

                    // Naming runs on every save, so a title set by hand is replaced whenever the
                    // type has a pattern.
                    AutoName();
                    eisMessageItemData.StoreMessageItem(this.dataObject, stream, msgItemProps);
                }
                else
                {
                    // Thrown before a key is generated, so a failed call uses up no ID.
                    throw new InvalidDataException("Stream cannot be null");
                }
            }

            else if(this.dataObject.IsDirty)
            {
                AutoName();
                eisMessageItemData.Update(this.dataObject);

            }
        }

        /// <summary>
        /// Updates message status to complete and sets end date to the current time
        /// </summary>
        /// <param name="session"></param>
        internal void MarkCompleted(Session session)
        {
            EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(session);
            // Database time is used so completion dates share one clock across servers; status is
            // not changed here.
            dataObject.completeddate = eisMessageItemDataAccess.GetDatabaseTime();
            eisMessageItemDataAccess.Update(dataObject);
        }
        #endregion
    }
}
