using System;
namespace Meldanix.WorkView
{
    /// <summary>
    /// This class represents an event log object!
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IEventLog : ICoreObjectIndexedById
    {
        /// <summary>
        /// The class ID of the event.
        /// </summary>
        long ClassID { get; }

        /// <summary>
        /// The description of the event.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The date of the event.
        /// </summary>
        DateTime EventDate { get; }

        /// <summary>
        /// The type of event, based on the Flag which is shown in the Capture Diagnostic window.
        /// </summary>
        EventLogType EventType { get; }

        /// <summary>
        /// The type of event, represented as a string.
        /// </summary>
        string EventTypeAsString { get; }

        /// <summary>
        /// The object ID of the event.
        /// </summary>
        long ObjectID { get; }

        /// <summary>
        /// The transaction ID of the event.
        /// </summary>
        long TransactionID { get; }

        /// <summary>
        /// The name of the user.
        /// </summary>
        string UserName { get; }
    }
}
