/*
 * Pairs a batch with the lock record found for it and exposes that lock's status and holder. The
 * constructor checks both arguments with Guard. The holder is resolved from the cached user info
 * of the batch session's data source.
 */
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
    public class BatchLockStatus
    {
        private LockableItem _lockableItem;
        private IBatch _batch;

        public BatchLockStatus(IBatch batch, LockableItem currentLock)
        {
            Guard.VerifyArgumentNotNull(batch, "batch");
            Guard.VerifyArgumentNotNull(currentLock, "curentLock");
            this._batch = batch;
            this._lockableItem = currentLock;
        }

        public LockStatus Status
        {
            get { return _lockableItem == null ? LockStatus.Unknown : _lockableItem.LockStatus; }
        }

        public LockableItem LockableItem
        {
            get { return _lockableItem; }
        }

        public IBatch Batch
        {
            get { return _batch; }
        }

        public UserInfo UserWithLock
        {
            get
            {
                UserInfo userInfo = null;
                if (_lockableItem != null)
                {
                    // Looks the lock's UserID up again on each read of this property, using the
                    // batch's Session to pick the data source.
                    userInfo = CachedUserInfoProvider.GetCachedUserInfo(_batch.Session.DataSourceName).Find(_lockableItem.UserID);
                }
                return userInfo;
            }
        }
    }
}
