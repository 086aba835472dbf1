/*
 * Groups the migration operations; each read of Scope builds a new ScopeMigrationsApi bound to the
 * same WorkflowApi.
 */
using Meldanix.Workflow.Cca.Api.Models;
using Meldanix.Workflow.Cca.Api.Migrations;

namespace Meldanix.Workflow.Cca.Api
{
    internal class MigrationsApi : ApiBase, IMigrationsApi
    {
        private readonly WorkflowApi _api;

        public MigrationsApi(WorkflowApi api)
        {
            _api = api;
        }

        public IScopeMigrationsApi Scope
        {
            get { return new ScopeMigrationsApi(_api); }
        }
    }
}
