using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error class for when an item is must be locked to do something, but no or an invalid lock on the item exists
    /// </summary>
    [Serializable]
    public class ItemNotLockedError : MeldanixException
    {
        /// <summary>
        /// Constructor that is used to create a standardized message given the criteria that did not match for the item looked for
        /// </summary>
        /// <param name="type">The lock type</param>
        /// <param name="ID">The internal ID of the item that was not locked</param>
        public ItemNotLockedError(ConfigLockType type, long ID)
            : this(Strings.GetString("STR_RS_ITEM_WITH_ID_NOT_LOCKED_BY_USER", type.AsString(), ID))
        {

        }

        /// <summary>
        /// Constructor that is used to create a standardized message for an expected lock that was not found
        /// </summary>
        public ItemNotLockedError()
            : this(Strings.GetString("STR_RS_EXPECTED_LOCK_NOT_FOUND_ON_ITEM"))
        {

        }

        /// <summary>
        /// Error construtor with a defined message
        /// </summary>
        /// <param name="message">The message for the error to specify the user visible reason</param>
        public ItemNotLockedError(string message)
            : base(message, "CONFIG_ITEM_NOT_LOCKED")
        {
        }
    }
}
