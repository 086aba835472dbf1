/*
 * Builds Outlook synchronization managers for sessions. The seven shared providers, services and
 * helpers are checked for null once and kept, and each call hands them, together with the given
 * session, to a new manager.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.Common;

namespace Meldanix.WorkView.Core
{
    internal class OutlookSynchronizationManagerFactory : IOutlookSynchronizationManagerFactory
    {
        private readonly IProviderAccess _providerAccess;
        private readonly IServiceAccess _serviceAccess;
        private readonly IMacroStringManagerFactory _macroStringManagerFactory;
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IWorkViewUtility _workViewUtility;
        private readonly IObjectSyncService _objectSyncService;
        private readonly IObjectSyncProvider _objectSyncProvider;

        public OutlookSynchronizationManagerFactory(
            IProviderAccess providerAccess, IServiceAccess serviceAccess, ICoreAbsStrings coreAbsStrings,
            IWorkViewUtility workViewUtility, IMacroStringManagerFactory macroStringManagerFactory, 
            IObjectSyncService objectSyncService, IObjectSyncProvider objectSyncProvider)
        {
            // All seven dependencies are rejected here if null, since the manager's constructor
            // stores them without any check.
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
            Guard.VerifyArgumentNotNull(serviceAccess, nameof(serviceAccess));
            Guard.VerifyArgumentNotNull(macroStringManagerFactory, nameof(macroStringManagerFactory));
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(workViewUtility, nameof(workViewUtility));
            Guard.VerifyArgumentNotNull(objectSyncService, nameof(objectSyncService));
            Guard.VerifyArgumentNotNull(objectSyncProvider, nameof(objectSyncProvider));

            _providerAccess = providerAccess;
            _serviceAccess = serviceAccess;
            _macroStringManagerFactory = macroStringManagerFactory;
            _coreAbsStrings = coreAbsStrings;
            _workViewUtility = workViewUtility;
            _objectSyncService = objectSyncService;
            _objectSyncProvider = objectSyncProvider;
        }

        /// <summary>
        /// Every call returns a new manager bound to the session passed in; the session itself is
        /// not checked.
        /// </summary>
        public IOutlookSynchronizationManager CreateOutlookSynchronizationManager(ISession session)
        {
            // Arguments go by position in the manager's constructor order, which differs from this
            // constructor's: there the macro string factory comes before the string resource, so
            // any reordering must follow the manager's signature.
            return new OutlookSynchronizationManager(
                _providerAccess, 
                _serviceAccess, 
                _macroStringManagerFactory,
                _coreAbsStrings,
                _workViewUtility,
                _objectSyncService,
                _objectSyncProvider,
                session
            );
        }
    }
}
