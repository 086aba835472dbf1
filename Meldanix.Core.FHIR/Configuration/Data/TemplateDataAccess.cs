/*
 * Loads fhirtemplate rows as Template objects and returns them by template ID. GetTemplate first
 * validates the ID and then asks getCachedTemplates for a dictionary. That dictionary comes from
 * CoreUtility.GetDatasourceCollection for this data source under the FHIRTemplate key, with
 * LoadTemplate as the builder.
 */
using Meldanix.Common;
using Meldanix.Core.FHIR.Configuration.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Configuration.Data {

    /// <summary>
    /// FHIR template data access
    /// </summary>
    public sealed class TemplateDataAccess : ITemplateDataAccess {
        private readonly DatabaseContext _dbContext;
        public TemplateDataAccess(string dataSourceName) {
            // The name is checked with Guard before the context is created.
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            _dbContext = new DatabaseContext(dataSourceName);
        }

        #region SQL Queries
        private static readonly IQuery _getFHIRTemplate =
                                            Select.From<fhirtemplate>()
                                            .EndQuery;
        #endregion

        private IEnumerable<ITemplate> LoadTemplate() {
            IList<ITemplate> templates = new List<ITemplate>();

            foreach (AggregateDataObject adoSetting in _dbContext.Execute(_getFHIRTemplate)) {
                templates.Add(new Template(adoSetting.GetDataObject<fhirtemplate>()));
            }

            return templates;
        }

        /// <summary>
        /// ToDictionary requires TemplateID to be unique across all rows; a duplicate ID makes it
        /// throw an ArgumentException.
        /// </summary>
        private IReadOnlyDictionary<long, ITemplate> getCachedTemplates() {
            return CoreUtility.GetDatasourceCollection(_dbContext.DataSourceName,
                dsn => LoadTemplate().ToDictionary(e => e.TemplateID),
                CacheKey.FHIRTemplate);
        }

        /// <summary>
        /// Load Template from database
        /// </summary>
        public ITemplate GetTemplate(long id) {
            // A zero ID is rejected before any lookup is made.
            Guard.VerifyArgumentNotZero(id, nameof(id));

            // An ID that is not present yields null, the default out value.
            getCachedTemplates().TryGetValue(id, out ITemplate template);

            return template;
        }
    }
}
