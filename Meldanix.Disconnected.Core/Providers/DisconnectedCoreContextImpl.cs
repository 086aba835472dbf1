/*
 * Supplies the common core context for offline work. The session and the core data context are
 * captured once, in the constructor. Every provider property builds a new provider each time it is
 * read. Each provider is wired to OnBaseDataContext.Current, to the current session's DataSource,
 * or back to this context. A caller that needs one provider instance across several calls must
 * keep the returned object. Keyword types are not available here.
 */
using System;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Providers.Briefcase;

namespace Meldanix.Disconnected.Core.Providers
{
    internal sealed class DisconnectedCoreContextImpl : ICommonCoreContext
    {
        private readonly ISession _session;
        private readonly ICoreDataContext _dataContext;

        /// <summary>
        /// DisconnectedSession.Current is read only here, so this context keeps the session that
        /// was current when it was built, even if another session becomes current later.
        /// </summary>
        internal DisconnectedCoreContextImpl()
        {
            _session = DisconnectedSession.Current;
            _dataContext = new DisconnectedCoreDataContextImpl();
        }

        #region Implementation of ICoreContext
        public Meldanix.ISession Session
        {
            get { return _session; }
        }

        public Meldanix.Common.Core.Data.ICoreDataContext DataContext
        {
            get { return _dataContext; }
        }

        public Meldanix.ILicenseProvider LicenseProvider
        {
            get { return new Meldanix.Disconnected.Core.Providers.LicenseProvider(OnBaseDataContext.Current); }
        }

        public Meldanix.IPermissionProvider PermissionProvider
        {
            get { return new Meldanix.Disconnected.Core.Providers.PermissionProvider(OnBaseDataContext.Current); }
        }

        public Meldanix.IUserGroupProvider UserGroupProvider
        {
            get { return new Meldanix.Disconnected.Core.Providers.UserGroupProvider(OnBaseDataContext.Current); }
        }

        public Meldanix.Keywords.IKeywordTypeProvider2 KeywordTypes
        {
            // Always throws NotSupportedException, so any caller that reaches this property on
            // this context fails.
            get { throw new NotSupportedException(); }
        }

        public Meldanix.IKeywordRecordTypeProvider KeywordRecordTypeProvider
        {
            get { return new DisconnectedKeywordRecordTypeProvider(DisconnectedSession.Current.DataSource); }
        }

        public Meldanix.IUser CurrentUser
        {
            // Wraps the data context's CurrentUserDataObject in a new UserImpl that holds a
            // reference to this context.
            get { return new Meldanix.Disconnected.Core.Providers.Internal.UserImpl(this, DataContext.CurrentUserDataObject); }
        }

        public Meldanix.ICurrencyFormatProvider CurrencyFormatProvider
        {
            get
            {
                return new Meldanix.Disconnected.Core.Providers.CurrencyFormatProvider(DisconnectedSession.Current.DataSource);
            }
        }

        public IBriefcaseProvider BriefcaseProvider
        {
            get { return new Meldanix.Disconnected.Core.Providers.Briefcase.BriefcaseProvider(this); }
        }

        public Meldanix.IDocumentTypeProvider DocumentTypeProvider
        {
            get { return new Meldanix.Disconnected.Core.Providers.Internal.DocumentTypeProviderImpl(this); }
        }

        public Meldanix.IKeysetProvider Keysets
        {
            get { return new Meldanix.Disconnected.Core.Providers.Internal.KeysetProviderImpl(this); }
        }

        public Meldanix.IDocumentTypeGroupProvider DocumentTypeGroupProvider
        {
            get { return new Meldanix.Disconnected.Core.Providers.Internal.DocumentTypeGroupProviderImpl(this); }
        }

        #endregion
    }
}
