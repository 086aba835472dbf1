using Schema = FenteLor;
using System;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// WorkView Event Log class.
    /// </summary>
    internal class EventLog : BasicDataObjectContainer<FenteLor.rmeventlog>, IEventLog
    {
        #region Fields and Constructor
        private readonly Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings _strings;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataObject"></param>
        /// <param name="coreAbsStrings"></param>
        public EventLog(Schema.rmeventlog dataObject, CoreAbstractions.Meldanix.Localization.ICoreAbsStrings coreAbsStrings) : base(dataObject)
        {
            // Event type labels are resolved through these strings, so a missing instance would
            // fail only when EventTypeAsString is read.
            Meldanix.Common.Guard.VerifyArgumentNotNull(coreAbsStrings);
            _strings = coreAbsStrings;
        }
        #endregion

        #region Public Variables and Properties
        /// <summary>
        /// Database 'eventid' of the Event Log.
        /// </summary>
        [DatabaseColumn("eventid")]
        public long ID { get { return DataObject.eventid; } }

        /// <summary>
        /// Database 'eventdate' of the Event Log.
        /// </summary>
        [DatabaseColumn("eventdate")]
        public DateTime EventDate { get { return DataObject.eventdate; } }

        /// <summary>
        /// Database 'eventtype' of the Event Log.
        /// </summary>
        [DatabaseColumn("eventtype")]
        public EventLogType EventType { get { return (EventLogType)(int)DataObject.eventtype; } }

        /// <summary>
        /// Database 'transactionid' of the Event Log.
        /// </summary>
        [DatabaseColumn("transactionid")]
        public long TransactionID { get { return DataObject.transactionid; } }

        /// <summary>
        /// Database 'objectid' of the Event Log.
        /// </summary>
        [DatabaseColumn("objectid")]
        public long ObjectID { get { return DataObject.objectid; } }

        /// <summary>
        /// Database 'classid' of the Event Log.
        /// </summary>
        [DatabaseColumn("classid")]
        public long ClassID { get { return DataObject.classid; } }

        /// <summary>
        /// Database 'username' of the Event Log.
        /// </summary>
        [DatabaseColumn("username")]
        public string UserName { get { return DataObject.username; } }

        /// <summary>
        /// Database 'eventdescription' of the Event Log.
        /// </summary>
        [DatabaseColumn("eventdescription")]
        public string Description { get { return DataObject.eventdescription; } }

        /// <summary>
        /// Human-readable description of the events stored 
        /// in the event log for objects.
        /// </summary>
        public string EventTypeAsString
        {
            get
            {
                // The stored event type is a long; casting through int keeps the enum conversion
                // to the 32-bit range the enum uses.
                EventLogType type = (EventLogType)(int)DataObject.eventtype;
                string stringID = String.Empty;

                switch (type)
                {
                    case EventLogType.Added:
                        stringID = "STR_RC_WV_EVENTTYPE_ADDED";
                        break;

                    case EventLogType.Deleted:
                        stringID = "STR_RC_WV_EVENTTYPE_DELETED";
                        break;

                    case EventLogType.Modified:
                        stringID = "STR_RC_WV_EVENTTYPE_MODIFIED";
                        break;

                    case EventLogType.UnDeleted:
                        stringID = "STR_RC_WV_EVENTTYPE_UNDELETED";
                        break;

                    case EventLogType.Viewed:
                        stringID = "STR_RC_WV_EVENTTYPE_VIEWED";
                        break;

                    case EventLogType.TextComment:
                        stringID = "STR_RC_WV_EVENTTYPE_TEXTCOMMENT";
                        break;

                    case EventLogType.DocumentAttached:
                        stringID = "STR_RC_WV_EVENTTYPE_DOCUMENTATTACHED";
                        break;

                    case EventLogType.DocumentDetached:
                        stringID = "STR_RC_WV_EVENTTYPE_DOCUMENTDETACHED";
                        break;

                    case EventLogType.DocumentUpdated:
                        stringID = "STR_RC_WV_EVENTTYPE_DOCUMENTUPDATED";
                        break;

                    // Any stored value outside the listed types, including ones added later, gets
                    // the unknown label instead of an exception.
                    default:
                        stringID = "STR_RC_WV_EVENTTYPE_UNKNOWN";
                        break;
                }

                // Only the string key is chosen here; the text shown depends on the localized
                // strings passed to the constructor.
                return _strings.GetString(stringID);
            }
        }
        #endregion
    }
}
