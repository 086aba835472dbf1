/*
 * Error for an item that was expected to be locked but isn't, with the code
 * "CONFIG_ITEM_NOT_LOCKED". Of the three constructors, one uses a fixed localized message and one
 * names the item type and ID; both chain to the message-only constructor.
 */
using System;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    [Serializable]
    public class ItemNotLockedError : MeldanixException
    {
        public ItemNotLockedError(ICoreAbsStrings coreAbsStrings)
            : this(coreAbsStrings.GetString("STR_RS_EXPECTED_LOCK_NOT_FOUND_ON_ITEM"))
        {
        }

        public ItemNotLockedError(ICoreAbsStrings coreAbsStrings, ConfigLockType type, long ID)
            : this(coreAbsStrings.GetString("STR_RS_ITEM_WITH_ID_NOT_LOCKED_BY_USER", type.AsString(coreAbsStrings), ID))
        {
        }

        public ItemNotLockedError(string message) : base(message, "CONFIG_ITEM_NOT_LOCKED") {}
    }
}
