using Meldanix.Logging.Legacy;
using Meldanix.Types;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Unity.Common.ScriptLookup;
using Meldanix.Unity.Configuration.ConfigUtil;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;


namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Configuration utility to connect to the Unity DB to map out all
    /// available APIs to the caller.
    /// </summary>
    public class UnityConfiguration : IUnityConfiguration, IDisposable
    {
        /// <summary>
        /// Replaced on every session change; all ServiceAccess calls read this field, so they
        /// follow the newest session.
        /// </summary>
        private ServiceAccess _sa;
        private AssemblyCache _assemblyCache;
        /// <summary>
        /// Process-wide instance; null until InitializeConfigurationInstance runs, and the
        /// parameterless constructor leaves it untouched.
        /// </summary>
        private static UnityConfiguration _configurationInstance;
        private bool _initialized;
        private bool _isDisposed;
        /// <summary>
        /// Set only by the session constructor; stays null for an instance built through
        /// InitializeConfigurationInstance.
        /// </summary>
        private List<string> _failedAssemblies;

        public static UnityConfiguration ConfigurationInstance
        {
            get
            {
                return _configurationInstance;
            }
        }

        /// <summary>
        /// Gets the service access object.
        /// </summary>
        internal ServiceAccess ServiceAccess
        {
            // Throws ApplicationException until initialization succeeds, so every forwarding
            // method below fails early rather than calling through a null service.
            get 
            { 
                validateInitialization();
                return this._sa; 
            }
        }

        public UnityServiceClient UnityServiceClient
        {
            // Unlike ServiceAccess, this skips the initialization check and throws
            // NullReferenceException if no session has been set.
            get
            {
                return this._sa.UnityServiceClient;
            }
        }

        public bool Initialized
        {
            get { return _initialized; }
            internal set { _initialized = value; }
        }

        public AppSettings AppSettings
        {
            // Goes through the checked ServiceAccess property, so it throws before initialization.
            get { return this.ServiceAccess.AppSettings; }
        }

        public AssemblyCache AssemblyCache
        {
            get
            {
                validateInitialization();
                return _assemblyCache;
            }
        }

        public List<string> FailedAssemblies
        {
            get
            {
                return _failedAssemblies;
            }
        }

        /// <summary>
        /// Leaves the instance uninitialized; initialize must run before any service call succeeds.
        /// </summary>
        public UnityConfiguration()
        {
        }

        private void validateInitialization()
        {
            // All three must hold; _initialized alone is not enough, since the static initializer
            // sets it after initialize.
            if(!_initialized || _assemblyCache == null ||  _sa == null)
                throw new System.ApplicationException("Service Access has not been initialized.");
        }

        public UnityConfiguration(Types.IServiceClientInternal serviceClient, string sessionID)
        {
            _sa = new ServiceAccess(serviceClient, sessionID);
            _assemblyCache = new AssemblyCache(_sa);
            // Initialized only if the configuration assemblies copy to the temp folder; on failure
            // the names land in _failedAssemblies and every checked call throws.
            this._initialized = _assemblyCache.TryCopyConfigAssembly(Path.GetTempPath(), out _failedAssemblies);
        }

        /// <summary>
        /// Swaps in a new session without disposing the old ServiceAccess and without changing
        /// _initialized.
        /// </summary>
        public void UpdateSession(Types.IServiceClientInternal serviceClient, string sessionID)
        {
            _sa = new ServiceAccess(serviceClient, sessionID);
            // Keeps the existing cache and repoints it, so assemblies already loaded stay cached
            // across sessions.
            if (_assemblyCache == null)
                _assemblyCache = new AssemblyCache(_sa);
            else
                _assemblyCache.ChangeServiceAccess(_sa);
        }

        /// <summary>
        /// Reuses the single static instance, re-pointing it to the new URL and session on each
        /// call.
        /// </summary>
        public static void InitializeConfigurationInstance(string url, string session, string cookies)
        {
            if(_configurationInstance == null)
                _configurationInstance = new UnityConfiguration();

            _configurationInstance.initialize(url, session, cookies);
            // Marked initialized without copying configuration assemblies, unlike the session
            // constructor.
            _configurationInstance._initialized = true;
        }

        private void initialize(string url, string session, string cookies)
        {
            // The previous connection is disposed before being replaced, so callers holding it
            // should stop using it.
            if (this._sa != null)
                this._sa.Dispose();

            this._sa = new ServiceAccess(url, session, cookies);
            if (_assemblyCache == null)
                _assemblyCache = new AssemblyCache(_sa);
            else
                _assemblyCache.ChangeServiceAccess(_sa);
        }

        // Script Projects
        public CodeProject GetActiveProjectVersion(CodeProject project)
        {
            return ServiceAccess.GetActiveProjectVersion(project);
        }

        public List<CodeProject> GetAllVersions(CodeProject project)
        {
            return ServiceAccess.GetAllVersions(project);
        }

        public ElementList GetIcons()
        {
            return ServiceAccess.GetIcons();
        }

        public Dictionary<long, ConfigUtil.ConnectionInfo> GetAllConnectionStrings(AppSettings appSettings)
        {
            return ServiceAccess.GetAllConnectionStrings(appSettings);
        }
        public List<Scope> GetEditableConnectionStringScopes()
        {
            return ServiceAccess.GetEditableConnectionStringScopes();
        }
        public long CreateConnectionString(ConnectionTypeEnum type, string name, string connectionString, string description, long scopeId)
        {
            return ServiceAccess.CreateConnectionString(type, name, connectionString, description, scopeId);
        }
        public void DeleteConnectionString(long id)
        {
            ServiceAccess.DeleteConnectionString(id);
        }
        public bool TestConnectionString(long id)
        {
            return ServiceAccess.TestConnectionString(id);
        }
        public void UpdateConnectionString(long id, ConnectionTypeEnum connectionType, string connectionName, string connectionString, string description, long scopeId)
        {
            ServiceAccess.UpdateConnectionString(id, connectionType, connectionName, connectionString, description, scopeId);
        }

        public Dictionary<long, ConfigUtil.ConfigurationItem> GetAllConfigurationItems(AppSettings appSettings)
        {
            return ServiceAccess.GetAllConfigurationItems(appSettings);
        }
        public List<Scope> GetEditableConfigurationItemScopes()
        {
            return ServiceAccess.GetEditableConfigurationItemScopes();
        }
        public long CreateConfigurationItem(long scopeId, string name, string value, string desc, bool isMasked)
        {
            return ServiceAccess.CreateConfigurationItem(scopeId, name, value, desc, isMasked);
        }
        public void DeleteConfigurationItem(long id)
        {
            ServiceAccess.DeleteConfigurationItem(id);
        }
        public void UpdateConfigurationItem(long id, long scopeId, string name, string value, string desc, bool isMasked)
        {
            ServiceAccess.UpdateConfigurationItem(id, scopeId, name, value, desc, isMasked);
        }

        public List<CodeRights> GetProjectSecurity(long projectID, out List<CodeRights> hiddenRights)
        {
            return ServiceAccess.GetProjectSecurity(projectID, out hiddenRights);
        }

        public void SaveProjectSecurity(long projectID, List<CodeRights> ugRights)
        {
            ServiceAccess.SaveProjectSecurity(projectID, ugRights);
        }

        public List<UserGroup> GetUserGroupListForUserGroupAdmin()
        {
            return ServiceAccess.GetUserGroupListForUserGroupAdmin();
        }

        public void GetUserGroupMembershipInformation(out List<UserInfo> users, out List<UserGroup> usergroups, out List<UserGroupMembership> memberships)
        {
            ServiceAccess.GetUserGroupMembershipInformation(out users, out usergroups, out memberships);
        }

        // Imported Assemblies
        public long FindAssemblyByNameAndHash(CompiledAssembly assembly)
        {
            return ServiceAccess.FindAssemblyByNameAndHash(assembly);
        }

        public ProjectReference FindAssemblyByName(CompiledAssembly assembly)
        {
            return ServiceAccess.FindAssemblyByName(assembly);
        }

        public void GetAssemblyBytes(long assemblyID, out byte[] dll, out byte[] pdb, out byte[] xmlDoc, out List<ProjectReference> references)
        {
            ServiceAccess.GetAssemblyBytes(assemblyID, out dll, out pdb, out xmlDoc, out references);
        }

        public List<ProjectReference> GetImportedAssemblies()
        {
            return ServiceAccess.GetImportedAssemblies();
        }

        public List<ReplaceableAssembly> GetImportedAssembliesForReplacement(AssemblyStatus assemblyStatus)
        {
            return ServiceAccess.GetImportedAssembliesForReplacement(assemblyStatus);
        }

        public long ImportAssembly(CompiledAssembly assembly, Common.AssemblyType type, string displayName, string description, List<ProjectReference> references, 
            long assemblyToReplaceID, IEnumerable<DependentAssembly> dependentsToUpdate, string updateComments, string dependentComment, 
            bool allowInPlaceOverwrite, out ElementList compilerErrors)
        {
            return ServiceAccess.ImportAssembly(assembly, type, displayName, description, references, assemblyToReplaceID, dependentsToUpdate, updateComments, dependentComment, allowInPlaceOverwrite, out compilerErrors);
        }

        public long ImportAssembly(CompiledAssembly assembly, Common.AssemblyType type, string displayName, string description, List<ProjectReference> references, long assemblyToReplaceID, IEnumerable<DependentAssembly> dependentsToUpdate, string updateComments, string dependentComment, out ElementList compilerErrors)
        {
            return ImportAssembly(assembly, type, displayName, description, references, assemblyToReplaceID, dependentsToUpdate, updateComments, dependentComment, false, out compilerErrors);
        }

        public long ImportAssembly(CompiledAssembly assembly, Common.AssemblyType type, string displayName, string description, List<ProjectReference> references)
        {
            return ServiceAccess.ImportAssembly(assembly, type, displayName, description, references);
        }

        // Get algorithm information
        public List<CodeProject> GetEditableProjects()
        {
            return ServiceAccess.GetEditableProjects();
        }

        public List<CodeProject> GetViewableProjects()
        {
            return ServiceAccess.GetViewableProjects();
        }

        public List<CodeProject> GetViewableAndEditableProjects()
        {
            return ServiceAccess.GetViewableAndEditableProjects();
        }

        public Dictionary<CodeProject, HashSet<string>> GetViewableAndEditableProjectsWithInterfaceName()
        {
            return ServiceAccess.GetViewableAndEditableProjectsWithInterfaceName();
        }

        public void GetViewableAndEditableProjects(out List<CodeProject> viewableScripts, out List<CodeProject> editableScripts)
        {
            ServiceAccess.GetViewableAndEditableProjects(out viewableScripts, out editableScripts);
        }

        public Dictionary<CodeProject, HashSet<string>> GetProjectsAllowedToManage()
        {
            return ServiceAccess.GetProjectsAllowedToManage();
        }

        /// <summary>
        /// Gets the latest version of a project, either saved or published.
        /// </summary>
        /// <param name="projectID">The project ID to search for.</param>
        /// <returns>An up-to-date CodeProject or null if the project doesn't exist.</returns>
        public CodeProject GetProjectLatestVersion(long projectID)
        {
            return this.ServiceAccess.GetProjectLatestVersion(projectID);
        }

        /// <summary>
        /// Gets a specific version of a project.
        /// </summary>
        /// <param name="projectID">The project to search for.</param>
        /// <param name="projectVersion">The project version to search for.</param>
        /// <returns>An up-to-date CodeProject or null if the project or project version doesn't exist.</returns>
        public CodeProject GetProjectVersion(long projectID, long projectVersion)
        {
            return this.ServiceAccess.GetProjectVersion(projectID, projectVersion);
        }

        public bool IsProjectDeleted(long projectID)
        {
            return this.ServiceAccess.IsProjectDeleted(projectID);
        }

        /// <summary>
        /// Gets the active version of any given project ID.
        /// </summary>
        /// <param name="projectID">The script to search for.</param>
        /// <returns>A Code Project returned from the web service.</returns>
        public CodeProject GetActiveProjectVersion(long projectID)
        {
            return this.ServiceAccess.GetActiveProjectVersion(projectID);
        }

        public Dictionary<CodeProject, CodeProject> GetActiveProjectVersion(List<CodeProject> projects)
        {
            return this.ServiceAccess.GetActiveProjectVersion(projects);
        }

        /// <summary>
        /// Each project then costs one more server round trip to load its details, so N projects
        /// means N extra requests.
        /// </summary>
        public List<CodeProject> GetProjectsReferencingLibrary(CodeProject library)
        {
            List<CodeProject> projects = this.ServiceAccess.GetProjectsReferencingLibrary(library);
            foreach (CodeProject project in projects)
            {
                project.loadDetailsFromServer(this.ServiceAccess);
            }
            return projects;
        }

        public List<DependentAssembly> GetProjectsReferencingAssembly(ReplaceableAssembly assembly)
        {
            return this.ServiceAccess.GetProjectsReferencingAssembly(assembly);
        }

        public void GetProjectData(CodeProject project, bool continueOnReferenceError, out string referenceErrors)
        {
            this.ServiceAccess.GetProjectData(project, continueOnReferenceError, out referenceErrors);
        }

        public List<ProjectReference> GetReferenceableLibraries()
        {
            return this.ServiceAccess.GetReferenceableLibraries();
        }

        public List<ProjectReference> GetReferenceableLibraryVersions(ProjectReference projRef)
        {
            return this.ServiceAccess.GetReferenceableLibraryVersions(projRef);
        }

        public UnityHandler GetHandlerByProjectVersion(long id, long version)
        {
            return this.ServiceAccess.GetHandlerByProjectVersion(id, version);
        }

        public void StoreProject(NewProjectInfo newProjectInfo, string versionComments)
        {
            this.ServiceAccess.StoreProject(newProjectInfo, versionComments);
        }

        /// <summary>
        /// Throws ScriptModifiedByOtherUserException when the server refuses the save because
        /// another user changed the script.
        /// </summary>
        public void StoreProject(CodeProject project, string versionComments)
        {
            bool allowSave;
            this.ServiceAccess.StoreProject(project, versionComments, out allowSave);

            if (!allowSave)
            {
                throw new ScriptModifiedByOtherUserException();
            }
        }

        public void PublishProject(CodeProject project, CompiledAssembly assembly)
        {
            this.ServiceAccess.PublishProject(project, assembly);
        }

        /// <summary>
        /// The save-conflict check runs after the server call, so results is already filled when
        /// the exception is thrown.
        /// </summary>
        public bool SaveAndPublish(CodeProject project, CompiledAssembly assembly, string versionComments, out CompilationResults results)
        {
            bool allowSave;
            var success = this.ServiceAccess.SaveAndPublish(project, assembly, versionComments, out results, out allowSave);

            if (!allowSave)
            {
                throw new ScriptModifiedByOtherUserException();
            }

            return success;
        }

        public bool SetProjectOwner(CodeProject project, UserInfo newOwner)
        {
            return this.ServiceAccess.SetProjectOwner(project, newOwner);
        }

        public void SetProjectCurrentVersion(CodeProject project)
        {
            this.ServiceAccess.SetProjectCurrentVersion(project);
        }

        public bool IsNameInUse(string name)
        {
            return this.ServiceAccess.IsNameInUse(name);
        }

        public bool RenameProject(CodeProject project, string newName, out string message)
        {
            return this.ServiceAccess.RenameProject(project, newName, out message);
        }

        public void UpdateProjectDescription(CodeProject project, string newDescription)
        {
            this.ServiceAccess.UpdateProjectDescription(project, newDescription);
        }

        public DefaultDiagnosticLevel GetDefaultDiagnosticLevel(CodeProject project)
        {
            return this.ServiceAccess.GetDefaultDiagnosticLevel(project);
        }

        public void UpdateDefaultDiagnosticLevel(CodeProject project, DefaultDiagnosticLevel level)
        {
            this.ServiceAccess.UpdateDefaultDiagnosticLevel(project, level);
        }

        public void DeleteProject(CodeProject project)
        {
            this.ServiceAccess.DeleteProject(project);
        }

        public void RecoverDeletedProject(CodeProject project, long selectedVersion)
        {
            this.ServiceAccess.RecoverDeletedProject(project, selectedVersion);
        }

        public TaskInfo GetTaskInfoForUpdate(CodeProject project)
        {
            return this.ServiceAccess.GetTaskInfoForUpdate(project);
        }

        public void SaveTaskInfo(TaskInfo taskInfo)
        {
            this.ServiceAccess.SaveTaskInfo(taskInfo);
        }

        public ScriptedOperationCollection GetAllScriptedOperations()
        {
            return this.ServiceAccess.GetAllScriptedOperations();
        }

        public CodeTemplate GetTemplate(long templateId)
        {
            return this.ServiceAccess.GetTemplate(templateId);
        }

        public void SetTemplate(CodeTemplate template)
        {
            this.ServiceAccess.SetTemplate(template);
        }

        public Element GetOperationWithAssembly(long operationID)
        {
            return this.ServiceAccess.GetOperationWithAssembly(operationID);
        }

        /// <summary>
        /// Gets a list of the operations and handlers for a given assembly ID.
        /// </summary>
        /// <param name="assemblyIDs">A list of assembly IDs the user is requesting operations for.</param>
        /// <param name="operations">A list of operations associated with the assembly IDs.</param>
        /// <param name="handlers">A list of handlers associated with the assembly IDs.</param>
        /// <param name="categories">A list of categories associated with the assembly IDs.</param>
        public void getOperationsAndHandlersForAssemblies(HashSet<long> assemblyIDs, out ElementList operations, out ElementList handlers, out ElementList categories)
        {
            this.ServiceAccess.getOperationsAndHandlersForAssemblies(assemblyIDs, out operations, out handlers, out categories);
        }

        /// <summary>
        /// Gets the project ID and version of an assembly.
        /// </summary>
        /// <param name="assemblyID">The assembly ID for the project.</param>
        /// <param name="projectID">The project ID associated with the assembly.</param>
        /// <param name="projectVersion">The project version of the assembly.</param>
        public void GetProjectDataForAssembly(long assemblyID, out long projectID, out long projectVersion)
        {
            this.ServiceAccess.GetProjectDataForAssembly(assemblyID, out projectID, out projectVersion);
        }

        /// <summary>
        /// Gets the details of a project.
        /// </summary>
        /// <param name="projectID">The project ID associated with the project.</param>
        /// <param name="requestedProjectVersions">A list of all the desired project versions.</param>
        /// <param name="codeFiles">The code files associated with the project.</param>
        /// <param name="projectVersions">A list of the found project versions.</param>
        /// <returns>An element containing the details for a project.</returns>
        public Element GetProjectDetails(long projectID, List<long> requestedProjectVersions, out List<CodeFile> codeFiles, out ElementList projectVersions)
        {
            return this.ServiceAccess.GetProjectDetails(projectID, requestedProjectVersions, out codeFiles, out projectVersions);
        }

        public List<ProjectReference> GetAssemblyInfoList(List<long> assemblyIDs)
        {
            return this.ServiceAccess.GetAssemblyInfoList(assemblyIDs);
        }

        public void GetHandlersForAssemblies(List<long> assemblyIDs)
        {
            this.ServiceAccess.GetHandlersForAssemblies(assemblyIDs);
        }

        /// <summary>
        /// Gets a list of the names currently in use.
        /// </summary>
        /// <returns>A hashset of the names.</returns>
        public HashSet<string> GetUsedNames()
        {
            return this.ServiceAccess.GetUsedNames();
        }

        /// <summary>
        /// Gets all the project ID's and project GUIDs currently stored in the database.
        /// </summary>
        /// <returns>A dictionary with the project GUID and associated project element.</returns>
        public Dictionary<String, Element> GetExistingProjectsWithGUIDs()
        {
            return this.ServiceAccess.GetExistingProjectsWithGUIDs();
        }
        
        /// <summary>
        /// Gets the project versions for a specified script.
        /// </summary>
        /// <param name="projectID">The script to get project versions for.</param>
        /// <returns>A collection of project versions.</returns>
        public ElementList GetProjectVersions(long projectID)
        {
            return this.ServiceAccess.GetProjectVersions(projectID);
        }

        /// <summary>
        /// Gets the operation ID for an exported unity script project.
        /// </summary>
        /// <param name="projectID">The project ID.</param>
        /// <param name="hash">The operations package hash.</param>
        /// <returns>The operation ID.</returns>
        public long GetOperationIDForProject(long projectID, out string hash)
        {
            return this.ServiceAccess.GetOperationIDForProject(projectID, out hash);
        }

        /// <summary>
        /// Gets the project version for a scripted operation ID.
        /// </summary>
        /// <param name="scriptedOperationID">The operation ID to get the project version from.</param>
        /// <returns>A tuple of the project ID and the project version.</returns>
        public Tuple<long, long> GetProjectVersionForOperationID(long scriptedOperationID)
        {
            return this.ServiceAccess.GetProjectVersionForOperationID(scriptedOperationID);
        }

        /// <summary>
        /// Imports an external assembly.
        /// </summary>
        /// <param name="assemblyElem">The element containing the assembly information.</param>
        /// <param name="dllBytes">The bytes containing the dll.</param>
        /// <param name="pdbBytes">The bytes containing the pdb.</param>
        /// <param name="xmlDocBytes">The bytes containing the assembly xml documentation.</param>
        /// <param name="references">The elements containing the references used.</param>
        /// <param name="handlerAndCategories">The handlers and categories found in the assembly.</param>
        /// <returns>The assembly ID.</returns>
        public long ImportExportedAssembly(
            Element assemblyElem, 
            byte[] dllBytes, 
            byte[] pdbBytes, 
            byte[] xmlDocBytes, 
            ElementList references,
            ElementList handlerAndCategories)
        {
            return this.ServiceAccess.ImportExportedAssembly(assemblyElem, dllBytes, pdbBytes, xmlDocBytes, references, handlerAndCategories);
        }

        /// <summary>
        /// Imports a project.
        /// </summary>
        /// <param name="projElem">The element containing the project.</param>
        /// <returns>The project ID.</returns>
        public long ImportProject(Element projElem)
        {
            return this.ServiceAccess.ImportProject(projElem);
        }

        /// <summary>
        /// Import project files.
        /// </summary>
        /// <param name="fileVersions">The version file.</param>
        /// <param name="fileVersCodeBytes">The file code of the file.</param>
        /// <returns>The project version.</returns>
        public long ImportProjectFile(SortedList<long, Element> fileVersions,
            List<byte[]> fileVersCodeBytes)
        {
            return this.ServiceAccess.ImportProjectFile(fileVersions,
                fileVersCodeBytes);
        }

        /// <summary>
        /// Checks if a script operation exists.
        /// </summary>
        /// <param name="operationName">The name of the operation.</param>
        /// <param name="assemblyHash">The hash of the assembly.</param>
        /// <param name="className">The name of the class.</param>
        /// <param name="interfaceName">The name of the interface.</param>
        /// <returns>The ID returned by the server for the script operation.</returns>
        public Int64 CheckOperationExists(string operationName, string assemblyHash, string className, string interfaceName)
        {
            return this.ServiceAccess.CheckOperationExists(operationName, assemblyHash, className, interfaceName);
        }
        
        /// <summary>
        /// Imports an operation.
        /// </summary>
        /// <param name="name">The name of the operation.</param>
        /// <param name="operImportType">The import type of the operation.</param>
        /// <param name="targetAssemblyID">The ID of the assembly to be imported.</param>
        /// <param name="className">The name of the class.</param>
        /// <param name="interfaceName">The name of the interface.</param>
        /// <returns>The operation ID.</returns>
        public Int64 ImportOperation(string name, Int64 operImportType, Int64 targetAssemblyID, string className, string interfaceName)
        {
            return this.ServiceAccess.ImportOperation(name, operImportType, targetAssemblyID, className, interfaceName);
        }

        public Dictionary<Int64, string> GetApplications()
        {
            return this.ServiceAccess.GetApplications();
        }

        public List<WorkViewObjectInfo> GetApplicationClasses(Int64 appID)
        {
            return this.ServiceAccess.GetApplicationClasses(appID);
        }

        public Dictionary<Int64, string> GetActions()
        {
            return this.ServiceAccess.GetActions();
        }

        public List<WorkViewObjectInfo> GetApplicationFilters(Int64 appID)
        {
            return this.ServiceAccess.GetApplicationFilters(appID);
        }

        public void SaveUnityWorkViewProjectInfo(NewProjectInfo newProjectInfo)
        {
            this.ServiceAccess.SaveUnityWorkViewProjectInfo(newProjectInfo);
        }

        public void SaveUnityWorkViewProjectInfo(Int64 objectType, Int64 selectedID, Int64 selectedInterfaceType, Int64 projectID)
        {
            this.ServiceAccess.SaveUnityWorkViewProjectInfo(objectType, selectedID, selectedInterfaceType, projectID);
        }

        /// <summary>
        /// Checks if Unity Script already exist corresponding to the id and interfacetype
        /// </summary>
        public bool CheckIfUnityScriptExists(Int64 objectType, Int64 id, Int64 selectedInterfaceType)
        {
            return this.ServiceAccess.CheckIfUnityScriptExists(objectType, id, selectedInterfaceType);
        }
        

        /// <summary>
        /// Repeat calls do nothing. Only ServiceAccess is released; the assembly cache is kept.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_isDisposed)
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

            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Tuple<List<long>, List<long>> GetUnityScriptActionsAndRules(long projectID)
        {
            return this.ServiceAccess.GetUnityScriptActionsAndRules(projectID);
        }

        public IEnumerable<ScriptLocation> QueryUnityScriptConsumers(long projectID)
        {
            return ServiceAccess.QueryUnityScriptConsumers(projectID);
        }

        public IEnumerable<ScriptLocation> QueryLibraryConsumers(long projectID)
        {
            return ServiceAccess.QueryLibraryConsumers(projectID);
        }

        public IEnumerable<ScriptLocation> QueryImportedAssemblyConsumers(long assemblyID)
        {
            return ServiceAccess.QueryImportedAssemblyConsumers(assemblyID);
        }

        public ScriptMetrics GetMetricsForProjectVersion(CodeProject project)
        {
            return ServiceAccess.GetMetricsForProjectVersion(project);
        }

        public ScriptMetrics GetMetricsForAllProjectVersions(CodeProject project)
        {
            return ServiceAccess.GetMetricsForAllProjectVersions(project);
        }

        public void ClearStats(CodeProject project)
        {
            ServiceAccess.ClearStats(project);
        }
    }
}
