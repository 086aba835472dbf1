/*
 * Builds the object graphs behind Unity integration storage and login. A DatabaseIntegrationStore
 * is assembled from data access, a censor, and a converter between unityappinfo rows and
 * Integration objects. An IntegrationStore then uses a single adaptor for generation, reads,
 * writes and change logging, and an IntegrationAuthenticator pairs such a store with a
 * security-log adaptor. The public methods only call the factory methods, so each call returns a
 * newly built graph bound to the given session or data source name.
 */
using System;
using System.Collections.Generic;

using FenteLor;
using Meldanix.Data;
using Meldanix.Core.Unity.Data.Integrations;
using Meldanix.Core.Unity.Integrations;
using Meldanix.Core.Unity.Utilities;

namespace Meldanix.Core.Unity.Modules
{
    internal class IntegrationModule
    {
        #region Construction Methods

        /// <summary>
        /// Uses the session overload, which is the only one that attaches an IntegrationConfigLog
        /// to record changes.
        /// </summary>
        public IntegrationStore GetIntegrationStore(Session session)
        {
            return CreateIntegrationStore(session);
        }

        /// <summary>
        /// The authenticator's store is built from the data source name alone, so it has no
        /// configuration log.
        /// </summary>
        public IntegrationAuthenticator GetAuthenticator(string dataSourceName)
        {
            return CreateIntegrationAuthenticator(dataSourceName);
        }

        #endregion

        #region Factory Methods

        private static DatabaseIntegrationStore CreateDatabaseIntegrationStore(string dataSourceName)
        {
            // The data access object and IntegrationFactory are both bound to the data source
            // name; unityappinfoFactory is created without one.
            unityappinfoDataAccess dataAccess = new unityappinfoDataAccess(dataSourceName);
            unityappinfoCensor censor = new unityappinfoCensor();
            IntegrationFactory integrationFactory = new IntegrationFactory(dataSourceName);
            DatabaseIntegrationStoreAdaptor convertService = new DatabaseIntegrationStoreAdaptor(new unityappinfoFactory(), integrationFactory);

            return new DatabaseIntegrationStore(dataAccess, censor, convertService);
        }

        private static IntegrationStore CreateIntegrationStore(string dataSourceName)
        {
            DatabaseIntegrationStore databaseStore = CreateDatabaseIntegrationStore(dataSourceName);
            // No configuration log is passed here; in this code the store built this way serves
            // only the authenticator, which calls GetByIdentityName and GetDefault.
            IntegrationStoreAdaptor adaptor = new IntegrationStoreAdaptor(databaseStore, null);

            // One adaptor fills all four service roles, so generation, reads, writes and change
            // logs all route through the same object.
            return new IntegrationStore(adaptor, adaptor, adaptor, adaptor);
        }

        private static IntegrationStore CreateIntegrationStore(Session session)
        {
            DatabaseIntegrationStore databaseStore = CreateDatabaseIntegrationStore(session.DataSourceName);
            // The configuration log is built from the session, so changes made through this store
            // are recorded with it.
            IntegrationConfigLog configLog = new IntegrationConfigLog(session);
            IntegrationStoreAdaptor adaptor = new IntegrationStoreAdaptor(databaseStore, configLog);

            return new IntegrationStore(adaptor, adaptor, adaptor, adaptor);
        }

        private static IntegrationAuthenticator CreateIntegrationAuthenticator(string dataSourceName)
        {
            IntegrationStore store = CreateIntegrationStore(dataSourceName);
            // Authentication events go to an IntegrationSecurityLog for the same data source,
            // wrapped so that it fits the authenticator's ILogService.
            IntegrationSecurityLog securityLog = new IntegrationSecurityLog(dataSourceName);
            IntegrationAuthenticatorAdaptor adaptor = new IntegrationAuthenticatorAdaptor(securityLog);

            return new IntegrationAuthenticator(store, adaptor);
        }

        #endregion

        #region Adapters

        /// <summary>
        /// The converter the database store uses in both directions: Integration objects become
        /// unityappinfo rows through unityappinfoFactory, and rows become Integration objects
        /// through IntegrationFactory.
        /// </summary>
        private class DatabaseIntegrationStoreAdaptor : DatabaseIntegrationStore.IConvertService
        {
            private readonly unityappinfoFactory _unityappinfoFactory;
            private readonly IntegrationFactory _integrationFactory;

            private unityappinfoFactory unityappinfoFactory
            { get { return _unityappinfoFactory; } }
            private IntegrationFactory IntegrationFactory { get { return _integrationFactory; } }

            public DatabaseIntegrationStoreAdaptor(unityappinfoFactory unityappinfoFactory, IntegrationFactory integrationFactory)
            {
                _unityappinfoFactory = unityappinfoFactory;
                _integrationFactory = integrationFactory;
            }

            unityappinfo DatabaseIntegrationStore.IConvertService.Tounityappinfo(Integration target)
            {
                return unityappinfoFactory.Create(target);
            }

            /// <summary>
            /// For updates, the row is built by merging the changes onto the existing integration
            /// rather than from the changes alone.
            /// </summary>
            unityappinfo DatabaseIntegrationStore.IConvertService.Tounityappinfo(
                Integration existing,
                Integration changes)
            {
                return unityappinfoFactory.MergeChanges(existing, changes);
            }

            Integration DatabaseIntegrationStore.IConvertService.ToIntegration(
                unityappinfo target,
                Integration related)
            {
                // A related integration, when given, is passed to IntegrationFactory along with
                // the row; otherwise only the row is converted.
                return
                    related != null ?
                    IntegrationFactory.Create(target, related) :
                    IntegrationFactory.Create(target);
            }
        }

        /// <summary>
        /// Bridges IntegrationStore's four service interfaces to the database store, to static
        /// IntegrationFactory helpers and to the optional configuration log. Each member is
        /// implemented explicitly, so it is reachable only through its interface.
        /// </summary>
        private class IntegrationStoreAdaptor :
            IntegrationStore.IGeneratorService,
            IntegrationStore.IAccessorService,
            IntegrationStore.IMutatorService,
            IntegrationStore.ILogService
        {
            private readonly DatabaseIntegrationStore _databaseStore;
            private readonly IntegrationConfigLog _configLog;

            private DatabaseIntegrationStore DatabaseStore { get { return _databaseStore; } }
            private IntegrationConfigLog ConfigLog { get { return _configLog; } }

            public IntegrationStoreAdaptor(
                DatabaseIntegrationStore databaseStore,
                IntegrationConfigLog configLog)
            {
                _databaseStore = databaseStore;
                _configLog = configLog;

            }

            /// <summary>
            /// Default integrations and modification times come from IntegrationFactory's static
            /// members, not from the database store.
            /// </summary>
            Integration IntegrationStore.IGeneratorService.GenerateStandardDefaultIntegration()
            {
                return IntegrationFactory.CreateStandardDefault();
            }

            System.DateTime IntegrationStore.IGeneratorService.GenerateLastModifiedTime()
            {
                return IntegrationFactory.GetCurrentModificationTime();
            }

            /// <summary>
            /// Reads and writes pass unchanged to the database store, which handles conversion and
            /// persistence.
            /// </summary>
            Integration IntegrationStore.IAccessorService.GetById(LongId id)
            {
                return DatabaseStore.GetById(id);
            }

            IEnumerator<Integration> IntegrationStore.IAccessorService.GetByIds(IEnumerable<LongId> ids)
            {
                return DatabaseStore.GetByIds(ids);
            }

            Integration IntegrationStore.IAccessorService.GetByIdentityName(string name)
            {
                return DatabaseStore.GetByIdentityName(name);
            }

            IEnumerator<Integration> IntegrationStore.IAccessorService.GetAll()
            {
                return DatabaseStore.GetAll();
            }

            Integration IntegrationStore.IMutatorService.CreateNew(Integration source)
            {
                return DatabaseStore.CreateNew(source);
            }

            Integration IntegrationStore.IMutatorService.ModifyExisting(Integration existing, Integration changes)
            {
                return DatabaseStore.ModifyExisting(existing, changes);
            }

            /// <summary>
            /// Each change-log call forwards to ConfigLog, which is null when the store was built
            /// from a data source name instead of a session.
            /// </summary>
            void IntegrationStore.ILogService.LogCreated(Integration result)
            {
                ConfigLog.LogCreated(result);
            }

            void IntegrationStore.ILogService.LogDisplayNameChange(Integration original, Integration result)
            {
                ConfigLog.LogDisplayNameChange(original, result);
            }

            void IntegrationStore.ILogService.LogStatusChange(Integration original, Integration result)
            {
                ConfigLog.LogStatusChange(original, result);
            }

            void IntegrationStore.ILogService.LogOwnerChange(Integration original, Integration result)
            {
                ConfigLog.LogOwnerChange(original, result);
            }

            void IntegrationStore.ILogService.LogIdentityNameChange(Integration original, Integration result)
            {
                ConfigLog.LogIdentityNameChange(original, result);
            }
        }

        /// <summary>
        /// Routes the authenticator's logging: store exceptions go to the error viewer at Error
        /// level, while successes and both kinds of failure go to the security log.
        /// </summary>
        private class IntegrationAuthenticatorAdaptor : IntegrationAuthenticator.ILogService
        {
            private readonly IntegrationSecurityLog _securityLog;

            private IntegrationSecurityLog SecurityLog { get { return _securityLog; } }

            public IntegrationAuthenticatorAdaptor(IntegrationSecurityLog securityLog)
            {
                _securityLog = securityLog;
            }

            public void LogToErrorViewer(System.Exception exception)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(
                    exception,
                    level: Microsoft.Extensions.Logging.LogLevel.Error);
            }

            void IntegrationAuthenticator.ILogService.LogSuccess(Integration integration)
            {
                SecurityLog.LogAuthenticationSuccess(integration);
            }

            public void LogUnknownIdentityFailure(string identity)
            {
                SecurityLog.LogAuthenticationFailureUnknownIdentity(identity);
            }

            void IntegrationAuthenticator.ILogService.LogNotActivatedFailure(Integration integration)
            {
                SecurityLog.LogAuthenticationFailureNotActivated(integration);
            }
        }

        #endregion
    }
}
