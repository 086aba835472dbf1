using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    ///     Image locking is not the same as other locking. Images can be locked with DocLockLock.
    /// </summary>
    public class ImageLockStrategy : LockStrategy
    {
        /// <summary>
        /// Kept as its own copy because the base class holds its permission provider privately, and
        /// the override below needs it.
        /// </summary>
        private readonly IPermissionProvider _permissionProvider;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="lockProvider">The doc lock provider used by the strategy.</param>
        /// <param name="userProvider">Service used to retrieve current user.</param>
        /// <param name="permissionProvider">User permission provider.</param>
        public ImageLockStrategy(
            ILockProvider lockProvider,
            IUserProvider userProvider,
            IPermissionProvider permissionProvider) :
          base(lockProvider, userProvider, permissionProvider)
        {
            this._permissionProvider = permissionProvider;
        }

        /// <summary>
        /// Determines if the user should attempt to acquire a lock.
        /// </summary>
        /// <remarks>
        /// If other checks fail, we want to also check incase the user can get a
        /// lock after using DSO lock and override.
        /// </remarks>
        /// <param name="document">Document.</param>
        /// <returns>True if should attempt to lock.</returns>
        protected override bool ShouldAttemptToAcquireLockCore(IDocument document)
        {
            // Widens the base rule: a user with the OverrideDocumentLocks privilege still attempts
            // the lock even without Modify or ModifyPageData. The base class's ForceReadOnly,
            // latest-revision and read-only document type checks still apply first, because they
            // are evaluated before this override is reached.
            return
              base.ShouldAttemptToAcquireLockCore(document)
              || this._permissionProvider.HasPermissions(ClientPrivilege.OverrideDocumentLocks);
        }
    }
}
