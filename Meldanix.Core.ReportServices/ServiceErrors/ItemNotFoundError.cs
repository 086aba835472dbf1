using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error class for attempted access to an item in the config table that could not be found
    /// </summary>
    [Serializable]
    public class ItemNotFoundError : MeldanixException
    {
        /// <summary>
        /// Constructor that is used to create a standardized message given the criteria that did not match for the item looked for
        /// </summary>
        /// <param name="type">The lock type that was sought after</param>
        /// <param name="ID">Internal ID of the item that could not be found</param>
        public ItemNotFoundError(ConfigLockType type, long ID)
            : this(Strings.GetString("STR_RS_ITEM_CONFIG_NOT_FOUND_ERR_MSG", type.AsString(), ID))
        {

        }

        /// <summary>
        /// Constructor with a defined message
        /// </summary>
        /// <param name="message">The message for the error to specify the user visible reason</param>
        public ItemNotFoundError(string message)
            : base(message, "ITEM_NOT_FOUND_ERROR")
        {

        }
    }
}
