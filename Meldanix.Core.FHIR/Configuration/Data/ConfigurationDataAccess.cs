/*
 * Reads FHIR endpoint configuration, HL7 translation tables and endpoint resources from one data
 * source and builds domain objects from them. GetEndpointConfiguration runs several whole-table or
 * joined queries and removes the repeated parent rows of the joins with dictionaries keyed by
 * their numbers. It then links operations to templates and settings in memory, and finally links
 * resources and users to endpoints. GetResourceByType uses getCachedResources, which passes
 * loadEndpointResources to CoreUtility.GetDatasourceCollection under the data source name, and
 * looks the type up in the dictionary that comes back. The queries are static IQuery fields shared
 * by all instances, while each instance has its own database context.
 */
using Meldanix.ChangeControl.Shared;
using Meldanix.Common;
using Meldanix.Core.FHIR.Configuration.Data;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Configuration.Data {
    internal sealed class ConfigurationDataAccess : IConfigurationDataAccess {

        /// <summary>
        /// Used only to turn each template mapping's keytypenum into a keyword type name, in both
        /// loading methods.
        /// </summary>
        private readonly ICoreConfigurationWrapper _coreConfigurationWrapper;
        /// <summary>
        /// Created once in the constructor from the data source name; every query in this class
        /// runs through it.
        /// </summary>
        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// Both arguments are checked with Guard before any field is set; only the data source's
        /// Name is kept, through the new DatabaseContext.
        /// </summary>
        public ConfigurationDataAccess(IDataSource dataSource, ICoreConfigurationWrapper coreConfigurationWrapper) {
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
            Guard.VerifyArgumentNotNull(coreConfigurationWrapper, nameof(coreConfigurationWrapper));

            _coreConfigurationWrapper = coreConfigurationWrapper;
            _dbContext = new DatabaseContext(dataSource.Name);
        }

        /// <summary>
        /// Reports the name held by the context, not the IDataSource object that was passed in.
        /// </summary>
        public string DataSource {
            get {
                return _dbContext.DataSourceName;
            }
        }

        public IEnumerable<IEndpoint> GetEndpointConfiguration() {
            // Holds every operation-to-template link row, used below to find which templates
            // belong to each operation.
            IEnumerable<fhiroperationxtemplate> operationTemplateMappings = _dbContext.Execute(_getOperationTemplateMappings)
                .Select(ado => ado.GetDataObject<fhiroperationxtemplate>());

            // The template join returns one row per mapping, so a template with three mappings
            // appears three times; the dictionary keeps only the first copy of each template
            // number.
            var fhirTemplates = new Dictionary<long, fhirtemplate>();
            var templateMappings = new List<TemplateMapping>();
            foreach (var mapping in _dbContext.Execute(_getTemplateMappings)) {
                fhirtemplate template = mapping.GetDataObject<fhirtemplate>();
                if (template != null && !fhirTemplates.ContainsKey(template.fhirtemplatenum)) {
                    fhirTemplates.Add(template.fhirtemplatenum, template);
                }
                fhirtemplatemapping mappingResult = mapping.GetDataObject<fhirtemplatemapping>();
                // The path text comes from the joined fhirpath row, and the keyword type name is
                // resolved through the configuration wrapper from the mapping's keytypenum.
                TemplateMapping result = new TemplateMapping(mappingResult, mapping.GetDataObject<fhirpath>()?.fhirpathtext,
                    _coreConfigurationWrapper.GetKeywordTypeName(mappingResult.keytypenum));
                templateMappings.Add(result);
            }

            IEnumerable<fhiroperationsettings> operationSettings = _dbContext.Execute(_getOperationSettings)
                .Select(ado => ado.GetDataObject<fhiroperationsettings>());

            // The endpoint join yields one row per endpoint, resource and operation. For example,
            // an endpoint with two resources of two operations each gives four rows: they collapse
            // to one endpoint entry and two resource entries here, while operations receives all
            // four.
            var fhirEndpoints = new Dictionary<long, fhirendpoint>();
            var fhirResources = new Dictionary<long, fhirendpointresource>();
            var operations = new List<ResourceOperation>();
            foreach (var operation in _dbContext.Execute(_getEndpoints)) {
                fhirendpoint endpoint = operation.GetDataObject<fhirendpoint>();
                if (endpoint != null && !fhirEndpoints.ContainsKey(endpoint.fhirendpointnum)) {
                    fhirEndpoints.Add(endpoint.fhirendpointnum, endpoint);
                }

                fhirendpointresource endpointResource = operation.GetDataObject<fhirendpointresource>();
                if (endpointResource != null && !fhirResources.ContainsKey(endpointResource.fhirepresourcenum)) {
                    fhirResources.Add(endpointResource.fhirepresourcenum, endpointResource);
                }

                fhirresourceoperation resourceOp = operation.GetDataObject<fhirresourceoperation>();

                // A template belongs to this operation only if it is linked to it through
                // fhiroperationxtemplate and has the same resource type as the row's endpoint
                // resource; only mappings whose TemplateID is one of those templates are kept. For
                // example, if operation 8 links templates 1 and 2 but only template 1 has the
                // resource's type, only template 1's mappings reach the ResourceOperation.
                IEnumerable<fhiroperationxtemplate> resourceOpTemplates = operationTemplateMappings.Where(oxt => oxt.fhiroperationnum == resourceOp.fhiroperationnum);
                IEnumerable<fhirtemplate> operationTemplates = fhirTemplates.Values.Where(template =>
                    template.fhirrestypenum == endpointResource.fhirrestypenum &&
                    resourceOpTemplates.Any(resOpTemplate => template.fhirtemplatenum == resOpTemplate.fhirtemplatenum));

                IEnumerable<TemplateMapping> filteredTemplateMappings =
                    templateMappings.Where(tm => operationTemplates.Any(t => t.fhirtemplatenum == tm.TemplateID));

                // Settings are matched to the operation by fhiroperationnum; an operation with no
                // settings gets an empty sequence.
                IEnumerable<fhiroperationsettings> fhirOperationSettings = operationSettings
                    .Where(setting => setting.fhiroperationnum == resourceOp.fhiroperationnum);

                var resourceOperation = new ResourceOperation(resourceOp, filteredTemplateMappings, fhirOperationSettings);

                operations.Add(resourceOperation);
            }

            // These three link tables are read in full and then filtered per endpoint in the loop
            // below.
            IEnumerable<fhirendpointxuser> endpointUsers = _dbContext.Execute(_getEndpointUsers)
                .Select(ado => ado.GetDataObject<fhirendpointxuser>());
            IEnumerable<fhirendpointxusergrp> endpointUserGroups = _dbContext.Execute(_getEndpointUserGroups)
                .Select(ado => ado.GetDataObject<fhirendpointxusergrp>());
            IEnumerable<userxusergroup> userGroupUsers = _dbContext.Execute(_getUserGroupUsers)
                .Select(ado => ado.GetDataObject<userxusergroup>());

            var endpoints = new List<IEndpoint>();
            // Only endpoints that appear in the joined query are returned, so an endpoint with no
            // resource row or no operation row is left out.
            foreach (fhirendpoint ep in fhirEndpoints.Values) {
                List<long> endpointUserIDs = new List<long>();
                // With the OAuth2 flag, the allowed users come from the endpoint's user groups,
                // and the members of each group are unioned: groups holding users {1,2} and {2,3}
                // give users 1, 2 and 3, and an endpoint with no groups gets an empty list.
                // Without the flag, the users linked directly to the endpoint are used.
                if (ep.flags.IsFlagSet(FHIREndpointFlags.OAuth2)) {
                    foreach (long endpointUserGroup in endpointUserGroups.Where(ug => ug.fhirendpointnum == ep.fhirendpointnum).Select(u => u.usergroupnum)) {
                        endpointUserIDs = endpointUserIDs.Union(userGroupUsers.Where(u => u.usergroupnum == endpointUserGroup).Select(u => u.usernum)).ToList();
                    }
                }
                else {
                    endpointUserIDs = endpointUsers.Where(u => u.fhirendpointnum == ep.fhirendpointnum).Select(u => u.usernum).ToList();
                }

                // Each of this endpoint's resources is paired with the operations whose
                // EndpointResourceID equals its fhirepresourcenum.
                var endpointResources = fhirResources.Values.Where(res => res.fhirendpointnum == ep.fhirendpointnum).Convert(res => {
                    return new EndpointResource(res, operations.Where(op => op.EndpointResourceID == res.fhirepresourcenum));
                });

                endpoints.Add(new Endpoint(ep, endpointResources, endpointUserIDs));
            }

            return endpoints;
        }

        /// <summary>
        /// Rows of hl7tablemap are grouped by hl7tablenum, and each group becomes one table of
        /// old-to-new value pairs. For example, rows (3, A→B), (3, C→D) and (4, E→F) give table 3
        /// with two translations and table 4 with one. An empty source table yields an empty list.
        /// </summary>
        public IEnumerable<ITranslationTable> GetTranslationTables() {
            var tables = new List<ITranslationTable>();
            var tableGroup = _dbContext.Execute(_getTranslationTables)
                .Select(ado => ado.GetDataObject<hl7tablemap>())
                .GroupBy(t => t.hl7tablenum);

            foreach (IGrouping<long, hl7tablemap> grouping in tableGroup) {
                var table = new TranslationTable(grouping.Key, grouping.Convert(t => new Translation(t.hl7oldvalue, t.hl7newvalue)));
                tables.Add(table);
            }

            return tables;
        }

        /// <summary>
        /// Returns null when no resource of the given type exists, because TryGetValue leaves the
        /// out value at its default.
        /// </summary>
        public IEndpointResource GetResourceByType(ResourceType type) {
            getCachedResources().TryGetValue(type, out IEndpointResource resource);
            return resource;
        }

        /// <summary>
        /// Builds every endpoint resource with its operations; each operation gets the settings
        /// whose fhiroperationnum matches, together with the template mapping list built in this
        /// method.
        /// </summary>
        private IEnumerable<IEndpointResource> loadEndpointResources() {
            IList<IEndpointResource> resources = new List<IEndpointResource>();

            var endpointResourceOperations = new List<ResourceOperation>();

            IEnumerable<fhirresourceoperation> resourceOperations = _dbContext.Execute(_getAllOperations)
                .Select(ado => ado.GetDataObject<fhirresourceoperation>());
            IEnumerable<fhiroperationsettings> operationSettings = _dbContext.Execute(_getOperationSettings)
                .Select(ado => ado.GetDataObject<fhiroperationsettings>());

            _dbContext.Execute(_getOperationTemplateMappings)
                .Select(ado => ado.GetDataObject<fhiroperationxtemplate>());

            var fhirTemplates = new Dictionary<long, fhirtemplate>();
            var templateMappings = new List<TemplateMapping>();

            foreach (var mapping in _dbContext.Execute(_getTemplateMappings)) {
                fhirtemplate template = mapping.GetDataObject<fhirtemplate>();
                if (template != null && !fhirTemplates.ContainsKey(template.fhirtemplatenum)) {
                    fhirTemplates.Add(template.fhirtemplatenum, template);
                }
                fhirtemplatemapping templateMapping = mapping.GetDataObject<fhirtemplatemapping>();
                TemplateMapping result = new TemplateMapping(templateMapping, mapping.GetDataObject<fhirpath>()?.fhirpathtext,
                    _coreConfigurationWrapper.GetKeywordTypeName(templateMapping.keytypenum));
                templateMappings.Add(result);
            }

            foreach (fhirresourceoperation resourceOp in resourceOperations) {
                IEnumerable<fhiroperationsettings> fhirOperationSettings = operationSettings
                    .Where(setting => setting.fhiroperationnum == resourceOp.fhiroperationnum);

                var resourceOperation = new ResourceOperation(resourceOp, templateMappings, fhirOperationSettings);
                endpointResourceOperations.Add(resourceOperation);
            }

            // Each fhirendpointresource row becomes an EndpointResource holding the operations
            // whose EndpointResourceID matches its fhirepresourcenum; a resource with no
            // operations gets an empty sequence.
            foreach (AggregateDataObject ado in _dbContext.Execute(_getEndpointResources)) {
                resources.Add(new EndpointResource(ado.GetDataObject<fhirendpointresource>(),
                    endpointResourceOperations.Where(op => op.EndpointResourceID == ado.GetDataObject<fhirendpointresource>().fhirepresourcenum)));
            }

            return resources;
        }

        /// <summary>
        /// DistinctBy keeps only the first resource of each ResourceType, so ToDictionary never
        /// meets a duplicate key. The loader and the FHIRResource cache key are passed with the
        /// data source name to CoreUtility.GetDatasourceCollection, and its result is the lookup
        /// that GetResourceByType uses.
        /// </summary>
        private IReadOnlyDictionary<ResourceType, IEndpointResource> getCachedResources() {
            return CoreUtility.GetDatasourceCollection(_dbContext.DataSourceName, dsn => loadEndpointResources()
              .DistinctBy(r => r.ResourceType).ToDictionary(r => r.ResourceType), CacheKey.FHIRResource);
        }

        #region SQL Queries

        /// <summary>
        /// Because these are inner joins, endpoints without resources and resources without
        /// operations are dropped from the result.
        /// </summary>
        private static readonly IQuery _getEndpoints = Select
            .Columns(
                fhirendpoint.Columns.All,
                fhirendpointresource.Columns.All,
                fhirresourceoperation.Columns.All)
            .From<fhirendpoint>()
                .InnerJoin<fhirendpointresource>()
                    .On.Column(fhirendpoint.Columns.FHIRENDPOINTNUM).Equals.Column(fhirendpointresource.Columns.FHIRENDPOINTNUM)
                .InnerJoin<fhirresourceoperation>()
                    .On.Column(fhirendpointresource.Columns.FHIREPRESOURCENUM).Equals.Column(fhirresourceoperation.Columns.FHIREPRESOURCENUM)
            .EndQuery;

        private static readonly IQuery _getEndpointUsers = Select
            .From<fhirendpointxuser>()
            .EndQuery;

        private static readonly IQuery _getEndpointUserGroups = Select
            .From<fhirendpointxusergrp>()
            .EndQuery;

        private static readonly IQuery _getUserGroupUsers = Select
            .From<userxusergroup>()
            .EndQuery;

        private static readonly IQuery _getOperationTemplateMappings = Select
            .From<fhiroperationxtemplate>()
            .EndQuery;

        /// <summary>
        /// Because these are inner joins, only templates that have mappings, and only mappings
        /// whose fhirpathnum matches a path row, are returned.
        /// </summary>
        private static readonly IQuery _getTemplateMappings = Select
            .Columns(
                fhirtemplate.Columns.All,
                fhirtemplatemapping.Columns.All,
                fhirpath.Columns.All)
            .From<fhirtemplate>()
                .InnerJoin<fhirtemplatemapping>()
                    .On.Column(fhirtemplate.Columns.FHIRTEMPLATENUM).Equals.Column(fhirtemplatemapping.Columns.FHIRTEMPLATENUM)
                .InnerJoin<fhirpath>()
                    .On.Column(fhirtemplatemapping.Columns.FHIRPATHNUM).Equals.Column(fhirpath.Columns.FHIRPATHNUM)
            .EndQuery;

        private static readonly IQuery _getTranslationTables = Select
            .From<hl7tablemap>()
            .EndQuery;

        private static readonly IQuery _getOperationSettings = Select
            .From<fhiroperationsettings>()
            .EndQuery;

        private static readonly IQuery _getAllOperations = Select
            .From<fhirresourceoperation>().EndQuery;

        private static readonly IQuery _getEndpointResources = Select
            .From<fhirendpointresource>()
            .EndQuery;
        #endregion
    }
}
