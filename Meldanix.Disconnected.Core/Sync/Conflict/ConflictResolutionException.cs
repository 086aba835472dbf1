/*
 * Exception raised when a combination of local, remote or accepted item statuses has no defined
 * outcome. Each constructor builds its message from the enum names of the statuses it is given, or
 * takes a message as is.
 */
using System;
using Meldanix.Localization;
namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    class ConflictResolutionException : ApplicationException
    {
        public ConflictResolutionException(AcceptedItemStatus aStatus, ItemStatus rStatus)
            : base("Invalid Status Pairing: AcceptedItemStatus " + aStatus.ToString() + " Remote Status " + rStatus.ToString())
        {
        }

        public ConflictResolutionException(AcceptedItemStatus aStatus, ItemStatus rStatus, ItemStatus lStatus)
            : base("Invalid Status Pairing: AcceptedItemStatus " + aStatus.ToString() + " Remote Status " + rStatus.ToString() + " Local Status " + lStatus.ToString())
        {
        }

        /// <summary>
        /// Parameters are local then remote, the order in which GetChangeStatus passes them.
        /// </summary>
        public ConflictResolutionException(ItemStatus lStatus, ItemStatus rStatus)
            : base("Invalid Status Pairing: Local Status " + lStatus.ToString() + " Remote Status " + rStatus.ToString())
        {
        }

        public ConflictResolutionException(string message)
            : base(message)
        {
        }
    }
}
