/*
 * Looks up client templates for one data source from a per-data-source cache. The cache is filled
 * on first use by reading every fhirclienttemplate row and wrapping each in a ClientTemplate.
 * Every public lookup goes through getCachedClientTemplates and scans the cached values linearly,
 * matching by keyword set ID, by parameter name ignoring case, or by resource type. A lookup
 * returns null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.FHIR.Configuration.Data
{
    /// <inheritdoc />
    public class ClientTemplateDataAccess : IClientTemplateDataAccess
    {
        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// Built once and shared by all instances; it selects every fhirclienttemplate row with no
        /// filter.
        /// </summary>
        private static readonly IQuery _getClientTemplates =
            ((IEndOfQuery)Select.From<fhirclienttemplate>()).EndQuery;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientTemplateDataAccess"/> class.
        /// </summary>
        /// <param name="dataSourceName">The data source.</param>
        public ClientTemplateDataAccess(string dataSourceName)
        {
            Meldanix.Common.Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            _dbContext = new DatabaseContext(dataSourceName);
        }

        /// <inheritdoc />
        public IClientTemplate GetClientTemplateByKeysetID(long keysetID)
        {
            return getCachedClientTemplates().Values
                .FirstOrDefault(x => x.AutofillKeywordSetID == keysetID);
        }

        /// <inheritdoc />
        public IClientTemplate GetClientTemplate(string parameterName)
        {
            return getCachedClientTemplates().Values
                .FirstOrDefault(x => x.ParameterName.Equals(parameterName, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc />
        public IClientTemplate GetDocumentTypeTemplate()
        {
            // If several ValueSet templates exist, the result is whichever the dictionary
            // enumerates first.
            return getTemplatesByResourceType(ResourceType.ValueSet).FirstOrDefault();
        }

        /// <inheritdoc />
        public IClientTemplate GetDocumentNotificationTemplate()
        {
            return getTemplatesByResourceType(ResourceType.DocumentReference)
                .FirstOrDefault();
        }

        private IEnumerable<IClientTemplate> getTemplatesByResourceType(ResourceType resourceType)
        {
            // ToList materializes the matches, so callers enumerate a fixed list rather than a
            // query over the cache.
            return getCachedClientTemplates().Values.Where(c => c.ResourceType == resourceType)
                .ToList();
        }

        private IEnumerable<IClientTemplate> loadClientTemplates()
        {
            IList<IClientTemplate> templates = new List<IClientTemplate>();
            var aggregatedObjects = _dbContext.Execute(_getClientTemplates);

            foreach (var aggregatedObject in aggregatedObjects)
            {
                templates.Add(
                    new ClientTemplate(
                        aggregatedObject.GetDataObject<fhirclienttemplate>()
                        )
                    );
            }

            return templates;
        }

        private IReadOnlyDictionary<long, IClientTemplate> getCachedClientTemplates()
        {
            // The factory runs only when the cache holds nothing for this data source name under
            // CacheKey.FHIRClientTemplate. It ignores dsn and reads through _dbContext. Two rows
            // with the same ID make ToDictionary throw.
            return CoreUtility.GetDatasourceCollection(_dbContext.DataSourceName,
                (dsn) => loadClientTemplates().ToDictionary(t => t.ID), CacheKey.FHIRClientTemplate);
        }
    }
}
