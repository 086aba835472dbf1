using System;

using Meldanix.Types;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error class for attempted save or rename of an item to a name that is already in use
    /// </summary>
    [Serializable]
    public class ItemNameInUseError : MeldanixException
    {
        /// <summary>
        /// Constructor that is used to create a standardized message given the criteria that did not match for the item looked for
        /// </summary>
        /// <param name="type">The lock type</param>
        /// <param name="name">The name that is in use</param>
        public ItemNameInUseError(ConfigLockType type, string name)
            : this(Strings.GetString("STR_RS_DUPLICATE_ITEM_ALREADY_EXISTS_IN_SYSTEM", type.AsString(), name))
        {

        }

        /// <summary>
        /// Construct with a defined message
        /// </summary>
        /// <param name="message">The message for the error to specify the user visible reason</param>
        public ItemNameInUseError(string message)
            : base(message, "CONFIG_ITEM_NAME_IN_USE")
        {
        }
    }
}
