/*
 * Abstract base context that holds the session and data context and hands out providers. The
 * document type group, document type, briefcase and keyset providers and the current user are
 * built as new objects on every property read, each given this context. The remaining providers
 * are left abstract for derived contexts. Disposal follows the Dispose(bool) pattern, with nothing
 * to release at this level.
 */
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;
using Meldanix.Disconnected.Core.Providers.Briefcase;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    public abstract class CoreContext : ICommonCoreContext
    {
        private readonly ISession _session;

        private readonly ICoreDataContext _dataContext;

        public CoreContext(ISession session, ICoreDataContext dataContext)
        {
            _session = session;
            _dataContext = dataContext;
        }

        public ICoreDataContext DataContext
        {
            get { return _dataContext; }
        }

        public ISession Session
        {
            get { return _session; }
        }

        public IDocumentTypeGroupProvider DocumentTypeGroupProvider
        {
            get
            {
                // Each read builds a fresh provider, so nothing is cached and repeated access
                // repeats construction.
                return new DocumentTypeGroupProviderImpl(this);
            }
        }

        public IDocumentTypeProvider DocumentTypeProvider
        {
            get
            {
                return new DocumentTypeProviderImpl(this);
            }
        }

        public IBriefcaseProvider BriefcaseProvider => new BriefcaseProvider(this);

        public IKeysetProvider Keysets
        {
            get
            {
                return new KeysetProviderImpl(this);
            }
        }

        public abstract IKeywordTypeProvider2 KeywordTypes { get; }
        public abstract ICurrencyFormatProvider CurrencyFormatProvider { get; }
        public abstract IKeywordRecordTypeProvider KeywordRecordTypeProvider { get; }
        public abstract ILicenseProvider LicenseProvider { get; }
        public abstract IPermissionProvider PermissionProvider { get; }
        public abstract IUserGroupProvider UserGroupProvider { get; }
        
        public IUser CurrentUser
        {
            get
            {
                // A new wrapper is built on each read around DataContext.CurrentUserDataObject, so
                // it reflects whichever data object the data context holds at that moment.
                return new UserImpl(this, DataContext.CurrentUserDataObject);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Derived contexts override this to release their own resources; the base holds nothing
        /// that needs releasing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }
    }
}
