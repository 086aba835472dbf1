using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error class for attempted access to an item not available to the user making the request
    /// </summary>
    [Serializable]
    public class InsufficientPrivilegeError : MeldanixException
    {
        /// <summary>
        /// Constructor that is used to create a standardized message given the criteria that did not match for the item looked for
        /// </summary>
        /// <param name="type">The lock type the user was attempting to acquire</param>
        /// <param name="ID">The internal ID of the item the user was attempting to acquire</param>
        public InsufficientPrivilegeError(ConfigLockType type, long ID)
            : this(Strings.GetString("STR_RS_UNABLE_TO_ACQUIRE_CONFIG_LOCK_FOR_ITEM", type.AsString(), ID))
        {

        }

        /// <summary>
        /// Construct with a defined message
        /// </summary>
        /// <param name="message">The message for the error to specify the user visible reason</param>
        public InsufficientPrivilegeError(string message)
            : base(message, "INSUFFICIENT_PRIVILEGE")
        {
        }
    }
}
