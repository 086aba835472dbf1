using System;
namespace Meldanix.Unity.EnterpriseIntegrationServer
{
    /// <summary>
    /// Message fault object.
    /// </summary>
    public class MessageFault
    {
        /// <summary>
        /// ID of this EIS Fault instance.
        /// </summary>
        public long ID { get; }
        /// <summary>
        /// Date the message fault was logged within the system.
        /// </summary>
        public DateTime LogDate { get; }
        /// <summary>
        /// The message associated with the EIS message fault.
        /// </summary>
        public string Message { get; }
        /// <summary>
        /// The category with which the message fault is associated.
        /// </summary>
        public ObjectCategory MessageCategory { get; }
        /// <summary>
        /// Message instance ID.
        /// </summary>
        public long MessageInstanceID { get; }
        /// <summary>
        /// Message object ID.
        /// </summary>
        public long MessageObjectID { get; }
        /// <summary>
        /// Every value is fixed at construction. The error message becomes Message and the fault
        /// date becomes LogDate.
        /// </summary>
        internal MessageFault(long id, DateTime faultDate, string errorMessage, long messageInstanceId, long messageObjectId, ObjectCategory category)
        {
            ID = id;
            LogDate = faultDate;
            Message = errorMessage;
            MessageInstanceID = messageInstanceId;
            MessageObjectID = messageObjectId;
            MessageCategory = category;
        }
    }
}
