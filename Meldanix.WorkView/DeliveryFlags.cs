#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Defines flags for how multiple recipients should be handled on the AddressBook object.
    /// </summary>
    [Flags]
    public enum DeliveryFlags
    {
        /// <summary>
        /// Indicates that all recipients within the address book are a part of a single mail function call.
        /// The SMTP environment determines how this is handled.
        /// </summary>
        AllAtOnce = 0x0,

        /// <summary>
        /// Indicates that a mail function call individually handles each recipient within the address book.
        /// </summary>
        PerRecipient = 0x1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        None = 0,
    }
}
