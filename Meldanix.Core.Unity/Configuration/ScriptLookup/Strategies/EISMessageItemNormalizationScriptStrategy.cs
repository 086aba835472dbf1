/*
 * Reports where a message item normalization script is used by building a chain of locations from
 * child to parent: the web operation, inside each web service that exposes it, inside that
 * service's web project when one is found. Operations come first, then each operation's services,
 * and then each service's project. Projects are cached per instance, including lookups that found
 * nothing, so a project shared by many services is read once. The three data fetches are virtual
 * and can be overridden.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Unity;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class EISMessageItemNormalizationScriptStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// May hold null values; a project id that was not found is remembered as null and is not
        /// queried again.
        /// </summary>
        private readonly Dictionary<long, eisgwwebproject> _projects =
            new Dictionary<long, eisgwwebproject>();

        public EISMessageItemNormalizationScriptStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptId)
        {
            IEnumerable<eisgwoperation> webOperations = GetWebOperationsUsingScript(scriptId);
            foreach (var op in webOperations)
            {
                var operationLocation = new ScriptLocation(
                    LocationType.EISTweakScript, op.eisgwoperationnum, op.weboperationname);

                IEnumerable<eisgwwebservice> services = GetWebServicesForOperation(op.eisgwoperationnum);
                // An operation with no services is yielded on its own. Otherwise it appears only
                // as the child of each service location. Any and the foreach below each enumerate
                // services.
                if (!services.Any())
                    yield return operationLocation;

                foreach (eisgwwebservice service in services)
                {
                    var serviceLocation = new ScriptLocation(
                        LocationType.WebService, service.eiswebservicenum, service.webservicename, operationLocation);

                    eisgwwebproject webProj = GetWebProject(service.webserviceprojnum);
                    // With no project, the service location carries the operation as its child and
                    // has no parent.
                    if (webProj != null)
                        yield return new ScriptLocation(
                            LocationType.WebProject, webProj.webserviceprojnum, webProj.webprojectname, serviceLocation);
                    else
                        yield return serviceLocation;
                }
            }
        }

        protected virtual IEnumerable<eisgwoperation> GetWebOperationsUsingScript(long scriptId)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            return da.GetEISWebOperationsUsingNormalizationScript(scriptId);
        }

        protected virtual IEnumerable<eisgwwebservice> GetWebServicesForOperation(long operationId)
        {
            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            return da.GetEISWebServicesForOperation(operationId);
        }

        protected virtual eisgwwebproject GetWebProject(long projectId)
        {
            if (!_projects.TryGetValue(projectId, out eisgwwebproject webProj))
            {
                var da = new ScriptLookupDataAccess(Session.DataSourceName);
                webProj = da.GetEISWebProject(projectId);
                // The indexer stores null results as well, unlike a guarded Add.
                _projects[projectId] = webProj;
            }
            return webProj;
        }
    }
}
