using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    ///     Check if the user has the ability to lock the document.
    ///     Attempt to lock the document if ability is there.
    /// </summary>
    public class LockStrategy : IInitializerStrategy
    {
        private readonly IPermissionProvider _permissionProvider;

        private readonly ILockProvider _lockProvider;

        private readonly IUserProvider _userProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockStrategy"/> class.
        /// Constructor.
        /// </summary>
        /// <param name="lockProvider">The doc lock provider used by the strategy.</param>
        /// <param name="userProvider">Service used to retrieve current user.</param>
        /// <param name="permissionProvider">User permission provider.</param>
        public LockStrategy(
            ILockProvider lockProvider,
            IUserProvider userProvider,
            IPermissionProvider permissionProvider)
        {
            Guard.VerifyArgumentNotNull(lockProvider, nameof(lockProvider));
            Guard.VerifyArgumentNotNull(userProvider, nameof(userProvider));
            Guard.VerifyArgumentNotNull(permissionProvider, nameof(permissionProvider));

            this._lockProvider = lockProvider;
            this._userProvider = userProvider;
            this._permissionProvider = permissionProvider;
        }

        /// <summary>
        /// The name of this strategy.
        /// </summary>
        public string Name => "lp";

        /// <summary>
        /// Executes the strategy.
        /// </summary>
        /// <param name="dataProvider">Data provider.</param>
        /// <returns>Interpreted information.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var properties = new DocumentLockProperties();

            // When no lock is attempted the returned properties keep their defaults, so
            // LockAcquired is false and no user is reported.
            if (!this.ShouldAttemptToAcquireLock(dataProvider))
            {
                return properties;
            }

            var serviceAccountUserID = this._userProvider.GetCurrentUser().ID;

            var rendition = dataProvider.Rendition;
            var docType = rendition.Document.DocumentType;
            DocumentLockStatus lockStatus;
            // A Dvault lock status counts as acquired even when TryLock itself fails. lockStatus
            // is set by the out parameter and is read on every path after this.
            var lockAcquired = this._lockProvider.TryLock(rendition.Document,
              LockTypes.Document, out lockStatus) || lockStatus.LockStatus == DocumentLock.Dvault;

            // If the exact userID is the same then the CanLock function returns false but the
            // document should still be opened.
            var lockedByUser = lockStatus.LockStatus == DocumentLock.LockedByAnother
                               && lockStatus.UserWithLock.ID == serviceAccountUserID;

            lockAcquired |= lockedByUser;

            properties.LockAcquired = lockAcquired;
            // The lock message is shown only when the lock was not obtained and the document type
            // asks for it.
            properties.DisplayLockMessage = !lockAcquired && docType.Options.DisplayDocumentLockMessage;
            properties.LockType = lockStatus.LockStatus;
            properties.DocLockLockType = lockStatus.DocLockLock;

            // User with lock.
            var user = lockStatus.UserWithLock;
            // UserWithLock may be null, for example when nobody holds the lock, so the user fields
            // are then left unset.
            if (lockStatus.UserWithLock != null)
            {
                properties.UserWithLock = user.DisplayName;
                properties.CurrentUserHasLock = user.ID == serviceAccountUserID;
            }

            return properties;
        }

        /// <summary>
        /// Determines if strategy should attempt to acquire lock.
        /// </summary>
        /// <param name="dataProvider">data provider</param>
        /// <returns>True or false.</returns>
        private bool ShouldAttemptToAcquireLock(InitializationStrategyDataProvider dataProvider)
        {
            var rendition = dataProvider.Rendition;
            var document = rendition.Document;

            // Check client provided override.
            return !dataProvider.ForceReadOnly
              && rendition.RevisionID == rendition.Document.MaximumRevisionID
              && !document.DocumentType.Options.ReadOnly
              && this.ShouldAttemptToAcquireLockCore(document);
        }

        /// <summary>
        /// Determines if the user should attempt to acquire a lock.
        /// </summary>
        /// <param name="document">Document.</param>
        /// <returns>True if should attempt to lock.</returns>
        protected virtual bool ShouldAttemptToAcquireLockCore(IDocument document)
        {
            // Either Modify or ModifyPageData is enough. Subclasses may widen this rule but cannot
            // skip the checks above.
            return
              this._permissionProvider.HasPermissions(document, DocumentPrivilege.Modify)
              || this._permissionProvider.HasPermissions(document, DocumentPrivilege.ModifyPageData);
        }
    }
}
