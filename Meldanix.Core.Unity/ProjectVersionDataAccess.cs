/*
 * Runs the queries and writes for unityprojectver rows and turns each row found into a
 * ProjectVersion carrying this instance's session. Every method uses the one DatabaseContext set
 * in the constructor. Single-row lookups return null when nothing matches, and list lookups skip
 * empty aggregates and return a fully built list. SaveProjectVersion chooses between insert and
 * update from the row's IsNew flag, and UpdateProjectVersion keys the update on project number and
 * version number.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.Core.Unity
{
    internal class ProjectVersionDataAccess
    {
        private readonly DatabaseContext _databaseContext;
        private readonly Session _session;
        internal ProjectVersionDataAccess(Session session, DatabaseContext context)
        {
            _databaseContext = context ?? throw new ArgumentNullException(nameof(context));
            _session = session ?? throw new ArgumentNullException(nameof(session));
        }

        public ProjectVersionDataAccess(Session session)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            _databaseContext = new DatabaseContext(session.DataSourceName);
            _session = session;
        }

        /// <summary>
        /// Leaves _session null, so versions returned through this instance carry no session.
        /// </summary>
        public ProjectVersionDataAccess(string datasourceName)
        {
            if (datasourceName == null)
                throw new ArgumentNullException(nameof(datasourceName));
            _databaseContext = new DatabaseContext(datasourceName);
        }

        /// <summary>
        /// Finds the version whose assembly is used by the handler of the given scripted operation:
        /// the version joins the handler on assembly number, and the handler joins the scripted
        /// operation on handler number. SingleOrDefault throws if more than one row comes back.
        /// </summary>
        public ProjectVersion GetProjectVersionByOperationID(long operationID)
        {
            var query = Select.From<unityprojectver>().InnerJoin<unityhandler>().On
                .Column(unityprojectver.Columns.UNITYASSEMBLYNUM).Equals.Column(unityhandler.Columns.UNITYASSEMBLYNUM)
                .InnerJoin<unityscriptedoper>().On
                .Column(unityhandler.Columns.UNITYHANDLERNUM).Equals.Column(unityscriptedoper.Columns.UNITYHANDLERNUM)
                .Where.Column(unityscriptedoper.Columns.UNITYOPERNUM).Equals.Value.EndQuery;

            var aggregates = _databaseContext.Execute(query, operationID);

            var dataObject = aggregates?.SingleOrDefault()?.GetDataObject<unityprojectver>();

            return dataObject != null
                ? new ProjectVersion(_session, dataObject)
                : null;
        }


        public IEnumerable<ProjectVersion> GetPublishedProjectVersions(Project project)
        {
            // The inner join on assembly number keeps only versions whose number matches a stored
            // assembly row, so unpublished versions with number 0 drop out unless such a row
            // exists. Results come newest first.
            var projectQuery = Select.From<unityprojectver>()
                .InnerJoin<unityassemblyinfo>().On.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM).Equals.Column(unityprojectver.Columns.UNITYASSEMBLYNUM)
                .Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value
                .OrderDescendingBy.Column(unityprojectver.Columns.PROJECTVERSIONNUM).EndQuery;

            var aggregates = _databaseContext.Execute(projectQuery, project.ID);

            IList<ProjectVersion> versions = new List<ProjectVersion>();
            foreach (var aggregate in aggregates)
            {
                var dataObject = aggregate?.GetDataObject<unityprojectver>();
                if (dataObject != null)
                {
                    versions.Add(new ProjectVersion(_session, dataObject));
                }
            }

            return versions;
        }

        /// <summary>
        /// Same ordering as the published query but without the assembly join, so every version of
        /// the project is returned, highest version number first.
        /// </summary>
        public IEnumerable<ProjectVersion> GetAllProjectVersions(Project project)
        {
            Meldanix.Data.StaticQuery.IQuery projectQuery = Select.From<unityprojectver>()
                .Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value
                .OrderDescendingBy.Column(unityprojectver.Columns.PROJECTVERSIONNUM).EndQuery;

            var aggregates = _databaseContext.Execute(projectQuery, project.ID);

            IList<ProjectVersion> versions = new List<ProjectVersion>();
            foreach (var aggregate in aggregates)
            {
                var dataObject = aggregate?.GetDataObject<unityprojectver>();
                if (dataObject != null)
                {
                    versions.Add(new ProjectVersion(_session, dataObject));
                }
            }

            return versions;
        }

        /// <summary>
        /// Sorting by version number descending and taking the first row yields the highest
        /// version; for example, rows 1, 2 and 5 give version 5. Returns null when the project has
        /// none.
        /// </summary>
        public ProjectVersion GetLatestScriptVersion(long scriptID)
        {
            var projectQuery = Select.From<unityprojectver>()
                    .Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value
                    .OrderDescendingBy.Column(unityprojectver.Columns.PROJECTVERSIONNUM).EndQuery;

            var aggregate = _databaseContext.Execute(projectQuery, scriptID)?.FirstOrDefault();

            var dataObject = aggregate?.GetDataObject<unityprojectver>();

            return dataObject != null
                ? new ProjectVersion(_session, dataObject)
                : null;
        }

        /// <summary>
        /// Matches on the full key, project number plus version number, so at most one row is
        /// expected; more than one makes SingleOrDefault throw.
        /// </summary>
        public ProjectVersion GetScriptVersion(long scriptID, long version)
        {
            var projectQuery = Select.From<unityprojectver>()
                .Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value
                .And.Column(unityprojectver.Columns.PROJECTVERSIONNUM).Equals.Value.EndQuery;

            var aggregates = _databaseContext.Execute(projectQuery, scriptID, version);

            var dataObject = aggregates?.SingleOrDefault()?.GetDataObject<unityprojectver>();

            return dataObject != null
                ? new ProjectVersion(_session, dataObject)
                : null;
        }

        /// <summary>
        /// Looks up the version published as the given assembly. Passing 0 would match every
        /// unpublished version and make SingleOrDefault throw when more than one exists.
        /// </summary>
        public ProjectVersion GetScriptVersion(long assemblyID)
        {
            var projectQuery = Select.From<unityprojectver>().Where.Column(unityprojectver.Columns.UNITYASSEMBLYNUM).Equals.Value.EndQuery;

            var aggregates = _databaseContext.Execute(projectQuery, assemblyID);

            var dataObject = aggregates?.SingleOrDefault()?.GetDataObject<unityprojectver>();

            return dataObject != null
                ? new ProjectVersion(_session, dataObject)
                : null;
        }

        public IEnumerable<ProjectVersion> GetProjectVersionsReferencingImportedAssembly(AssemblyName assemblyName)
        {
            // Joins each project and version to its references for that exact version number, then
            // to the referenced assembly, limited to assembly type 2. Distinct collapses repeats
            // from several matching references, and results come ordered by project, then version.
            var query = Select.Distinct.Columns(unityprojectinfo.Columns.All, unityprojectver.Columns.All)
                .From<unityprojectinfo>().InnerJoin<unityprojectver>().On.Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Column(unityprojectver.Columns.UNITYPROJECTNUM)
                .InnerJoin<unityprojectref>().On.Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Column(unityprojectref.Columns.UNITYPROJECTNUM).And.Column(unityprojectref.Columns.PROJECTVERSIONNUM).Equals.Column(unityprojectver.Columns.PROJECTVERSIONNUM)
                .InnerJoin<unityassemblyinfo>().On.Column(unityprojectref.Columns.UNITYASSEMBLYNUM).Equals.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM).And.Column(unityassemblyinfo.Columns.ASSEMBLYTYPE).Equals.ConstantValue(2L)
                .Where.Column(unityassemblyinfo.Columns.ASSEMBLYFULLNAME).Like.Value
                .OrderAscendingBy.Column(unityprojectver.Columns.UNITYPROJECTNUM).OrderAscendingBy.Column(unityprojectver.Columns.PROJECTVERSIONNUM)
                .EndQuery;

            // The comma after the simple name means that, for example, Foo matches full names
            // beginning "Foo," but not ones beginning "FooBar,", with * as the rest of the Like
            // pattern.
            var searchValue = assemblyName.Name + ",*";

            var aggregates = _databaseContext.Execute(query, searchValue);

            IList<ProjectVersion> versions = new List<ProjectVersion>();
            foreach (var aggregate in aggregates)
            {
                // Only the unityprojectver part of each joined row is kept; the project info
                // columns are selected but not used here.
                var dataObject = aggregate?.GetDataObject<unityprojectver>();
                if (dataObject != null)
                {
                    versions.Add(new ProjectVersion(_session, dataObject));
                }
            }

            return versions;
        }

        public void SaveProjectVersion(ProjectVersion projectVersion)
        {
            // New rows are inserted in their own transaction; any other row is rewritten through
            // UpdateProjectVersion.
            if (projectVersion.DataObject.IsNew)
            {
                using (var transaction = _databaseContext.BeginTransaction())
                {
                    _databaseContext.Insert(projectVersion.DataObject, false);
                    transaction.Commit();
                }
            }
            else
            {
                UpdateProjectVersion(projectVersion);
            }
        }

        public void UpdateProjectVersion(ProjectVersion projectVersion)
        {
            // Sets every column from DataObject but locates the row by ID and Version, which are
            // passed in that order for the two Value placeholders.
            var updateStatement = Update<unityprojectver>.Set.DataObject(projectVersion.DataObject).Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value.And.Column(unityprojectver.Columns.PROJECTVERSIONNUM).Equals.Value.EndQuery;
            _databaseContext.Execute(updateStatement, projectVersion.ID, projectVersion.Version);
        }

        /// <summary>
        /// Returns the source-file row linked to this project and version, or null if there is
        /// none; SingleOrDefault throws if several rows are linked.
        /// </summary>
        public unitysrcxproject GetProjectSourceFileVersion(ProjectVersion projectVersion)
        {
            var sourceFileVersionQuery = Select.From<unitysrcxproject>().Where.Column(unitysrcxproject.Columns.UNITYPROJECTNUM).Equals.Value
                .And.Column(unitysrcxproject.Columns.PROJECTVERSIONNUM).Equals.Value.EndQuery;

            var aggregates = _databaseContext.Execute(sourceFileVersionQuery, projectVersion.ID, projectVersion.Version);

            var file = aggregates?.SingleOrDefault();

            return file?.GetDataObject<unitysrcxproject>();
        }
    }
}
