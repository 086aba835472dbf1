/*
 * Entry point that holds the session and exposes it and its DataSourceName to the sub-APIs. Each
 * read of Configuration, SystemIssues or Migrations returns a new sub-API bound to this instance.
 */
using Meldanix.Workflow.Cca.Api.Models;

namespace Meldanix.Workflow.Cca.Api
{
    internal class WorkflowApi : ApiBase, IWorkflowApi
    {
        private readonly Meldanix.Core.Session _session;

        public string DataSourceName
        {
            get { return _session.DataSourceName; }
        }

        public Meldanix.Core.Session Session
        {
            get { return _session; }
        }

        public WorkflowApi(Meldanix.Core.Session session)
        {
            _session = session;
        }

        public IConfigurationApi Configuration
        {
            get { return new ConfigurationApi (this); }
        }

        public ISystemIssuesApi SystemIssues
        {
            get { return new SystemIssuesApi(this); }
        }

        public IMigrationsApi Migrations
        {
            get { return new MigrationsApi(this); }
        }
    }
}
