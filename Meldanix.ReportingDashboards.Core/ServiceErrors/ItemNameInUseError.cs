/*
 * Error for a duplicate item name, with the code "CONFIG_ITEM_NAME_IN_USE"; the typed constructor
 * builds a localized message from the item type's text and the clashing name, then chains to the
 * message-only one.
 */
using System;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    [Serializable()]
    public class ItemNameInUseError : MeldanixException
    {
        public ItemNameInUseError(ICoreAbsStrings coreAbsStrings, ConfigLockType type, string name)
            : this(coreAbsStrings.GetString("STR_RS_DUPLICATE_ITEM_ALREADY_EXISTS_IN_SYSTEM", type.AsString(coreAbsStrings), name))
        {
        }

        public ItemNameInUseError(string message) : base(message, "CONFIG_ITEM_NAME_IN_USE") {}
    }
}
