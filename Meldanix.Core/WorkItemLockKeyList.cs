namespace Meldanix.Core
{
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// Represents a collection of WorkItemLockKeys
    /// </summary>
    public class WorkItemLockKeyList : DataObjectList<WorkItemLockKey>
    {
        #region Constructor(s)
        /// <summary>
        /// Create an empty instance of a list of lock-keys
        /// </summary>
        public WorkItemLockKeyList()
        {
        }
        #endregion Constructor(s)
    }
}
