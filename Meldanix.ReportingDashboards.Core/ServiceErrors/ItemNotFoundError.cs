/*
 * Error for a configuration item missing from storage, with the code "ITEM_NOT_FOUND_ERROR"; the
 * typed constructor formats a localized message from the item type's text and ID and chains to the
 * message-only constructor.
 */
using System;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    [Serializable()]
    public class ItemNotFoundError : MeldanixException
    {
        public ItemNotFoundError(ICoreAbsStrings coreAbsStrings, ConfigLockType type, long ID)
            : this(coreAbsStrings.GetString("STR_RS_ITEM_CONFIG_NOT_FOUND_ERR_MSG", type.AsString(coreAbsStrings), ID))
        {
        }

        public ItemNotFoundError(string message) : base(message, "ITEM_NOT_FOUND_ERROR") {}
    }
}
