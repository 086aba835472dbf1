/*
 * Provides the FHIR template mappings for one data source, grouped by template ID. The whole
 * fhirtemplatemapping table is read, and each row is given its FHIR path text and keyword type
 * name. The rows are then grouped into a dictionary, which GetByTemplateID reads through
 * CoreUtility's per-data-source collection under the FHIRTemplateMapping key.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared;
using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Configuration.Data
{
    public sealed class TemplateMappingDataAccess : ITemplateMappingDataAccess
    {
        #region members

        private readonly DatabaseContext _dbContext;
        private readonly IFHIRPathProvider _pathProvider;
        private readonly ICoreConfigurationWrapper _coreConfigurationWrapper;

        /// <summary>
        /// The field is static, so the query object is built once and shared by every instance.
        /// </summary>
        private static readonly IQuery _getTemplateMappings = Select.From<fhirtemplatemapping>(null).EndQuery;

        #endregion members

        #region constructors

        public TemplateMappingDataAccess(string dataSourceName, ICoreConfigurationWrapper coreConfigurationWrapper)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(coreConfigurationWrapper, nameof(coreConfigurationWrapper));

            _coreConfigurationWrapper = coreConfigurationWrapper;
            _dbContext = new DatabaseContext(dataSourceName);
            // The path provider is built here with NoOperationIssueWriter and
            // NoOperationOwinLoggerFactory rather than with injected services.
            _pathProvider = new FHIRPathProvider(new DataSourceProvider(dataSourceName), new NoOperationIssueWriter(),
                new NoOperationOwinLoggerFactory());
        }

        #endregion constructors

        #region methods

        private IDictionary<long, IEnumerable<ITemplateMapping>> getTemplateMappings()
        {
            var dictionary = new Dictionary<long, IEnumerable<ITemplateMapping>>();
            var templateMappings = _dbContext.Execute(_getTemplateMappings).Select(ado => ado.GetDataObject<fhirtemplatemapping>());

            IList<ITemplateMapping> list = new List<ITemplateMapping>();

            foreach (var tm in templateMappings)
            {
                // The result of FromId is dereferenced directly, so every row's fhirpathnum must
                // resolve to a path.
                string path = _pathProvider.FromId(tm.fhirpathnum).Text;
                string keywordTypeName = _coreConfigurationWrapper.GetKeywordTypeName(tm.keytypenum);
                var templateMapping = new TemplateMapping(tm, path, keywordTypeName);
                list.Add(templateMapping);
            }

            // Rows are grouped by TemplateID. For example, rows with template IDs 5, 5 and 7 give
            // key 5 with two mappings and key 7 with one. Each value is a deferred Where over the
            // finished list and is evaluated when it is enumerated.
            foreach (var id in list.DistinctBy(m => m.TemplateID).Select(m => m.TemplateID))
            {
                var tms = list.Where(m => m.TemplateID == id);
                dictionary.Add(id, tms);
            }

            return dictionary;
        }

        private IDictionary<long, IEnumerable<ITemplateMapping>> getCachedTemplateMappings()
        {
            // The factory ignores its data source name argument and loads through this instance's
            // own database context.
            return CoreUtility.GetDatasourceCollection(_dbContext.DataSourceName, dsn => getTemplateMappings(), CacheKey.FHIRTemplateMapping);
        }

        public IEnumerable<ITemplateMapping> GetByTemplateID(long templateID)
        {
            Guard.VerifyArgumentNotZero(templateID, nameof(templateID));

            // A template with no mappings yields an empty sequence, never null.
            return getCachedTemplateMappings().TryGetValue(templateID, out var tms) ? tms : Enumerable.Empty<ITemplateMapping>();
        }

        #endregion methods
    }
}
