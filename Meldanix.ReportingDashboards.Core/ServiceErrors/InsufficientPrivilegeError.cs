/*
 * Error for a user lacking privilege on a configuration item, with the code
 * "INSUFFICIENT_PRIVILEGE"; the typed constructor formats a localized message from the item type's
 * display text and ID before chaining to the message-only constructor.
 */
using System;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    [Serializable()]
    public class InsufficientPrivilegeError : MeldanixException
    {
        public InsufficientPrivilegeError(ICoreAbsStrings coreAbsStrings, ConfigLockType type, long ID)
            : this(coreAbsStrings.GetString("STR_RS_UNABLE_TO_ACQUIRE_CONFIG_LOCK_FOR_ITEM", type.AsString(coreAbsStrings), ID))
        {
        }

        public InsufficientPrivilegeError(string message) : base(message, "INSUFFICIENT_PRIVILEGE") {}
    }
}
