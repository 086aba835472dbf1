/*
 * Wraps a notification row as a read-write object: each property getter reads a column of the
 * wrapped DataObject, and each setter writes back to it. Enum-typed properties are cast to and
 * from the row's long columns. Execute passes this notification and its owner object to the
 * notification service's ExecuteNotification. Send goes through the private send method to
 * SendNotification. The service is reached through the data object helper's ServiceAccess.
 * AttributeDataAddress, AttributeOperator and Value only re-expose TestID, TestOP and TestValue.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents a report notification inside of ReportManager.
    /// </summary>
    public class Notification : BasicDataObjectContainer<Schema.rmnotification>,
        INotification, ISystemNotification
    {
        #region Fields

        private readonly IReportProcessorFactory _reportProcessorFactory;
        /// <summary>
        /// Execute and send reach the notification service only through this helper, so it is
        /// required at construction.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance. 
        /// </summary>
        public Notification(
            string dataSourceName,
            Schema.rmnotification dataObject,
            IDataObjectHelper dataObjectHelper,
            IReportProcessorFactory reportProcessorFactory)
            : base(dataObject)
        {
            Guard.VerifyArgumentNotNull(reportProcessorFactory, "reportProcessorFactory");
            // The data source name must be non-blank and is kept unchanged in DataSourceName.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");

            _reportProcessorFactory = reportProcessorFactory;
            this.DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
        }
        #endregion
        #region Properties

        /// <inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        public long ID
        {
            // ID maps straight to the notificationid column, so assigning it changes the key held
            // by the wrapped row.
            get { return this.DataObject.notificationid; }
            set { this.DataObject.notificationid = value; }
        }

        /// <inheritdoc />
        public NotificationTypes NotificationType
        {
            // Casting the stored long to NotificationTypes accepts any number, even one with no
            // named member, and the setter writes the enum's numeric value back unchanged.
            get { return (NotificationTypes)this.DataObject.notificationtype; }
            set { this.DataObject.notificationtype = (long)value; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return this.DataObject.rmname; }
            set { this.DataObject.rmname = value; }
        }

        /// <inheritdoc />
        public string Description
        {
            get { return this.DataObject.rmdescription; }
            set { this.DataObject.rmdescription = value; }
        }

        /// <inheritdoc />
        public string Recipients
        {
            get { return this.DataObject.rmrecipients; }
            set { this.DataObject.rmrecipients = value; }
        }

        /// <inheritdoc />
        public string OutputContentType
        {
            get { return this.DataObject.outputcontenttype; }
            set { this.DataObject.outputcontenttype = value; }
        }

        /// <inheritdoc />
        public ObjectType OwnerObjectType
        {
            get { return (ObjectType)this.DataObject.ownerobjecttype; }
            set { this.DataObject.ownerobjecttype = (long)value; }
        }

        /// <inheritdoc />
        public long OwnerObjectID
        {
            get { return this.DataObject.ownerobjectid; }
            set { this.DataObject.ownerobjectid = value; }
        }

        /// <inheritdoc />
        public NotificationTestType TestType
        {
            get { return (NotificationTestType)this.DataObject.testtype; }
            // Convert.ToInt64 on the boxed enum yields its underlying number, so the column ends
            // up holding the same value a plain cast would store.
            set { this.DataObject.testtype = System.Convert.ToInt64(value); }
        }

        /// <inheritdoc />
        public long TestID
        {
            // INotification.AttributeDataAddress returns this same value, so setting TestID
            // changes what both members report.
            get { return this.DataObject.testid; }
            set { this.DataObject.testid = value; }
        }

        /// <inheritdoc />
        /// <remarks>This is a synonym for the TestID property.</remarks>
        long INotification.AttributeDataAddress { get { return this.TestID; } }

        /// <inheritdoc />
        public wvOperator TestOP
        {
            get { return (wvOperator)this.DataObject.testop; }
            // The operator is stored as its numeric value, and INotification.AttributeOperator
            // reads it back through this property.
            set { this.DataObject.testop = System.Convert.ToInt64(value); }
        }

        /// <inheritdoc />
        /// <remarks>This is a synonym for the TestOP property.</remarks>
        wvOperator INotification.AttributeOperator { get { return this.TestOP; } }

        /// <inheritdoc />
        public string TestValue
        {
            // Value and this property return the same string, so both change when this setter
            // runs.
            get { return this.DataObject.testvalue; }
            set { this.DataObject.testvalue = value; }
        }

        /// <inheritdoc />
        /// <remarks>This is a synonym for the TestValue property.</remarks>
        public string Value { get { return this.TestValue; } }

        /// <inheritdoc />
        public long TemplateResourceID
        {
            get { return this.DataObject.templateresourceid; }
            set { this.DataObject.templateresourceid = value; }
        }

        /// <inheritdoc />
        public NotificationFlags NotificationFlags
        {
            // Flag combinations are kept as a single long holding the bitwise union. For example,
            // bits 1 and 4 set together are stored as 5 and read back as the same combination.
            get { return (NotificationFlags)this.DataObject.notificationflags; }
            set { this.DataObject.notificationflags = (long)value; }
        }

        /// <inheritdoc />
        public NotificationIterationType IterationFlags
        {
            get { return (NotificationIterationType)this.DataObject.iterationflags; }
            set { this.DataObject.iterationflags = (long)value; }
        }

        /// <inheritdoc />
        public DeliveryFlags DeliveryFlags
        {
            get { return (DeliveryFlags)this.DataObject.deliveryflags; }
            set { this.DataObject.deliveryflags = (long)value; }
        }


        #endregion
        /// <summary>
        /// Defaults mean no attachment list, an attachment limit of long.MaxValue and
        /// sendAsUPopLinks off unless a caller passes other values.
        /// </summary>
        private void send(Meldanix.ISession session, object wvObject, IFilterQuery filterQuery = null, System.Collections.Generic.List<long> attachmentIDs = null, long maxAttachments  = long.MaxValue, bool sendAsUPopLinks = false)
        {
            // This notification itself is handed to the service as the notification to send, along
            // with the target object and the filter query.
            this._dataObjectHelper.ServiceAccess.NotificationService.SendNotification(session, this, wvObject, filterQuery, attachmentIDs, maxAttachments, sendAsUPopLinks);
        }

        /// <summary>
        /// Executes the notification using the specified wvObject as the owner of the notification.
        /// </summary>
        public void Execute(Meldanix.ISession session, IObject wvObject)
        {
            //Just call the notification service
            _dataObjectHelper.ServiceAccess.NotificationService.ExecuteNotification(session, this, wvObject, false, null, long.MaxValue, false);
        }

        /// <summary>
        /// Executes the notification using the specfied wvObject as the owner of the notification.
        /// </summary>
        /// <param name="session">the current session.</param>
        /// <param name="wvObject">the owner of the notification</param>
        /// <param name="bypassLogicToDetermineIfTheNotificationShouldBeSent">Setting this value to true means that the notification will be sent regardless of the 
        /// notification's filter.</param>
        public void Execute(Meldanix.ISession session, IObject wvObject, bool bypassLogicToDetermineIfTheNotificationShouldBeSent, System.Collections.Generic.List<long> attachmentIDs = null, long maxAttachments  = long.MaxValue, bool sendAsUPopLinks = false)
        {
            //Just call the notification service
            _dataObjectHelper.ServiceAccess.NotificationService.ExecuteNotification(session, this, wvObject, bypassLogicToDetermineIfTheNotificationShouldBeSent, attachmentIDs, maxAttachments, sendAsUPopLinks);
        }

        /// <summary>
        /// Sends the notification
        /// </summary>
        public void Send(Meldanix.ISession session, IObject wvObject, IFilterQuery filterQuery)
        {
            // Only the filter query is forwarded, so SendNotification receives null attachment
            // IDs, long.MaxValue and false for the remaining arguments.
            this.send(session, wvObject, filterQuery);
        }

        
    }
}
