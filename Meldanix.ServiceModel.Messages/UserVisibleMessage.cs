using System;
using System.Runtime.Serialization;

namespace Meldanix.ServiceModel.Messages
{
    /// <summary>
    /// A message to be shown to the user. Derived messages give the text; a warning either
    /// overrides <see cref="IsWarning"/> or sets it.
    /// </summary>
    [DataContract]
    public abstract class UserVisibleMessage : Message, IUserVisibleMessage
    {
        /// <summary>
        /// The message to be shown to the user.
        /// </summary>
        public abstract string Text { get; }

        /// <summary>
        /// Whether or not this message represents a warning.
        /// </summary>
        [DataMember]
        public virtual bool IsWarning { get; protected set; }

        /// <summary>
        /// The page number the message is about, if any.
        /// </summary>
        [DataMember]
        public long? PageNumber { get; protected set; }

        /// <summary>
        /// The local time stamp for when the message was created.
        /// </summary>
        [DataMember]
        public DateTime TimeStampLocal { get; private set; } = DateTime.Now;
    }
}
