/*
 * Supplies every outside service that Platter Management code uses, all through one factory.
 * Session identity comes through properties, and each collaborator (locks, caches, loggers, data
 * access, settings, providers) comes through its own getter. Consumers hold a single
 * IDependencyFactory and ask it for what they need, so a new host only has to implement this one
 * interface.
 */
using System;




namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Interface to be implemented to provide external dependencies
    /// </summary>
    /// <remarks>
    ///		The DataSource should not be accessed via GetDataSource within Platter Management
    /// </remarks>
    public interface IDependencyFactory
    {
        string DataSourceName { get; }
        IUserPM User { get; }
        long WorkstationID { get; }
        long SessionID { get; }
        IDiskGroupLock GetDiskGroupLock();
        ISessionCache GetSessionCache();
        ITempFileFactory GetTempFileFactory();
        IDistributionEmailProvider GetDistributionEmailProvider();
        IReportArchiver GetReportArchiver();
        IPMLogger GetLogger();
        /// <summary>
        /// This overload gives the returned logger a prefix for its messages.
        /// </summary>
        IPMLogger GetLogger(string messagePrefix);
        IDocumentDataAccess GetDocumentDataAccess();
        IConfigurationSettings GetConfigurationSettings();
        IExternalEventData GetExternalEventData();
        ILicenseManager GetLicenseManager();
        ISystemPropertiesPM GetSystemProperties();
        ISystemSettings GetSystemSettings();
        IEventManager GetEventManager();
        IUserInfoProvider GetUserInfoProvider();
        /// <summary>
        /// Each crypto helper is tied to the CryptoContextPM passed in, so callers choose the
        /// context on every request.
        /// </summary>
        ICryptoHelper GetCryptoHelper(CryptoContextPM cryptoContrextPM);
        DateTime GetDataSourceTime();
        DateTime GetUTCDataSourceTime();
        IDataSourceCache GetDataSourceCache();
        ITextEncodingHelper GetTextEncodingHelper();
        IFileTypeProvider GetFileTypeProvider();
        IDocumentLockProvider GetDocumentLockProvider();
        IDocumentDataProvider GetDocumentDataProvider();
        IMaxNumKeyProvider GetMaxNumKeyProvider();
        ISystemTempCache GetSystemTempCache();
        ICacheLogger GetCacheLogger();
        ITransactionLogLogger GetTransactionLogLogger();
    }
}
