using System;

namespace Meldanix.ServiceModel.Messages
{
    /// <summary>
    /// A message added to the processing context to be shown to a user. Processing-specific information such as
    /// workitem ids are used in the implementing classes for troubleshooting purposes.
    /// </summary>
    public interface IUserVisibleMessage
    {
        /// <summary>
        /// The message to be shown to the user.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Whether or not this message represents a warning
        /// </summary>
        bool IsWarning { get; }

        /// <summary>
        /// The page number for the page though which a process appears to have completed (e.g. for bursting)
        /// </summary>
        long? PageNumber { get; }

        /// <summary>
        /// The local time stamp for when the message was created
        /// </summary>
        DateTime TimeStampLocal { get; }
    }
}
