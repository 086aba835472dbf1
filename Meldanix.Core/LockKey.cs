using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Wraps one lockkeys row; every property reads the underlying data object directly.
    /// </summary>
    public class LockKey : DataObjectContainer<lockkeys>, ILockable
    {
        /// <summary>
        /// Marked as an error so code cannot create an empty key directly.
        /// </summary>
        [Obsolete("Do not use", true)]
        public LockKey() : base() { }

        /// <summary>
        /// <para> Type of Client </para>
        /// </summary>
        public long ProductType => dataObject.producttype;

        /// <summary>
        /// <para> Session ID </para>
        /// </summary>
        public long SessionID => dataObject.sessionid;

        /// <summary>
        /// <para> The ID of the Workstation holding the lock </para>
        /// </summary>
        public long WorkstationID => dataObject.registernum;

        /// <summary>
        /// <para> ID of the object locked </para>
        /// </summary>
        public long KeyID => dataObject.keynum;

        /// <summary>
        /// <para> Object types </para>
        /// </summary>
        public LockType Type
        {
            get { return (LockType)dataObject.keykeytype; }
            // The enum is stored as its numeric value in the keykeytype column.
            internal set { dataObject.keykeytype = Convert.ToInt64(value); }
        }

        /// <summary>
        /// <para> User ID of the user that checked out the object </para>
        /// </summary>
        public long UserID => dataObject.usernum;

        /// <summary>
        /// <para> time lock was established </para>
        /// </summary>
        public DateTime Time
        {
            get { return dataObject.locktime; }
            set { dataObject.locktime = value; }
        }

        /// <summary>
        /// These members satisfy ILockable and just forward to the row-backed properties.
        /// </summary>
        public long LockKeyID => KeyID;

        public LockType LockType => Type;

        public DateTime LockTime => Time;
    }
}
