/*
 * Implements the session interfaces for the disconnected data source without holding any fields of
 * its own. Every call resolves state from shared static sources at that moment: DataSourceManager
 * supplies the data source, OnBaseDataContext.Current supplies the user, and the current thread
 * supplies the culture. Providers and core contexts are built anew on each property read around
 * that data source, so nothing is cached between calls. User-dependent members need a current data
 * context, such as the one DisconnectedAuthenticator.Authenticate creates.
 */
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Providers;
using Meldanix.Keywords;
using Meldanix.Security;
using System;

namespace Meldanix.Disconnected.Core
{
    public sealed class DisconnectedSession : Meldanix.Common.Core.API.ICommonSession, ISession
    {
        /// <summary>
        /// Each read returns a fresh instance, so two reads are never the same object, though they
        /// behave alike because all state is looked up statically.
        /// </summary>
        public static DisconnectedSession Current { get { return new DisconnectedSession(); } }

        public string ID
        {
            get { return string.Empty; }
        }

        public string DataSourceName
        {
            get { return Common.Core.DataSourceManager.DisconnectedDataSourceName; }
        }

        public Common.Core.API.ICommonDataSource DataSource
        {
            get {
                // The data source is looked up by the disconnected data source name on every read.
                // The explicit ISession implementation below repeats the same lookup and cast.
                return (Common.Core.API.ICommonDataSource)Common.Core.DataSourceManager.Get(this.DataSourceName);
            }
        }

        IDataSource ISession.DataSource
        {
            get
            {
                return (Common.Core.API.ICommonDataSource)Common.Core.DataSourceManager.Get(this.DataSourceName);
            }
        }

        public ICurrencyFormatProvider CurrencyFormatProvider
        {
            // A new provider wraps the current data source on every read, so a caller holding one
            // is unaffected by later reads.
            get { return new CurrencyFormatProvider(this.DataSource); }
        }

        public IKeywordRecordTypeProvider KeywordRecordTypeProvider
        {
            get { return new DisconnectedKeywordRecordTypeProvider(this.DataSource); }
        }

        public IPrivilegeProvider PrivilegeProvider
        {
            get { return new PrivilegeProviderDisconnected(this.DataSource); }
        }

        public T EncryptValueIfNecessary<T>(T unencryptedValue, IKeywordType keywordType, KeywordEncryption encryptionMode)
        {
            // The value is returned unchanged whatever the keyword type or encryption mode.
            return unencryptedValue;
        }

        public bool DisconnectIfRevoked()
        {
            throw new NotImplementedException();
        }

        public bool HasPermission(Meldanix.ClientPrivilege privilege)
        {
            // OverrideRetentionDates is granted without consulting PermissionHelper. Every other
            // privilege is decided by PermissionHelper.HasClientPrivilege.
            if (privilege == Meldanix.ClientPrivilege.OverrideRetentionDates)
            {
                return true;
            }
            return PermissionHelper.HasClientPrivilege(privilege);
        }

        public bool HasPermission(Meldanix.ConfigurationRight right)
        {
            return PermissionHelper.HasConfigurationRight(right);
        }

        public bool IsClientPrivilegeOverridden(Meldanix.ClientPrivilege privilege)
        {
            // Returns false for every privilege, so no privilege is reported as overridden.
            return false;
        }

        public long UserID
        {
            // Requires OnBaseDataContext.Current and its CurrentUser to be set, which happens once
            // an authenticated user's context exists. The value returned is that user's LocalID.
            get { return OnBaseDataContext.Current.CurrentUser.LocalID; }
        }

        public ISecurityManager SecurityManager
        {
            get { throw new NotImplementedException(); }
        }

        public Common.Core.Data.IKeywordDataAccess NewKeywordDataAccess()
        {
            throw new NotImplementedException();
        }

        public IDocumentProvider DocumentProvider
        {
            get { return new DocumentProvider(); }
        }

        public ICoreContext Context
        {
            // Both Context properties create a new DisconnectedCoreContextImpl per read, matching
            // what DisconnectedAuthenticationContext.CreateCoreContext returns.
            get { return new DisconnectedCoreContextImpl(); }
        }

        Meldanix.Common.Core.API.ICommonCoreContext Meldanix.Common.Core.API.ICommonSession.Context
        {
            get
            {
                return new DisconnectedCoreContextImpl();
            }
        }

        public long WorkstationID
        {
            get{
                throw new NotImplementedException();
            }
        }

        public string SessionID
        {
            get{
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The login name of the user the disconnected data context holds.
        /// </summary>
        public string Username
        {
            // Like UserID, this reads from the current data context's user and so needs that
            // context to exist.
            get { return OnBaseDataContext.Current.CurrentUser.Name; }
        }

        public string[] CollectionSpecifierList
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Sessions are made anew on each read of Current, so the culture is the thread's.
        /// </summary>
        public System.Globalization.CultureInfo CurrentCultureInfo
        {
            get { return System.Globalization.CultureInfo.CurrentCulture; }
            // Setting this changes the calling thread's culture. That change outlives this
            // instance and is seen by every later session read on the same thread.
            set { System.Threading.Thread.CurrentThread.CurrentCulture = value; }
        }

        public ISessionCredentialsProvider CredentialsProvider
        {
            get { throw new NotImplementedException(); }
        }

        public object VarcharEncodingCodePage
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public IUser User
        {
            get{
                throw new NotImplementedException();
            }
        }

        public string DateTimeFormat
        {
            get{
                throw new NotImplementedException();
            }
        }

        public ISecurityOverride Security
        {
            get{
                throw new NotImplementedException();
            }
        }
    }
}
