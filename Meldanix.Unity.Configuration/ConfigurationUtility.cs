using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Logging.Legacy;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Types;
using Meldanix.Unity.Common;
using System.IO;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Configuration utility to connect to the Unity DB to map out all
    /// available APIs to the caller.
    /// </summary>
    public class ConfigurationUtility : IDisposable
    {
        /// <summary>
        /// Separate from the ServiceAccess inside _uc; both are built from the same client and
        /// session.
        /// </summary>
        private ServiceAccess _sa;
        /// <summary>
        /// Used only for compilation; UpdateSession does not refresh it, so compiling keeps the
        /// session given to the constructor.
        /// </summary>
        private IUnityConfiguration _uc;
        private AssemblyCache _assemblyCache;
        private List<string> _failedAssemblies;
        private bool _initialized;

        public AppSettings AppSettings
        { 
            get 
            {
                // No initialization check; throws NullReferenceException only if _sa is null,
                // which the constructor prevents.
                return _sa.AppSettings;
            }
        }

        public bool Initialized
        {
            get
            {
                return _initialized;
            }
        }

        public List<string> FailedAssemblies
        {
            get
            {
                return _failedAssemblies;
            }
        }

        #region Properties
        /// <summary>
        /// Gets the SessionID being used by the ConfigurationUtility
        /// to connect to the web service.
        /// </summary>
        public string SessionID
        {
            get { return this._sa.SessionID; }
        }

        public AssemblyCache AssemblyCache
        {
            get { return _assemblyCache; }
        }

        #endregion

        /// <summary>
        /// Gets a configuration utility instance using the application's
        /// current user session for accessing the Unity APIs on the server.
        /// </summary>
        public ConfigurationUtility(Types.IServiceClientInternal serviceClient, string sessionID)
        {
            _sa = new ServiceAccess(serviceClient, sessionID);
            _assemblyCache = new AssemblyCache(_sa);
            _uc = new UnityConfiguration(serviceClient, sessionID);
            // False when configuration assemblies could not be copied to the temp folder; this
            // class does not block calls on it.
            _initialized = _assemblyCache.TryCopyConfigAssembly(Path.GetTempPath(), out _failedAssemblies);
        }

        public void UpdateSession(Types.IServiceClientInternal serviceClient, string sessionID)
        {
            // The previous ServiceAccess is replaced without being disposed, and _uc keeps the old
            // session.
            _sa = new ServiceAccess(serviceClient, sessionID);
            if (_assemblyCache == null)
                _assemblyCache = new AssemblyCache(_sa);
            else
                _assemblyCache.ChangeServiceAccess(_sa);
        }

        public bool TryCompile(CodeProject project, out CompilationResults compilationResults, out string compilationPath)
        {
            ProjectCompilation compiler = new ProjectCompilation(_uc);
            return compiler.TryCompile(project, out compilationResults, out compilationPath);
        }

        #region Script Management

        /// <summary>
        /// Returns an un-filterable collection of all the scripts
        /// the current user is able to view or edit.
        /// </summary>
        /// <returns>A collection of CodeProjects.</returns>
        public List<CodeProject> GetViewableAndEditableProjects()
        {
            return _sa.GetViewableAndEditableProjects();
        }

        public Dictionary<CodeProject, HashSet<string>> GetViewableAndEditableProjectsWithInterfaceName()
        {
            return _sa.GetViewableAndEditableProjectsWithInterfaceName();
        }

        /// <summary>
        /// Gets a specific version of a script.
        /// </summary>
        /// <param name="projectID">The project to search for.</param>
        /// <param name="projectVersion">The specific version to get.</param>
        /// <returns>A project version for the specific script.</returns>
        public CodeProject GetProjectVersion(long projectID, long projectVersion)
        {
            return _sa.GetProjectVersion(projectID, projectVersion);
        }

        /// <summary>
        /// Gets the lastest version of the given script.
        /// </summary>
        /// <param name="projectID">The script project to search for.</param>
        /// <returns>A project version for the specific script.</returns>
        public CodeProject GetLatestProjectVersion(long projectID)
        {
            return _sa.GetProjectLatestVersion(projectID);
        }

        /// <summary>
        /// Gets the active version of the given script.
        /// </summary>
        /// <param name="projectID">The script project to search for.</param>
        /// <returns>A project version for the specific script.</returns>
        public CodeProject GetActiveProjectVersion(long projectID)
        {
            return _sa.GetActiveProjectVersion(projectID);
        }

        /// <summary>
        /// Gets the number of the lastest version of the given script.
        /// </summary>
        /// <param name="projectID">The script project to search for.</param>
        /// <returns>The version number, or 0 if the project doesn't exist.</returns>
        public Int64 GetProjectLatestVersionID(long projectID)
        {
            // Returns 0 when no version exists, so 0 must not be a real version number.
            CodeProject project = _sa.GetProjectLatestVersion(projectID);
            return (project == null) ? 0 : project.Version;
        }

        /// <summary>
        /// Gets the project ID and version for a given operation ID.
        /// </summary>
        /// <param name="operationID">The operation ID to get the project ID and version for.</param>
        public Tuple<long, long> GetProjectVersionIDByOperationID(long operationID)
        {
            return _sa.GetProjectVersionForOperationID(operationID);
        }

        /// <summary>
        /// Gets summary information about the multiple versions (saved or published)
        /// of a specific script.
        /// </summary>
        /// <param name="codeProject">The script to get versions for.</param>
        /// <returns>A collection of CodeProjects containing just summary info.</returns>
        public IEnumerable<CodeProject> GetProjectVersions(CodeProject codeProject)
        {
            return _sa.GetAllVersions(codeProject);
        }

        /// <summary>
        /// Load project details.
        /// </summary>
        /// <param name="codeProject">The script to perform this on.</param>
        public void LoadProjectDetails(CodeProject codeProject)
        {
            codeProject.loadDetailsFromServer(this._sa);
        }

        /// <summary>
        /// Is a project name in use?
        /// </summary>
        /// <param name="name">Name to be checked</param>
        /// <returns>Is the name already used?</returns>
        public bool IsProjectNameInUse(string name)
        {
            return _sa.IsNameInUse(name);
        }

        /// <summary>
        /// Gets the rights associated with the given project ID.
        /// </summary>
        /// <param name="projectID">The project ID associated with the project.</param>
        /// <returns>A list of code rights.</returns>
        public List<CodeRights> GetProjectSecurity(long projectID, out List<CodeRights> hiddenRights)
        {
            return this._sa.GetProjectSecurity(projectID, out hiddenRights);
        }

        /// <summary>
        /// Saves the rights associated with a given project ID.
        /// </summary>
        /// <param name="projectID">The project ID associated with the project.</param>
        /// <param name="ugRights">The list of code rights.</param>
        public void SaveProjectSecurity(long projectID, List<CodeRights> ugRights)
        {
            this._sa.SaveProjectSecurity(projectID, ugRights);

        }

        /// <summary>
        /// Saves a project version. Forces a save even if there've been changes
        /// by another user.
        /// </summary>
        /// <param name="project">The script to save.</param>
        /// <param name="versionComments">The comments to associate with the version.</param>
        public void StoreScript(CodeProject project, string versionComments)
        {
            // The allowSave result is discarded on purpose, so a conflicting save does not throw
            // here, unlike UnityConfiguration.StoreProject.
            bool allowSave;
            _sa.StoreProject(project, versionComments, out allowSave);
        }

        /// <summary>
        /// Saves a published version.
        /// </summary>
        /// <param name="project">The script to publish.</param>
        /// <param name="assembly">The assembly compiled from the project.</param>
        public void PublishScript(CodeProject project, CompiledAssembly assembly)
        {
            this._sa.PublishProject(project, assembly);
        }

        /// <summary>
        /// Sets a version of a script as the newest version to run.
        /// </summary>
        /// <param name="script">The script to set new version for.</param>
        public void SetScriptCurrentVersion(CodeProject script)
        {
            this._sa.SetProjectCurrentVersion(script);
        }

        /// <summary>
        /// Gets a code template from the server. Good for getting sample projects.
        /// </summary>
        /// <param name="templateId">The template ID to retrieve.</param>
        /// <returns>A CodeTemplate item.</returns>
        public CodeTemplate GetTemplate(long templateId)
        {
            return this._sa.GetTemplate(templateId);
        }

        #endregion

        #region Assembly Management

        /// <summary>
        /// Gets a list of all the imported assemblies.
        /// </summary>
        /// <returns>A list of assemblies.</returns>
        public List<ProjectReference> GetImportedAssemblies()
        {
            return this._sa.GetImportedAssemblies();
        }

        /// <summary>
        /// Gets a list of all the libraries that have published
        /// versions established.
        /// </summary>
        /// <returns>A collection of ProjectReferences for libraries scripts.</returns>
        public List<ProjectReference> GetReferenceableScripts()
        {
            return this._sa.GetReferenceableLibraries();
        }

        /// <summary>
        /// Gets all assemblies currently in the GAC.
        /// </summary>
        /// <returns>A sorted dictionary of GAC assemblies.</returns>
        public SortedDictionary<string, AssemblyInfo> GetGacAssemblies()
        {
            return GacHelper.GetGacAssemblies();
        }

        /// <summary>
        /// Gets the first Assembly found with the given name.
        /// </summary>
        /// <param name="projectReference">The name of the item to search for.</param>
        /// <returns>An assembly or null if no assembly is found.</returns>
        public Assembly GetAssembly(ProjectReference projectReference)
        {
            return this._assemblyCache.GetAssembly(projectReference, false);
        }

        /// <summary>
        /// Gets all projects that reference the given library.
        /// </summary>
        /// <param name="library">The library to do the search for.</param>
        /// <returns>A list of projects that reference the library version.</returns>
        public IEnumerable<CodeProject> GetProjectsReferencingLibrary(CodeProject library)
        {
            // Lazy iterator: nothing is fetched until enumeration, and each project loads its
            // details only as it is reached.
            foreach (var project in this._sa.GetProjectsReferencingLibrary(library))
            {
                project.loadDetailsFromServer(this._sa);
                yield return project;
            }
        }

        #endregion

        #region Helper functions for forms
        /// <summary>
        /// Gets the unpublished version of an script.
        /// </summary>
        /// <param name="projectId">The project ID to retrieve.</param>
        /// <returns>The saved project version with its details, or null if there is none.</returns>
        public CodeProject GetUnpublishedProjectVersion(long projectId)
        {
            CodeProject version = this._sa.GetProjectLatestVersion(projectId);
            // Only a latest version still in Saved status counts; a published latest version gives
            // null.
            if (version != null && version.Status == ProjectVersionStatus.Saved)
                version.loadDetailsFromServer(this._sa);
            else
                version = null;

            return version;
        }
        #endregion

        #region Work View
        /// <summary>
        /// To save the work veiw object and its UnityScript in the unity config mgmt DB
        /// </summary>
        public void SaveWorkViewInfo(Int64 objectType, Int64 objectKey, Int64 interfaceType, Int64 projectID)
        {
            // One script per object, key and interface type; a second link throws rather than
            // overwriting the first.
            if (_sa.CheckIfUnityScriptExists(objectType, objectKey, interfaceType))
            {
                throw new Exception("The item is already associated with a unity script");
            }

            _sa.SaveUnityWorkViewProjectInfo(objectType, objectKey, interfaceType, projectID);

            return;
        }
        #endregion
 
        #region IDisposable Members
        private bool disposed = false;

        /// <summary>
        /// Repeat calls do nothing. Only this class's ServiceAccess is released; _uc is not
        /// disposed here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_sa != null)
                {
                    _sa.Dispose();
                }
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
