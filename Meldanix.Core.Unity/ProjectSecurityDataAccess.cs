/*
 * Reads and replaces the per-user-group rights rows stored for a project, wrapping each row in a
 * ProjectSecurity. Both constructors end with a DatabaseContext that every query runs on. Reading
 * returns a materialized list, and saving deletes the project's rows before inserting the supplied
 * ones in a transaction.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Unity
{
    internal class ProjectSecurityDataAccess
    {
        private readonly DatabaseContext _databaseContext;
        private string dataSourceName;

        /// <summary>
        /// Constructor for ProjectSecurity Data Access
        /// </summary>
        /// <param name="session">Session EP5.  Not a loggin session, but an actual session via GetEpSession(false).
        /// <b>*MUST HAVE Admin RIGHTS*.</b></param>
        public ProjectSecurityDataAccess(Session session)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            dataSourceName = session.DataSourceName;
            _databaseContext = new DatabaseContext(dataSourceName);
        }

        public ProjectSecurityDataAccess(DatabaseContext dbContext)
        {
            if (dbContext == null)
                throw new ArgumentNullException(nameof(dbContext));
            dataSourceName = dbContext.DataSourceName;
            _databaseContext = dbContext;
        }

        /// <summary>
        /// Null aggregates and aggregates without a unityprojectsec object are skipped, so the
        /// result may hold fewer items than rows returned; the list is built eagerly, not streamed.
        /// </summary>
        public IEnumerable<ProjectSecurity> GetProjectSecurity(Project project)
        {
            var projectSecurityQuery = Select.From<unityprojectsec>().Where.Column(unityprojectsec.Columns.UNITYPROJECTNUM).Equals.Value.EndQuery;

            var aggregates = _databaseContext.Execute(projectSecurityQuery, project.ID);

            IList<ProjectSecurity> rights = new List<ProjectSecurity>();
            foreach (var aggregate in aggregates)
            {
                var dataObject = aggregate?.GetDataObject<unityprojectsec>();
                if (dataObject != null)
                {
                    // Each wrapper gets the context's data source name, which
                    // ProjectSecurity.UserGroup uses to look up the group.
                    rights.Add(new ProjectSecurity(_databaseContext.DataSourceName, dataObject));
                }
            }

            return rights;
        }

        /// <summary>
        /// Inserts each right's DataObject as it is, without setting its project number, so callers
        /// must have set ProjectID to project.ID on every item. An empty sequence leaves the
        /// project with no rights rows.
        /// </summary>
        public void SaveProjectSecurity(Project project, IEnumerable<ProjectSecurity> userGroupRights)
        {
            var deleteQuery = Delete<unityprojectsec>.Where.Column(unityprojectsec.Columns.UNITYPROJECTNUM).Equals.Value.EndQuery;
            _databaseContext.Execute(deleteQuery, project.ID);

            using (var transaction = _databaseContext.BeginTransaction())
            {
                foreach (var right in userGroupRights)
                {
                    _databaseContext.Insert(right.DataObject, false);
                }

                transaction.Commit();
            }
        }
    }
}
