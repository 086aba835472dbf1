/*
 * Looks up the current versions of projects that reference a given assembly, joining version,
 * reference and project rows in one query and wrapping each match as a ProjectVersionDetails. Each
 * constructor ends with a DatabaseContext, either given directly or built from a data source name,
 * and the lookup method runs its query through that context.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Unity
{
    internal class ProjectVersionDetailsDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        public ProjectVersionDetailsDataAccess(DatabaseContext context)
        {
            _databaseContext = context ?? throw new ArgumentNullException("context");
        }

        /// <summary>
        /// Only the session's data source name is used to open a new context; the session itself is
        /// not kept.
        /// </summary>
        public ProjectVersionDetailsDataAccess(Session session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        public ProjectVersionDetailsDataAccess(string datasourceName)
        {
            if (datasourceName == null)
            {
                throw new ArgumentNullException("datasourceName");
            }

            _databaseContext = new DatabaseContext(datasourceName);
        }

        /// <summary>
        /// The second join requires the project's current version to equal the row's version
        /// number, so older versions are dropped. For example, if project 5 is at version 3 and
        /// both versions 2 and 3 reference assembly 9, only version 3 is returned. Only name, type
        /// and description are taken from the project row, which are the fields
        /// ProjectVersionDetails reads.
        /// </summary>
        public IEnumerable<ProjectVersionDetails> GetProjectVersionDetailsReferencingAssembly(long assemblyID)
        {
            var query =
                Select.Columns(unityprojectver.Columns.All, unityprojectinfo.Columns.UNITYPROJECTNAME, unityprojectinfo.Columns.UNITYPROJECTTYPE, unityprojectinfo.Columns.UNITYPROJECTDESC)
                .From<unityprojectver>()
                    .InnerJoin<unityprojectref>()
                    .On.Column(unityprojectref.Columns.UNITYPROJECTNUM).Equals.Column(unityprojectver.Columns.UNITYPROJECTNUM)
                    .And.Column(unityprojectref.Columns.PROJECTVERSIONNUM).Equals.Column(unityprojectver.Columns.PROJECTVERSIONNUM)
                    .InnerJoin<unityprojectinfo>()
                    .On.Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Column(unityprojectver.Columns.UNITYPROJECTNUM)
                    .And.Column(unityprojectinfo.Columns.CURRENTVERSION).Equals.Column(unityprojectver.Columns.PROJECTVERSIONNUM)
                .Where.Column(unityprojectref.Columns.UNITYASSEMBLYNUM).Equals.Value
                .EndQuery;

            // assemblyID fills the single value placeholder in the Where clause.
            var queryResult = _databaseContext.Execute(query, assemblyID);
            IList<ProjectVersionDetails> projectVersionDetails = new List<ProjectVersionDetails>();
            foreach (var row in queryResult)
            {
                unityprojectver version = row?.GetDataObject<unityprojectver>();
                unityprojectinfo project = row?.GetDataObject<unityprojectinfo>();
                // Rows missing either data object are skipped instead of failing, and no matches
                // yields an empty list, never null.
                if (version != null && project != null)
                {
                    projectVersionDetails.Add(new ProjectVersionDetails(version, project));
                }
            }

            return projectVersionDetails;
        }
    }
}
