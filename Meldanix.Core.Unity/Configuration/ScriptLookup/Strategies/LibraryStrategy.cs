/*
 * Given a library project id, reports each project that has a version referencing the library,
 * once per project, with a trivia label for deleted or inactive projects. GetScriptLocations is an
 * iterator, so the library check and its exception happen on first enumeration rather than at call
 * time. Projects are cached per instance by id. The trivia rules match those used for imported
 * assemblies, applied to raw version rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Unity.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class LibraryStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// Holds only found projects, because getProject throws for an unknown id.
        /// </summary>
        private readonly Dictionary<long, Project> _projects =
            new Dictionary<long, Project>();

        public LibraryStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long libraryID)
        {
            Project library = Project.FromID(Session, libraryID);
            // Throws when the id is unknown or does not belong to a Library-type project.
            if (library == null || library.Type != ProjectType.Library)
                throw new InvalidOperationException(string.Format("Could not find a library with ID {0}.", libraryID));

            var da = new ScriptLookupDataAccess(Session.DataSourceName);
            var handledProjects = new HashSet<long>();
            IEnumerable<unityprojectver> versions = da.GetProjectVersionsReferencingLibrary(library);
            foreach (unityprojectver version in versions)
            {
                // Deduplicates by unityprojectnum, so a project with several referencing versions
                // yields a single location.
                if (!handledProjects.Contains(version.unityprojectnum))
                {
                    Project proj = getProject(version.unityprojectnum);
                    string trivia = getTriviaForProject(versions, proj);
                    handledProjects.Add(proj.ID);

                    // Only Form-type projects become Form locations. Every other type, including
                    // other libraries, is reported as Project.
                    var locType = proj.Type == ProjectType.Form ? LocationType.Form : LocationType.Project;
                    yield return  new ScriptLocation(locType, proj.ID, proj.Name) { Trivia = trivia };
                }
            }
        }

        private Project getProject(long id)
        {
            if (!_projects.TryGetValue(id, out Project project))
            {
                project = Project.FromID(Session, id);
                if (project == null)
                {
                    throw new InvalidOperationException(string.Format("Invalid Project ID: {0}", id));
                }

                _projects.Add(id, project);
            }

            return project;
        }

        private static string getTriviaForProject(IEnumerable<unityprojectver> allVersions, Project proj)
        {
            if (proj.IsDeleted) return Strings.GetString("STR_RC_DELETED");

            IEnumerable<unityprojectver> projectVersions = allVersions.Where(
                pv => pv.unityprojectnum == proj.ID);
            // For example, a current version of 4 with referencing versions 2 and 4 gives null. If
            // 4 is missing from the referencing versions, or the current version is 0, the result
            // is the inactive label.
            if (proj.CurrentVersionNumber != 0 && projectVersions.Any(pv => pv.projectversionnum == proj.CurrentVersionNumber))
                return null;

            return Strings.GetString("STR_RC_INACTIVE");
        }
    }
}
