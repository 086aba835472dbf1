/*
 * Persists reference rows that link Unity assemblies either to a project version or to another
 * assembly. Both save methods run their inserts inside one transaction on a DatabaseContext, which
 * is either supplied directly or created from a session's data source name. The project-version
 * form first deletes the rows already stored for that project and version number, so the saved set
 * replaces the old one.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Core.Unity.Data;

namespace Meldanix.Core.Unity
{
    internal class ProjectReferenceDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        public ProjectReferenceDataAccess(DatabaseContext dbContext)
        {
            _databaseContext = dbContext ?? throw new ArgumentNullException(nameof(dbContext));
        }

        public ProjectReferenceDataAccess(Session session)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// Replaces the version's reference set: rows keyed by project ID and version number are
        /// deleted, then one row per assembly is inserted. An empty sequence leaves the version
        /// with no references.
        /// </summary>
        public void SaveReferences(ProjectVersion projectVersion, IEnumerable<AssemblyInfo> references)
        {
            var deleteStatement = Delete<unityprojectref>.Where
                .Column(unityprojectref.Columns.UNITYPROJECTNUM).Equals.Value
                .And.Column(unityprojectref.Columns.PROJECTVERSIONNUM).Equals.Value
                .EndQuery;
            // The two arguments bind, in order, to the two Value placeholders in the Where clause.
            _databaseContext.Execute(deleteStatement, projectVersion.ID, projectVersion.Version);

            using (var transaction = _databaseContext.BeginTransaction())
            {
                // Save Unity assembly references
                foreach (var assembly in references)
                {
                    var refRow = new unityprojectref
                    {
                        unityprojectnum = projectVersion.ID,
                        projectversionnum = projectVersion.Version,
                        unityassemblynum = assembly.ID
                    };
                    _databaseContext.Insert(refRow, false);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Unlike the project-version overload, nothing is deleted first, so rows already stored
        /// for this assembly stay and each call only adds; every item in the sequence is inserted
        /// in turn.
        /// </summary>
        public void SaveReferences(long unityAssemblyID, IEnumerable<AssemblyInfo> references)
        {
            using (var transaction = _databaseContext.BeginTransaction())
            {
                // Save Unity assembly references
                foreach (var reference in references)
                {
                    var refRow = new unityassemblyref
                    {
                        unityassemblynum = unityAssemblyID,
                        asmreferencenum = reference.ID
                    };
                    _databaseContext.Insert(refRow, false);
                }
                transaction.Commit();
            }
        }
    }
}
