using System;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>Represents an object capable of storing lock information</summary>
    public interface ICoreAbsLockableItem
    {
        /// <summary>Gets the product in which the lockable object is implemented</summary>
        /// <remarks>First class product lockable objects include Documents and WorkItems</remarks>
        long ProductType { get; }

        /// <summary>Gets or sets the session id associated with the stored in the lockable item</summary>
        long SessionID { get; set; }

        /// <summary>Gets the workstationID associated with the current lockable item</summary>
        long WorkstationID { get; }

        /// <summary>Gets the lock keyID associated with the lockable item</summary>
        long KeyID { get; }

        /// <summary>Gets or sets the type of the lockable item</summary>
        LockType LockType { get; set; }

        /// <summary>Gets or sets the status of the lockable item</summary>
        CoreAbsLockStatus LockStatus { get; set; }

        /// <summary>
        /// Gets the userID of the lockable item.
        /// </summary>
        /// <remarks>
        /// The userID must be set by OnBase since this is the identifier
        /// which ties the lock to a given session.
        /// </remarks>
        long UserID { get; }

        /// <summary>
        /// Gets or sets the time of the lock.
        /// </summary>
        /// <remarks>
        /// DateTimes are NOT stored with their kind set so all datetimes
        /// will be interpreted as Unspecified even when set to UTC.
        /// </remarks>
        DateTime LockTime { get; set; }

        /// <summary>
        /// Gets the ID associated with the lockable item.
        /// </summary>
        /// <remarks>
        /// On a per document basis, this would be the OBDocNum.
        /// </remarks>
        long ID { get; }
    }
}
