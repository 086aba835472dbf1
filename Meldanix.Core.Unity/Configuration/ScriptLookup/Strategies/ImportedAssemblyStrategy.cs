/*
 * Given an imported assembly id, finds every project that has a version referencing that assembly.
 * Each project is reported once, marked as deleted, inactive or neither. Library projects are
 * expanded through the library lookup, so each place that uses the library appears with the
 * library as its parent. Other projects appear as Form locations. Unlike most strategies,
 * GetScriptLocations builds a full list before returning. Its argument checks and every lookup
 * therefore run, and may throw, at call time rather than during enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Core.Unity.Data;
using Meldanix.Localization;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ImportedAssemblyStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// Per-instance project cache. Only non-null projects are stored, because getProject throws
        /// when a project is not found.
        /// </summary>
        private readonly Dictionary<long, Project> _projects =
            new Dictionary<long, Project>();

        public ImportedAssemblyStrategy(Session session) : base(session) { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long assemblyID)
        {
            // 1. Find assembly by id
            // 2. Find versions that reference that assembly
            // 3. Find projects for those versions

            var assemblyData = new AssemblyInfoDataAccess(Session);
            AssemblyInfo assemblyInfo = assemblyData.GetAssemblyInfo(assemblyID);
            // Throws when no assembly exists or when it is not of the FromReferenceAssembly type.
            // Since this method is not an iterator, the exception reaches the caller directly.
            if (assemblyInfo == null || assemblyInfo.AssemblyType != Meldanix.Unity.Common.AssemblyType.FromReferenceAssembly)
                throw new InvalidOperationException(string.Format("Cannot find an imported assembly with ID {0}", assemblyID));

            // The stored name string is parsed into an AssemblyName, and project versions are
            // matched on that name rather than on the assembly id.
            var assemblyName = new AssemblyName(assemblyInfo.AssemblyName);

            var projVerData = new ProjectVersionDataAccess(Session);
            IEnumerable<ProjectVersion> versions = projVerData.GetProjectVersionsReferencingImportedAssembly(assemblyName);
            // Ensures a project is reported once even when several of its versions reference the
            // assembly.
            var handledProjects = new HashSet<long>();
            var locations = new List<ScriptLocation>();
            foreach (ProjectVersion version in versions)
            {
                // version.ID serves as the project key here: it is used to load the project and it
                // is compared with project ID values added below.
                if (!handledProjects.Contains(version.ID))
                {
                    Project project = getProject(version.ID);
                    // The whole version list is passed so that the trivia check can see every
                    // referencing version of this project, not just the current row.
                    string trivia = getTriviaForProject(versions, project);
                    
                    locations.AddRange(getLocationsForProject(project, trivia));

                    handledProjects.Add(project.ID);
                }
            }

            return locations;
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

        /// <summary>
        /// Deleted projects get the deleted label. A project gets no label (null) only when its
        /// current version number is nonzero and that version is among the referencing versions.
        /// Every other case gets the inactive label. For example, if the current version is 5,
        /// referencing versions 3 and 5 give null, version 3 alone gives inactive, and a current
        /// version of 0 always gives inactive.
        /// </summary>
        private static string getTriviaForProject(IEnumerable<ProjectVersion> allVersions, Project proj)
        {
            if (proj.IsDeleted) return Strings.GetString("STR_RC_DELETED");

            IEnumerable<ProjectVersion> projectVersions = allVersions.Where(pv => pv.ID == proj.ID);
            if (proj.CurrentVersionNumber != 0 && projectVersions.Any(pv => pv.Version == proj.CurrentVersionNumber))
                return null;

            return Strings.GetString("STR_RC_INACTIVE");
        }

        /// <summary>
        /// An iterator consumed at once by AddRange. Any project type other than Library is
        /// reported as a Form location.
        /// </summary>
        private IEnumerable<ScriptLocation> getLocationsForProject(Project project, string trivia)
        {
            if (project.Type == ProjectType.Library)
            {
                var strategy = new ScriptLookup(Session);
                // A new ScriptLookup is created per library project to find where that library is
                // used. Each place it finds becomes the child of a Project location, so the chain
                // reads from the user down to the library.
                IEnumerable<ScriptLocation> libLocs = strategy.GetLibraryLocations(project.ID);
                if (libLocs != null && libLocs.Any())
                {
                    foreach (ScriptLocation location in libLocs)
                    {
                        yield return new ScriptLocation(LocationType.Project, project.ID, project.Name, location) 
                                         {Trivia = trivia};
                    }
                }
                else
                {
                    // A null or empty result still reports the library itself, without a child.
                    yield return new ScriptLocation(LocationType.Project, project.ID, project.Name)
                                     {Trivia = trivia};
                }
            }
            else
            {
                yield return new ScriptLocation(LocationType.Form, project.ID, project.Name)
                                 {Trivia = trivia};
            }
        }
    }
}
