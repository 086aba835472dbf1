using Meldanix.OnBaseApps.Attributes;

namespace Meldanix.OnBaseApps.Enumerations
{
    /// <summary>
    /// The toast message type.
    /// </summary>
    public enum ToastMessageType
    {
        /// <summary>
        /// A neutral toast message.
        /// </summary>
        [EnumStringValue("simple")]
        Simple,

        /// <summary>
        /// A success toast message.
        /// </summary>
        [EnumStringValue("success")]
        Success,

        /// <summary>
        /// A warning toast message.
        /// </summary>
        [EnumStringValue("warning")]
        Warning,

        /// <summary>
        /// An error toast message.
        /// </summary>
        [EnumStringValue("error")]
        Error
    }
}
