/*
 * Lists the message broker message types that use a script for enrichment, labelling each with its
 * operation's web operation name and nesting it inside its project when that project exists.
 * Operations and projects are looked up by ID through virtual methods that cache every result,
 * null included, in this instance, so an ID repeated across message types reaches the data layer
 * only once.
 */
using System;
using System.Collections.Generic;

using FenteLor;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class EISMessageBrokerEnrichmentScriptStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// Per-instance caches keyed by project and operation number; because ScriptLookup keeps
        /// this strategy once created, they last as long as that ScriptLookup.
        /// </summary>
        private readonly Dictionary<long, eismbmsgproject> _projects = new Dictionary<long, eismbmsgproject>();
        private readonly Dictionary<long, eisgwoperation> _operations = new Dictionary<long, eisgwoperation>();

        public EISMessageBrokerEnrichmentScriptStrategy(Session session) : base(session)
        {}

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<eismbmsgtype> types = GetMessageTypes(scriptID);
            foreach (eismbmsgtype type in types)
            {
                // The type location is named after its gateway operation rather than the message
                // type itself; a missing operation gives an empty name.
                string friendlyName = GetFriendlyName(type.eisgwoperationnum);
                var typeLocation = new ScriptLocation(LocationType.EISMessageBrokerMessageTypePage, type.eismsgtypenum, friendlyName);
                var project = GetEISMBProject(type.eismsgprojectnum);
                // Without a project row, the type location is yielded on its own instead of being
                // dropped.
                if (project != null)
                {
                    yield return new ScriptLocation(LocationType.EISMessageBrokerProjectPage,
                                                    project.eismsgprojectnum,
                                                    project.eismsgprojectname,
                                                    typeLocation);
                }
                else
                {
                    yield return typeLocation;
                }
            }
        }

        protected virtual IEnumerable<eismbmsgtype> GetMessageTypes(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetEISMessageTypesUsingEnrichmentScript(scriptID);
        }

        protected virtual string GetFriendlyName(long operationID)
        {
            // A data-access object is created even when the cache already holds the operation;
            // only the query is skipped.
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            eisgwoperation operation;
            if (!_operations.TryGetValue(operationID, out operation))
            {
                operation = dataAccess.GetEISOperation(operationID);
                _operations[operationID] = operation;
            }
            return operation != null ? operation.weboperationname : String.Empty;
        }

        protected virtual eismbmsgproject GetEISMBProject(long projectID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            eismbmsgproject project;
            if (!_projects.TryGetValue(projectID, out project))
            {
                project = dataAccess.GetEISMessageBrokerProject(projectID);
                _projects[projectID] = project;
            }
            return project;
        }

    }
}
