/*
 * Adds a named system property to a data source only when the system property provider does not
 * already list that key. A new property gets a fresh ID from the key generator for the system
 * properties table. It is inserted through the data access facade, and the provider's cache for
 * that data source is then cleared and reloaded. Whether a key exists is decided from the
 * provider's list, not from a direct database query.
 */
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;
using TableDefinitionManager = Meldanix.Data.TableDefinitionManager;

namespace Meldanix.WorkView.Core.Services
{
    internal class SystemPropertyService : ISystemPropertyService
    {
        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IProviderAccess _providerAccess;

        public SystemPropertyService(IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper, IProviderAccess providerAccess)
        {
            Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));

            _dataAccessFacade = dataAccessFacade;
            _dataObjectHelper = dataObjectHelper;
            _providerAccess = providerAccess;
        }

        private ISystemPropertyProvider SystemPropertyProvider
        {
            get
            {
                return _providerAccess.SystemPropertyProvider;
            }
        }

        private ISystemPropertyDataAccess SystemPropertyDataAccess
        {
            get
            {
                return _dataAccessFacade.SystemPropertyDataAccess;
            }
        }

        /// <summary>
        /// Builds an unsaved property around an empty data object. The ID comes from the key
        /// generator using the table name resolved for the rmsystemproperties type, so the ID is
        /// reserved before any insert happens.
        /// </summary>
        private ISystemProperty CreateSystemPropertyInstance(string dataSourceName, string key, string value)
        {
            var dataObject = new rmsystemproperties();

            return new SystemProperty(dataSourceName, dataObject)
            {
                Name = key,
                Value = value,
                ID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmsystemproperties>(false).TableName)
            };
        }

        public void CreateSystemPropertyIfNotPresentInTheDatabase(string dataSourceName, string key, string value)
        {
            // A key that is already present, whatever its value, leaves the data source untouched;
            // an existing value is never overwritten.
            var key_exists = SystemPropertyProvider.GetSystemProperties(dataSourceName)
                .Find(key);

            if (key_exists == null)
            {
                var sysProp = CreateSystemPropertyInstance(dataSourceName, key, value);

                // Insert takes the data object container type, so the SystemProperty instance is
                // cast to the container of rmsystemproperties.
                SystemPropertyDataAccess.Insert((IDataObjectContainer<rmsystemproperties>)sysProp);

                // The cache is cleared only after the insert, so the provider drops any list it
                // loaded before the new row existed.
                SystemPropertyProvider.ClearCache(dataSourceName);

                // The returned list is discarded. The call is made only so the provider loads the
                // data source's properties again right after its cache was cleared.
                SystemPropertyProvider.GetSystemProperties(dataSourceName);
            }
        }
    }
}
