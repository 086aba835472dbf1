namespace Meldanix.Unity.Configuration
{
    using Common;
    using Common.Compilation;
    using Meldanix.Logging.Core;
#if NETFRAMEWORK
#endif
    using Meldanix.Types;
    using Common.ScriptLookup;
    using System;
    using System.Collections.Generic;
    using System.Linq;
#if NETFRAMEWORK
    using System.Web.Services.Description;
#endif

#region Old
    public interface IUnityConfiguration : IDisposable
    {
        /// <summary>
        /// Returns whether or not we're able to reach the DB with the connection strings we cached during initialization.
        /// </summary>
        bool Initialized { get; }

        AppSettings AppSettings { get; }

        AssemblyCache AssemblyCache { get; }

        /// <summary>
        /// When we unml the projec5t names are pulled out, and if it fails, we know which ones they are.
        /// </summary>
        List<string> FailedAssemblies { get; }

        /// <summary>
        /// Used to manage connection strings
        /// </summary>
        void UpdateSession(Meldanix.Types.IServiceClientInternal serviceClient, string sessionID);

        /// <summary>
        /// Gets the latest active project version (to ensure we don't load the unpublished version while it's being written)
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        CodeProject GetActiveProjectVersion(CodeProject project);

#region UnityAdmin - Configuration
        List<CodeProject> GetAllVersions(CodeProject project);

        /// <summary>
        /// Returns an ElementList of Icons, it takes no arguments
        /// </summary>
        /// <returns></returns>
        Meldanix.Types.ElementList GetIcons();

        /// <summary>
        /// Returns all connection strings which are accessible by the provided app settings
        /// </summary>
        /// <param name="appSettings"></param>
        /// <returns></returns>
        Dictionary<long, ConfigUtil.ConnectionInfo> GetAllConnectionStrings(AppSettings appSettings);

        /// <summary>
        /// Gets scopes that the current user can edit connection strings within  
        /// </summary>
        /// <returns></returns>
        List<Scope> GetEditableConnectionStringScopes();

        /// <summary>
        /// Creates a new connection string and returns the ID
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="connectionString"></param>
        /// <param name="description"></param>
        /// <param name="scopeId"></param>
        /// <returns></returns>
        long CreateConnectionString(ConnectionTypeEnum type, string name, string connectionString, string description, long scopeId);

        /// <summary>
        /// Delete connection string by id
        /// </summary>
        /// <param name="id"></param>
        void DeleteConnectionString(long id);

        /// <summary>
        /// Tests an existing connection string
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Whether the test was successful</returns>
        bool TestConnectionString(long id);

        /// <summary>
        /// Update existing connection string
        /// </summary>
        /// <param name="id"></param>
        /// <param name="connectionType"></param>
        /// <param name="connectionName"></param>
        /// <param name="connectionString"></param>
        /// <param name="description"></param>
        /// <param name="scopeId"></param>
        void UpdateConnectionString(
            long id,
            ConnectionTypeEnum connectionType,
            string connectionName,
            string connectionString,
            string description,
            long scopeId);
#endregion

#region UnityAdmin - ConfigurationItems
        /// <summary>
        /// Returns all Config Items which are accessible by the provided appSettings
        /// </summary>
        /// <param name="appSettings"></param>
        /// <returns></returns>
        Dictionary<long, ConfigUtil.ConfigurationItem> GetAllConfigurationItems(AppSettings appSettings);

        /// <summary>
        /// Gets scopes that the current user can edit Config Items within  
        /// </summary>
        /// <returns></returns>
        List<Scope> GetEditableConfigurationItemScopes();

        /// <summary>
        /// Creates a new config item and returns the ID of the newly created item
        /// </summary>
        /// <param name="scopeId"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="desc"></param>
        /// <param name="isMasked"></param>
		/// <returns></returns>
        long CreateConfigurationItem(long scopeId, string name, string value, string desc, bool isMasked);

        /// <summary>
        /// Delete Config Item by id
        /// </summary>
        /// <param name="id"></param>
        void DeleteConfigurationItem(long id);

        /// <summary>
        /// Update existing config item
        /// </summary>
        /// <param name="id"></param>
        /// <param name="scopeId"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="desc"></param>
        /// <param name="isMasked"></param>
        void UpdateConfigurationItem(
            long id,
            long scopeId,
            string name,
            string value,
            string desc,
            bool isMasked);
#endregion
#endregion

        /// <summary>
        /// Gets the effective permissions for the given project.  The returned rights are those applied to 
        /// user groups on the project itself, as well as any of the security parents that it has.
        /// </summary>
        /// <param name="projectID">The id of the project to check</param>
        /// <param name="hiddenRights">Outputs a list of the rights that have not been allowed to be visible
        /// by the rights ceiling</param>
        /// <returns>A list of coderights containing the rights for the project after the rights on the rights ceiling
        /// are applied to the set.</returns>
        List<CodeRights> GetProjectSecurity(long projectID, out List<CodeRights> hiddenRights);

        /// <summary>
        /// Saves the given list of user groups and their associated rights to the project's security
        /// </summary>
        /// <param name="projectID">The id of the project to save the rights to</param>
        /// <param name="ugRights">The list of user group rights to save to the project</param>
        void SaveProjectSecurity(long projectID, List<CodeRights> ugRights);

        /// <summary>
        /// Gets all of the usergroups that the current user is allowed to administrate
        /// </summary>
        /// <returns>The list of usergroups that the current user is allowed to administrate</returns>
        List<UserGroup> GetUserGroupListForUserGroupAdmin();

        /// <summary>
        /// Gets a list of all of the users along with their memberships and the list of all user groups.
        /// </summary>
        /// <param name="users">Outputs the list of all users defined in the system</param>
        /// <param name="usergroups">Outputs the list of all user groups defined in the system</param>
        /// <param name="memberships">Outputs the list of all memberships in the system</param>
        void GetUserGroupMembershipInformation(out List<UserInfo> users,
                                               out List<UserGroup> usergroups,
                                               out List<UserGroupMembership> memberships);

        #region Assembly CRUD
        /// <summary>
        /// Finds an assembly in the database by it's name and hash
        /// </summary>
        /// <param name="assembly">The assembly to check the database for</param>
        /// <returns>Id of the assembly</returns>
        long FindAssemblyByNameAndHash(CompiledAssembly assembly);

        /// <summary>
        /// Attempts to find the assembly by name
        /// </summary>
        /// <param name="assembly">The assembly to search for</param>
        ProjectReference FindAssemblyByName(CompiledAssembly assembly);

        /// <summary>
        /// Gets the bytes for a given assembly
        /// </summary>
        /// <param name="assemblyID">The id of the assembly to get</param>
        /// <param name="dll">The bytes of the dll</param>
        /// <param name="pdb">The bytes of the pdb</param>
        /// <param name="xmlDoc">The bytes of the xml documentation</param>
        /// <param name="references">The references of the assembly</param>
        void GetAssemblyBytes(long assemblyID, out byte[] dll, out byte[] pdb, out byte[] xmlDoc, out List<ProjectReference> references);
        #endregion

        #region ImportedAssembly CRUD

        /// <summary>
        /// Returns a list of the assemblies that have been imported to the system.
        /// </summary>
        /// <returns>The list of imported assemblies</returns>
        List<ProjectReference> GetImportedAssemblies();
        
        /// <param name="assemblyStatus">The include status for an imported assembly when being imported from the Unity.unml file
        ///                              Set to _Any_ if you want to get imported assemblies that don't need replacing.</param>
        /// <returns>A list of imported assemblies that can be replaced by the given assembly</returns>
        List<ReplaceableAssembly> GetImportedAssembliesForReplacement(AssemblyStatus assemblyStatus);

        /// <summary>
        /// Imports an imported assembly into the system
        /// </summary>
        /// <param name="assembly">
        ///     The compiled assembly of the imported assembly to store
        /// </param>
        /// <param name="type">
        ///     Usage Type.  Forms = 2, Server = 1
        /// </param>
        /// <param name="displayName">
        ///     The name to store the assembly under
        /// </param>
        /// <param name="description">
        ///     The description to store with the assembly
        /// </param>
        /// <param name="references">
        ///     All of the references of the assembly
        /// </param>
        /// <param name="assemblyToReplaceID">
        ///     If this is > -1, then it is taken as the ID of an assembly to replace, in which case the display name becomes 
        ///     ignored and all dependents are updated to use the new assembly in the old assembly's place (as specified
        ///     by the replacement methoodology.  
        /// </param>
        /// <param name="dependentsToUpdate">
        ///     This is ignored if the assemblyToReplaceID < 0, otherwise, it is an enumerable of project objects (DependentAssembly)
        ///     that detail the dependent projects, and what versions thereof, to update to use the new assembly in the old assembly's
        ///     place during replacement.
        /// </param>
        /// <param name="updateComments">
        ///     This is ignored if the assemblyToReplaceID < 0, otherwise, it is the comment that indicates why the replacement
        ///     is taking place.
        /// </param>
        /// <param name="compilerErrors">if we're importing assemlbies contained in the unml, we need to return a context specific error.</param> 
        /// <returns>
        ///     The id of the newly imported assembly
        /// </returns>
        long ImportAssembly(
            CompiledAssembly assembly,
            AssemblyType type,
            string displayName,
            string description,
            List<ProjectReference> references,
            long assemblyToReplaceID,
            IEnumerable<DependentAssembly> dependentsToUpdate,
            string updateComments,
            string dependentComment,
            bool allowInPlaceOverwrite,
            out ElementList compilerErrors);


        /// <summary>
        /// When an assembly fails, we actually step in to make sure that all imports are NOT duplicated, which can happen if we don't
        /// detect them correctly.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="type"></param>
        /// <param name="displayName"></param>
        /// <param name="description"></param>
        /// <param name="references"></param>
        /// <param name="assemblyToReplaceID"></param>
        /// <param name="dependentsToUpdate"></param>
        /// <param name="updateComments"></param>
        /// <param name="dependentComment"></param>
        /// <param name="compilerErrors"></param>
        /// <returns></returns>
        long ImportAssembly(
            CompiledAssembly assembly,
            AssemblyType type,
            string displayName,
            string description,
            List<ProjectReference> references,
            long assemblyToReplaceID,
            IEnumerable<DependentAssembly> dependentsToUpdate,
            string updateComments,
            string dependentComment,
            out ElementList compilerErrors);


        /// <summary>
        /// Used when we import from projects, there's just not compiler errors to deal with.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="type"></param>
        /// <param name="displayName"></param>
        /// <param name="description"></param>
        /// <param name="references"></param>
        /// <returns></returns>
        long ImportAssembly(
            CompiledAssembly assembly,
            AssemblyType type,
            string displayName,
            string description,
            List<ProjectReference> references);
        #endregion

        #region Project CRUD
        /// <summary>
        /// Gets a list of projects that the user can manage
        /// </summary>
        List<CodeProject> GetEditableProjects();

        /// <summary>
        /// Retrieves the list of projects that should be visible to the current user
        /// </summary>
        /// <returns>The list of projects that the current user will be allowed to view</returns>
        List<CodeProject> GetViewableProjects();

        List<CodeProject> GetViewableAndEditableProjects();

        Dictionary<CodeProject, HashSet<string>> GetViewableAndEditableProjectsWithInterfaceName();

        void GetViewableAndEditableProjects(out List<CodeProject> viewableScripts, out List<CodeProject> editableScripts);
        
        /// <summary>
        /// Gets the list of projects that are able to be managed by the current user
        /// </summary>
        /// <returns>The list of projects that the current user can make changes to</returns>
        Dictionary<CodeProject, HashSet<string>> GetProjectsAllowedToManage();

        /// <summary>
        /// Gets the latest version of the given project
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        CodeProject GetProjectLatestVersion(long projectID);

        /// <summary>
        /// Retrieves a given project, for a given version
        /// </summary>
        /// <param name="projectID">The id of the project to be retrieved</param>
        /// <param name="projectVersion">The version of the project to be retrieved</param>
        /// <returns>The project with the specified id and version</returns>
        CodeProject GetProjectVersion(long projectID, long projectVersion);

        /// <summary>
        /// Gets the latest 'active' version of the project, to help ensure we never run a script which is unpublished
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        CodeProject GetActiveProjectVersion(long projectID);

        Dictionary<CodeProject, CodeProject> GetActiveProjectVersion(List<CodeProject> projects);

        /// <summary>
        /// Fetches all projects that reference the target project
        /// </summary>
        /// <param name="library">The library to find references for.</param>
        /// <returns>A list of all projects that reference the target library</returns>
        List<CodeProject> GetProjectsReferencingLibrary(CodeProject library);

        /// <summary>
        /// Fetches all projects that reference an imported assembly.
        /// </summary>
        /// <param name="assembly">The library to find references for.</param>
        /// <returns>A list of all projects that reference the target library</returns>
        List<DependentAssembly> GetProjectsReferencingAssembly(ReplaceableAssembly assembly);

        /// <summary>
        /// Fills in the project data (code, handler, references) for the given project
        /// </summary>
        /// <param name="project">The project to get data for</param>
        /// <param name="continueOnReferenceError"></param>
        /// <param name="referenceErrors"></param>
        /// <remarks>
        /// If the user can't retrieve the project or one of its imports, the project will just have the current
        /// version's code in it (and no imports)
        /// </remarks>
        void GetProjectData(CodeProject project, bool continueOnReferenceError, out string referenceErrors);
        List<ProjectReference> GetReferenceableLibraries();
        List<ProjectReference> GetReferenceableLibraryVersions(ProjectReference projRef);
        UnityHandler GetHandlerByProjectVersion(long id, long version);

        /// <summary>
        /// Stores a project into the database
        /// </summary>
        /// <param name="newProjectInfo">The project to store</param>
        /// <param name="versionComments">The comments for this version</param>
        void StoreProject(NewProjectInfo newProjectInfo, string versionComments);

        /// <summary>
        /// Stores a project into the database
        /// </summary>
        /// <param name="project">The project to store</param>
        /// <param name="versionComments">The comments for this version</param>
        void StoreProject(CodeProject project, string versionComments);

        /// <summary>
        /// Publishes the given assembly to the database as the most recent version and sets the project details 
        /// into the database like the assembly references and href.
        /// </summary>
        void PublishProject(CodeProject project, CompiledAssembly assembly);

        /// <summary>
        /// Saves the project and the assembly as a new version of the project and publishes it as the most up to date version
        /// </summary>
        /// <param name="project">The project data to store into the database</param>
        /// <param name="assembly">The compiled assembly to store</param>
        /// <param name="versionComments">The comments for this new version</param>
        /// <param name="results"> the result of the compile to append matching data to the rest.</param>
        /// <returns>True if the project is saved and published without issue, false if it was disabled due to errors</returns>
        bool SaveAndPublish(CodeProject project, CompiledAssembly assembly, string versionComments, out CompilationResults results);

        /// <summary>
        /// Sets the new owner of the project (if the current user is allowed to do so)
        /// </summary>
        /// <param name="project">The project to change</param>
        /// <param name="newOwner">The new owner user info object</param>
        /// <returns>true unless we suspect an issue in which case we throw</returns>
        bool SetProjectOwner(CodeProject project, UserInfo newOwner);

        /// <summary>
        /// Set the current version of the project
        /// </summary>
        /// <param name="project">The project to set the version on.</param>
        void SetProjectCurrentVersion(CodeProject project);

        /// <summary>
        /// Does a case insensitive check to see if the given name is already in use.
        /// NOTE: This will return true IF there is a deletedName in use.
        /// </summary>
        /// <returns></returns>
        bool IsNameInUse(string name);

        /// <summary>
        /// Renames a project, removing it from the deleted names map, if necessary.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="newName"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool RenameProject(CodeProject project, string newName, out string message);
        #endregion

        #region Scripted Operation CRUD
        /// <summary>
        /// Gets a list of all the scripted operations in the database
        /// </summary>
        /// <returns>A list of all the scripted operations in the database</returns>
        ScriptedOperationCollection GetAllScriptedOperations();
        #endregion

        #region Templates CRUD
        /// <summary>
        /// Retreives a given template from the database
        /// </summary>
        /// <param name="templateId">The id of the template to retrieve.</param>
        /// <returns>The template with the specified id or empty string if you can't read that template</returns>
        CodeTemplate GetTemplate(long templateId);

        /// <summary>
        /// Saves a template into the database
        /// </summary>
        /// <param name="template">The template to save into the database</param>
        void SetTemplate(CodeTemplate template);
        #endregion

#region Scripting integration stuff

#region TaskInfo
        /// <summary>
        /// Returns the task info associated with a given project for updating.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        TaskInfo GetTaskInfoForUpdate(CodeProject project);

        /// <summary>
        /// Used when saving the metadata for a task.
        /// </summary>
        /// <param name="taskInfo"></param>
        void SaveTaskInfo(TaskInfo taskInfo);

#endregion

        /// <summary>
        /// Gets the id and version for project associated with a given scripted operation.
        /// </summary>
        /// <param name="scriptedOperationID">The id of the scriptedOperation to query</param>
        /// <returns>A tuple of the id and version of the associated project, or -1, -1 if the scripted operation is the default, or -2, -1 if the project or version has been deleted</returns>
        Tuple<long, long> GetProjectVersionForOperationID(long scriptedOperationID);

        /// <summary>
        /// Gets the list of filters for unity scripts
        /// </summary>
        /// <returns></returns>
        Dictionary<long, string> GetApplications();
      
        /// <summary>
        ///  Gets a list of filtered application classes for the List UnityScript Dialog
        /// </summary>
        /// <param name="appID"> The Application Filter chosen in the UI</param>
        /// <returns></returns>
        List<WorkViewObjectInfo> GetApplicationClasses(long appID);

        /// <summary>
        /// Gets the list of actions for unity scripts
        /// </summary>
        /// <returns></returns>
        Dictionary<long, string> GetActions();

        /// <summary>
        /// Gets the list of filtered information based off a chosen application
        /// </summary>
        /// <param name="appID"> The Application Filter chosen in the UI</param>
        /// <returns></returns>
        List<WorkViewObjectInfo> GetApplicationFilters(long appID);

        /// <summary>
        /// Saves default unity code information for either a task, rule, or realtime document event
        /// </summary>
        /// <param name="newProjectInfo"> The contructor of information to save a Task Info for a Unity Script </param>
        void SaveUnityWorkViewProjectInfo(NewProjectInfo newProjectInfo);

        /// <summary>
        /// Saves default unity code information for either a task, rule, or realtime document event
        /// </summary>
        /// <param name="objectType"> The type of script (Rule, Task, Document Event) </param>
        /// <param name="selectedID"> The id of the object chosen (Rule ID, User Group Id, Document Event ID) </param>
        /// <param name="selectedInterfaceType"> The type of script (Rule, Task, Document Event) </param>
        /// <param name="projectID"> Script id (ID of the script created by WorkView UI ) </param>
        void SaveUnityWorkViewProjectInfo(long objectType, long selectedID, long selectedInterfaceType, long projectID);

        /// <summary>
        /// Checks to see if a script exists to overwrite
        /// </summary>
        /// <param name="objectType"> The type of script (Rule, Task, Document Event) </param>
        /// <param name="id"> The id of the object chosen (Rule ID, User Group Id, Document Event ID) </param>
        /// <param name="selectedInterfaceType"> The type of script (Rule, Task, Document Event) </param>
        /// <returns></returns>
        bool CheckIfUnityScriptExists(long objectType, long id, long selectedInterfaceType);

        /// <summary>
        /// Updates the description of the project, ONLY updating the description.
        /// </summary>
        /// <param name="project">The project to update the description of</param>
        /// <param name="newDescription">The new description to update</param>
        void UpdateProjectDescription(CodeProject project, string newDescription);

        /// <summary>
        /// Retrieves a value for the given project's diagnostic level if one is set.
        /// </summary>
        /// <param name="project">The project to retrieve the default diagnostic level for.</param>
        /// <returns>A default diagnostic level value, or DefaultDiagnosticLevel.NotSet if none is set for the project.</returns>
        DefaultDiagnosticLevel GetDefaultDiagnosticLevel(CodeProject project);

        /// <summary>
        /// Updates the project's set default diagnostic level.
        /// </summary>
        /// <param name="project">The project to target</param>
        /// <param name="level">The new default diagnostic level.</param>
        void UpdateDefaultDiagnosticLevel(CodeProject project, DefaultDiagnosticLevel level);

        /// <summary>
        /// Deletes a specific version of the provided project (creating a mark).
        /// </summary>
        /// <param name="project"></param>
        void DeleteProject(CodeProject project);

        /// <summary>
        /// Recovers a specific version of a project, if it exists to be recovered.
        /// </summary>
        /// <param name="project">The project to recover. NOTE, that it is expected that the actualID is _not_ -1 in this instance.</param>
        /// <param name="selectedVersion"></param>
        void RecoverDeletedProject(CodeProject project, long selectedVersion);

        Tuple<List<long>, List<long>> GetUnityScriptActionsAndRules(long projectID);
        IEnumerable<ScriptLocation> QueryUnityScriptConsumers(long projectID);
        IEnumerable<ScriptLocation> QueryLibraryConsumers(long projectID);
        IEnumerable<ScriptLocation> QueryImportedAssemblyConsumers(long assemblyID);

        ScriptMetrics GetMetricsForProjectVersion(CodeProject project);

        ScriptMetrics GetMetricsForAllProjectVersions(CodeProject project);

        void ClearStats(CodeProject project);

        bool IsProjectDeleted(long projectID);
#endregion
    }
}
