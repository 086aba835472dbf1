namespace Meldanix.Core.FHIR.Configuration
{
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.TypeLoader;

    /// <inheritdoc />
    [MeldanixTypeLoaderRegister(Category = MeldanixClassCategory.Service, InstantiationMethod = InstantiationMethod.Interface)]
    internal sealed class TranslationProvider : ITranslationProvider
    {
        private readonly IConfigurationDataAccess _configurationDataAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationProvider"/> class.
        /// </summary>
        /// <param name="configurationDataAccess">The configuration data access.</param>
        public TranslationProvider(IConfigurationDataAccess configurationDataAccess)
        {
            Guard.VerifyArgumentNotNull(configurationDataAccess, nameof(configurationDataAccess));
            _configurationDataAccess = configurationDataAccess;
        }

        /// <inheritdoc />
        public ITranslationTable FromID(long id)
        {
            // An unknown table ID returns null, not an empty table.
            getCachedTranslationTables().TryGetValue(id, out ITranslationTable translationTable);
            return translationTable;
        }

        private IReadOnlyDictionary<long, ITranslationTable> getCachedTranslationTables()
        {
            // Tables are cached per data source under CacheKey.FHIRTranslationTable, and the factory
            // ignores dsn in favour of the injected data access. A duplicate table ID makes
            // ToDictionary throw.
            return CoreUtility.GetDatasourceCollection(_configurationDataAccess.DataSource, dsn =>
                _configurationDataAccess.GetTranslationTables().ToDictionary(t => t.ID)
            , CacheKey.FHIRTranslationTable);
        }
    }
}
