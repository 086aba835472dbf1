/*
 * Supplies platter management with core services for one session. Each getter builds a new adapter
 * over either the session or only its data source name, so repeated calls return separate
 * instances. Two kinds of getter build no adapter: GetConfigurationSettings returns the shared
 * ConfigurationSettings.Settings, and the two time methods query the data source directly.
 */
using System;

using Meldanix.Core.CoreServices;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    /// <summary>
    /// Hands platter management the core's services for one session; every call builds a new
    /// wrapper over the session or its data source.
    /// </summary>
    internal class DependencyFactory : IDependencyFactory
    {
        /// <summary>
        /// Held for the factory's lifetime. DataSourceName, WorkstationID, SessionID and User read
        /// it on every access instead of copying values at construction.
        /// </summary>
        private readonly Session _session;

        internal DependencyFactory(Session session)
        {
            _session = session;
        }

        public string DataSourceName { get { return _session.DataSourceName; } }

        /// <summary>
        /// A new UserWrapper is built on each read, pairing the session with its current user.
        /// </summary>
        public IUserPM User { get { return new UserWrapper(_session, _session.User); } }

        public long WorkstationID { get { return _session.WorkstationID; } }

        public long SessionID { get { return _session.SessionID; } }

        public IDiskGroupLock GetDiskGroupLock()
        {
            // Each lock object gets its own LockManager over the same session.
            return new DiskGroupLock(_session, new LockManager(_session));
        }

        public ISessionCache GetSessionCache()
        {
            return new SessionCacheWrapper(_session);
        }

        public ITempFileFactory GetTempFileFactory()
        {
            return new TempFileFactory(_session);
        }

        public IDistributionEmailProvider GetDistributionEmailProvider()
        {
            return new DistributionEmailProvider(_session);
        }

        public IReportArchiver GetReportArchiver()
        {
            return new ReportArchiver(_session);
        }

        public IPMLogger GetLogger()
        {
            return new PMLogger(_session);
        }

        /// <summary>
        /// Same logger as the overload above, with the given prefix passed on to PMLogger.
        /// </summary>
        public IPMLogger GetLogger(string messagePrefix)
        {
            return new PMLogger(_session, messagePrefix);
        }

        public IDocumentDataAccess GetDocumentDataAccess()
        {
            return new DocumentDataAccessWrapper(_session);
        }

        public IConfigurationSettings GetConfigurationSettings()
        {
            // The one settings object is read through the static ConfigurationSettings.Settings,
            // not made per session.
            return ConfigurationSettings.Settings;
        }

        public IExternalEventData GetExternalEventData()
        {
            // This wrapper and several below receive only the data source name, not the session or
            // its user.
            return new ExternalEventDataWrapper(DataSourceName);
        }

        public Meldanix.PlatterManagement.Dependencies.ILicenseManager GetLicenseManager()
        {
            return new LicenseManagerWrapper(DataSourceName);
        }

        public ISystemPropertiesPM GetSystemProperties()
        {
            return new SystemPropertiesWrapper(DataSourceName);
        }

        public ISystemSettings GetSystemSettings()
        {
            return new SystemSettingsWrapper(DataSourceName);
        }

        public IEventManager GetEventManager()
        {
            // Takes no arguments: neither the session nor the data source name.
            return new EventManagerWrapper();
        }

        public Meldanix.PlatterManagement.Dependencies.IUserInfoProvider GetUserInfoProvider()
        {
            return new UserInfoProvider(DataSourceName);
        }

        public Meldanix.PlatterManagement.Dependencies.ICryptoHelper GetCryptoHelper(CryptoContextPM cryptoContrextPM)
        {
            // An unknown context name fails here, in the CryptoHelperWrapper constructor, not at
            // the first encrypt or decrypt.
            return new CryptoHelperWrapper(DataSourceName, cryptoContrextPM);
        }

        public DateTime GetDataSourceTime()
        {
            // Local time as the data source reports it; the next method gives the UTC form.
            return DataSource.GetDataSourceTime(DataSourceName);
        }

        public DateTime GetUTCDataSourceTime()
        {
            return DataSource.GetUTCDataSourceTime(DataSourceName);
        }

        public Meldanix.PlatterManagement.Dependencies.IDataSourceCache GetDataSourceCache()
        {
            // The wrapper holds no state. Callers pass the data source name on each call.
            return new DataSourceCacheWrapper();
        }

        public ITextEncodingHelper GetTextEncodingHelper()
        {
            return new TextEncodingHelper(DataSourceName);
        }

        public Meldanix.IFileTypeProvider GetFileTypeProvider()
        {
            return new FileTypeProvider(_session);
        }

        public IDocumentLockProvider GetDocumentLockProvider()
        {
            return new DocumentLockProvider(_session);
        }

        public IDocumentDataProvider GetDocumentDataProvider()
        {
            return new DocumentDataProviderWrapper(_session);
        }

        public IMaxNumKeyProvider GetMaxNumKeyProvider()
        {
            return new MaxNumKeyProvider(DataSourceName);
        }

        public ISystemTempCache GetSystemTempCache()
        {
            return new SystemTempCacheWrapper(_session);
        }

        public ICacheLogger GetCacheLogger()
        {
            // Writes to a fixed log profile that does not depend on the session.
            return new CacheLogger();
        }

        public ITransactionLogLogger GetTransactionLogLogger()
        {
            return new TransactionLogLogger(_session);
        }
    }
}
