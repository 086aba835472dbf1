using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.Core.FHIR.Data;
using System;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents the fhireventlog table
    /// </summary>
    public sealed class FHIREventLog
    {
        /// <summary>
        /// Defines the struct EventLogBuilder which includes information to log an FHIR event to the log table.
        /// </summary>
        public struct EventLogBuilder
        {
            /// <summary>
            /// Gets or sets the user id.
            /// </summary>
            /// <value>
            /// The user id.
            /// </value>
            public long UserId { get; set; }

            /// <summary>
            /// Gets or sets the action id.
            /// </summary>
            /// <value>
            /// The action id.
            /// </value>
            public FHIRAction ActionId { get; set; }

            /// <summary>
            /// Gets or sets the subaction id.
            /// </summary>
            /// <value>
            /// The subaction id.
            /// </value>
            public FHIRSubaction SubactionId { get; set; }

            /// <summary>
            /// Gets or sets the resource id.
            /// </summary>
            /// <value>
            /// The resource id.
            /// </value>
            public string ResourceId { get; set; }

            /// <summary>
            /// Gets or sets the message text.
            /// </summary>
            /// <value>
            /// The message text.
            /// </value>
            public string MessageText { get; set; }

            /// <summary>
            /// Gets or sets the client endpoint.
            /// </summary>
            /// <value>
            /// The client endpoint.
            /// </value>
            public string ClientEndpoint { get; set; }

            /// <summary>
            /// Gets or sets the caller id.
            /// </summary>
            /// <value>
            /// The caller id.
            /// </value>
            public long CallerId { get; set; }

            /// <summary>
            /// Gets or sets the caller type.
            /// </summary>
            /// <value>
            /// The caller type.
            /// </value>
            public long CallerType { get; set; }
        }

        /// <summary>
        /// The actual data row for this record
        /// </summary>
        private readonly fhireventlog _dataObject;

        /// <summary>
        /// Unique identifier for the event in <see cref="FHIREventLog"/>
        /// </summary>
        public long ID => _dataObject.fhireventlognum;

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        public long UserId {
            // Every property of this class reads from and writes to the backing row, so the row
            // always holds the current values without any separate copy step.
            get => _dataObject.usernum;
            private set => _dataObject.usernum = value;
        }

        /// <summary>
        /// Gets the log date, date of this event
        /// </summary>
        public DateTime LogDate {
            get => _dataObject.logdate;
            private set => _dataObject.logdate = value;
        }

        /// <summary>
        /// Gets the action identifier.
        /// </summary>
        public FHIRAction ActionId {
            // Actions are stored as a long and converted back to the enum when read; a stored
            // number with no matching member is left to Enum<FHIRAction>.Parse to handle.
            get => (Enum<FHIRAction>.Parse(_dataObject.actionnum));
            // The cast stores the enum's underlying numeric value, so renumbering FHIRAction
            // members changes how rows written earlier are read back.
            private set => _dataObject.actionnum = (long)value;
        }

        /// <summary>
        /// Gets the sub action identifier.
        /// </summary>
        public FHIRSubaction SubActionId {
            // The same numeric round trip applies to subactions as to actions, through
            // FHIRSubaction.
            get => (Enum<FHIRSubaction>.Parse(_dataObject.subactionnum));
            private set => _dataObject.subactionnum = (long)value;
        }

        /// <summary>
        /// Gets the resource identifier.
        /// </summary>
        public string ResourceId {
            get => _dataObject.fhirresourceid;
            private set => _dataObject.fhirresourceid = value;
        }

        /// <summary>
        /// Gets the message text.
        /// </summary>
        public string MessageText {
            get => _dataObject.messagetext;
            private set => _dataObject.messagetext = value;
        }

        /// <summary>
        /// Gets the client endpoint.
        /// </summary>
        public string ClientEndpoint {
            get => _dataObject.clientendpoint;
            private set => _dataObject.clientendpoint = value;
        }

        /// <summary>
        /// Gets the caller identifier.
        /// </summary>
        public long CallerId {
            get => _dataObject.callernum;
            private set => _dataObject.callernum = value;
        }

        /// <summary>
        /// Gets the caller type.
        /// </summary>
        public long CallerType {
            get => _dataObject.callertype;
            private set => _dataObject.callertype = value;
        }

        /// <summary>
        /// Gets the internal reference to the DataObject
        /// </summary>
        internal DataObject DataObject => _dataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIREventLog"/> class.
        /// </summary>
        /// <param name="log">The log.</param>
        public FHIREventLog(EventLogBuilder log)
        {
            // Each instance gets a new row object, so the ID is whatever that new row holds until
            // the insert assigns one.
            _dataObject = new fhireventlog();

            // The builder's values are copied onto the row, but LogDate is not set here; the only
            // place in this class that sets it is LogFHIREvent.
            UserId = log.UserId;
            ActionId = log.ActionId;
            SubActionId = log.SubactionId;
            ResourceId = log.ResourceId;
            MessageText = log.MessageText;
            ClientEndpoint = log.ClientEndpoint;
            CallerId = log.CallerId;
            CallerType = log.CallerType;
        }

        /// <summary>
        /// Logs the FHIR event.
        /// </summary>
        public void LogFHIREvent(IDataSource dataSource, EventLogBuilder builder)
        {
            // This method builds and inserts a separate event from the builder, and the instance
            // it is called on is not written to storage.
            var @event = new FHIREventLog(builder);
            var dataAccess = new FHIREventLogDataAccess(dataSource.Name);

            // The log date is taken from the data source server's clock, in the same way
            // DateTimeProvider does, and it must be set before Insert or the row is written
            // without it.
            @event.LogDate = DataSource.GetDataSourceTime(dataSource.Name);
            // The data access object is created per call for the named data source.
            dataAccess.Insert(@event);
        }
    }
}
