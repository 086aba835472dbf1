/*
 * Reads and writes Unity project records through one DatabaseContext, limiting what the session's
 * user sees to projects they own or are granted through user groups. Query methods build static or
 * dynamic queries, run them on the context and turn each unityprojectinfo row into a Project,
 * mostly through ToProjectList. Users who are managers or administrators skip the filtering
 * entirely. Single-row writes change the project's data object and update it inside a transaction.
 * RenameProject chains a lookup, a case-insensitive uniqueness check, a rights check and three
 * renames, writing the old name back over what it already changed when a later step fails.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Core.Audit;
using Meldanix.Core.Unity.Projects;
using Select = Meldanix.Data.StaticQuery.Select;
using LogConfigItem = Meldanix.Core.Unity.Projects.LogConfigItem;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Every query and write in this class goes through the one context and session captured at
    /// construction.
    /// </summary>
    internal class ProjectDataAccess
    {
        private readonly DatabaseContext _databaseContext;
        private readonly Session _session;

        /// <summary>
        /// Lets a caller pass in an existing context so that several data-access objects work on
        /// the same connection. Both arguments are required, and a null one throws
        /// ArgumentNullException.
        /// </summary>
        internal ProjectDataAccess(Session session, DatabaseContext context)
        {
            _databaseContext = context ?? throw new ArgumentNullException(nameof(context));
            _session = session ?? throw new ArgumentNullException(nameof(session));
        }

        /// <summary>
        /// Builds its own context from the session's data source name. The null check comes first,
        /// so a null session throws before DataSourceName is read.
        /// </summary>
        public ProjectDataAccess(Session session)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// GetReferenceableLibraries
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Project> GetReferenceableLibraries()
        {
            // Joins each project to the version row whose number equals the project's
            // currentversion, then to that version's assembly. Because both joins are inner joins,
            // projects without a current version or an assembly row are left out. The Where clause
            // filters on project type.
            var query = Select
                    .From<unityprojectinfo>().InnerJoin<unityprojectver>()
                        .On(unityprojectver.Columns.UNITYPROJECTNUM)
                        .Equals(unityprojectinfo.Columns.UNITYPROJECTNUM)
                        .And(unityprojectver.Columns.PROJECTVERSIONNUM)
                        .Equals(unityprojectinfo.Columns.CURRENTVERSION)
                        .InnerJoin<unityassemblyinfo>().On(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                        .Equals(unityprojectver.Columns.UNITYASSEMBLYNUM)
                    .Where(unityprojectinfo.Columns.UNITYPROJECTTYPE).Equals.Value
                    .EndQuery;

            // The single placeholder in the Where clause, the project type, is bound to 1L.
            IEnumerable<AggregateDataObject> dataObjects =
                _databaseContext.Execute(query, 1L);

            IList<Project> referenceableLibaries = new List<Project>();

            foreach (var obj in dataObjects)
            {
                // Rows without a unityprojectinfo part are skipped rather than producing a
                // Project.
                var unityDataObject = obj?.GetDataObject<unityprojectinfo>();

                if (unityDataObject != null)
                {
                    // Library projects are built with no rights flags and no command number.
                    Project script = new Project(_session, unityDataObject, null, null);
                    referenceableLibaries.Add(script);
                }
            }

            return referenceableLibaries;
        }

        /// <summary>
        /// GetScript
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Project GetScript(long id)
        {
            // Managers and administrators read the row directly, with no ownership or group-grant
            // filter.
            if (_session.User.IsManagerOrAdministrator)
            {
                var query = Select
                    .From<unityprojectinfo>()
                    .Where(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Value
                    .EndQuery;

                // SingleOrDefault throws if more than one row matches the id, and gives null when
                // none does.
                var dataObject = _databaseContext.Execute(query, id)?.SingleOrDefault()?.GetDataObject<unityprojectinfo>();
                if (dataObject != null)
                {
                    return new Project(_session, dataObject, null, null);
                }
            }
            else
            {
                // Other users go through GetScripts, which merges owned and granted projects by
                // ID. Only a result of exactly one project is returned. Zero results give null.
                var script = GetScripts(id);
                if (script != null && script.Count == 1)
                {
                    return script.FirstOrDefault();
                }
            }
            return null;
        }

        /// <summary>
        /// GetProjectsAllowedToManage
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Project> GetProjectsAllowedToManage()
        {
            // Uses a dynamic query so that the ownership filter can be added only when needed.
            var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            IList<object> args = new List<object>();

            query.Add(
                Meldanix.Data.DynamicQuery.Select.Columns(
                    unityprojectinfo.Columns.All,
                    usercmdxunityscript.Columns.USERCMDNUM
                ).From<unityprojectinfo>().End);

            // The left outer join keeps projects with no usercmdxunityscript link. Each joined row
            // becomes its own Project, so a project linked to several command rows appears once
            // per link.
            query.Add(LeftOuterJoin.With<usercmdxunityscript>().On.Column(usercmdxunityscript.Columns.UNITYPROJECTNUM)
                    .Equals.Column(unityprojectinfo.Columns.UNITYPROJECTNUM)
                .End);

            // Users without Unity admin rights see only the projects whose USERNUM is their own
            // ID. The args list grows in step with the placeholders.
            if (!IsUnityAdmin)
            {
                query.Add(Where.Column(unityprojectinfo.Columns.USERNUM).Equals.Value.End);
                args.Add(_session.User.ID);
            }

            var queryToRun = query.Compile();
            var dataObjects = _databaseContext.Execute(queryToRun, args.ToArray());

            IList<Project> projectsList = new List<Project>();

            foreach (var obj in dataObjects)
            {
                var unityDataObject = obj?.GetDataObject<unityprojectinfo>();
                var unityScriptDataObject = obj?.GetDataObject<usercmdxunityscript>();

                if (unityDataObject != null)
                {
                    // The fourth argument is the linked command number, which is null when the
                    // outer join found no link row.
                    Project script = new Project(
                        _session,
                        unityDataObject,
                        null,
                        unityScriptDataObject?.usercmdnum);

                    projectsList.Add(script);
                }
            }

            return projectsList;
        }

        /// <summary>
        /// InsertProject
        /// </summary>
        /// <param name="project"></param>
        public void InsertProject(Project project)
        {
            // Commit is reached only when Insert returns without throwing.
            using (var transaction = _databaseContext.BeginTransaction())
            {
                _databaseContext.Insert(project.DataObject);
                transaction.Commit();
            }
        }

        /// <summary>
        /// UpdateProject
        /// </summary>
        /// <param name="project"></param>
        public void UpdateProject(unityprojectinfo project)
        {
            // Takes the raw data object instead of a Project and writes it as it is.
            using (var transaction = _databaseContext.BeginTransaction())
            {
                _databaseContext.Update(project);
                transaction.Commit();
            }
        }

        /// <summary>
        /// UpdateProjectOwner
        /// </summary>
        /// <param name="project"></param>
        /// <param name="oldOwner"></param>
        public void UpdateProjectOwner(Project project, UserInfo oldOwner)
        {
            // The new values come from project.DataObject as it stands. This method sets no fields
            // itself and does not open a transaction.
            IModifierQuery query;
            if (oldOwner != null)
            {
                // With a known previous owner, the Where clause also requires USERNUM to still
                // equal that owner. If ownership has already changed, no row is updated.
                query = Update<unityprojectinfo>.Set.DataObject(project.DataObject).Where
                .Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Value
                .And.Column(unityprojectinfo.Columns.USERNUM).Equals.Value
                    .EndQuery;

                // Arguments follow the placeholder order: the project ID, then the old owner's ID.
                _databaseContext.Execute(query, project.ID, oldOwner.ID);
            }
            else
            {
                query = Update<unityprojectinfo>.Set.DataObject(project.DataObject).Where
                    .Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Value
                    .EndQuery;

                _databaseContext.Execute(query, project.ID);
            }
        }

        /// <summary>
        /// SetProjectDescription
        /// </summary>
        /// <param name="project"></param>
        /// <param name="newDescription"></param>
        public void SetProjectDescription(Project project, string newDescription)
        {
            var dataObj = project.DataObject;
            // A null description is stored as an empty string. The caller's data object is changed
            // before the write, so it keeps the new text even if Update throws.
            dataObj.unityprojectdesc = newDescription ?? string.Empty;
            using (var transaction = _databaseContext.BeginTransaction())
            {
                _databaseContext.Update(dataObj);
                transaction.Commit();
            }
        }

        /// <summary>
        /// SetCurrentVersionNumber
        /// </summary>
        /// <param name="project"></param>
        /// <param name="versionNumber"></param>
        public void SetCurrentVersionNumber(Project project, long versionNumber)
        {
            var dataObj = project.DataObject;
            // Both fields are set on the caller's object in memory before the update. lastmodified
            // takes the local time.
            dataObj.currentversion = versionNumber;
            dataObj.lastmodified = DateTime.Now;
            using (var transaction = _databaseContext.BeginTransaction())
            {
                _databaseContext.Update(dataObj);
                transaction.Commit();
            }
        }

        /// <summary>
        /// GetProjectVersionsReferencingAssembly
        /// </summary>
        /// <param name="projectVersion"></param>
        /// <returns></returns>
        public IEnumerable<Project> GetProjectVersionsReferencingAssembly(ProjectVersion projectVersion)
        {
            // Finds the projects whose current version references the given assembly through
            // unityprojectref. A reference held only by an older version does not match, because
            // the join requires PROJECTVERSIONNUM to equal CURRENTVERSION.
            var query = Select.Columns(unityprojectinfo.Columns.All).From<unityprojectinfo>()
                .InnerJoin<unityprojectver>().On(unityprojectver.Columns.PROJECTVERSIONNUM)
                    .Equals(unityprojectinfo.Columns.CURRENTVERSION)
                    .And(unityprojectver.Columns.UNITYPROJECTNUM)
                    .Equals(unityprojectinfo.Columns.UNITYPROJECTNUM)
                .InnerJoin<unityprojectref>().On(unityprojectref.Columns.UNITYPROJECTNUM)
                    .Equals(unityprojectver.Columns.UNITYPROJECTNUM)
                    .And(unityprojectref.Columns.PROJECTVERSIONNUM)
                    .Equals(unityprojectver.Columns.PROJECTVERSIONNUM)
                .Where(unityprojectref.Columns.UNITYASSEMBLYNUM).Equals.Value
                .EndQuery;

            // The assembly ID fills the single placeholder.
            IEnumerable<AggregateDataObject> data = _databaseContext.Execute(query, new object[] {projectVersion.AssemblyID});
            // The result is null if Execute returns null.
            return ToProjectList(data);
        }

        /// <summary>
        /// GetViewableAndEditableScripts
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Project> GetViewableAndEditableScripts()
        {
            // Managers and administrators get every project, unfiltered.
            if (_session.User.IsManagerOrAdministrator)
            {
                return GetMiroRio();
            }

            // GetScripts returns owned projects merged with group-granted ones. The loop walks
            // backwards so that removing an item does not shift the indexes still to be visited.
            IList<Project> returnList = GetScripts();

            for (int i = (returnList.Count - 1); i >= 0; i--)
            {
                Project script = returnList[i];
                // A project is kept when the user can either view it or modify it.
                if (!script.CanView && !script.CanModify)
                {
                    returnList.Remove(script);
                }
            }

            return returnList;
        }

        /// <summary>
        /// GetViewableScripts
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Project> GetViewableScripts()
        {
            if (_session.User.IsManagerOrAdministrator)
            {
                return GetMiroRio();
            }

            IList<Project> returnList = GetScripts();

            for (int i = (returnList.Count - 1); i >= 0; i--)
            {
                Project script = returnList[i];
                // Only projects the user can view are kept. Modify rights alone are not enough
                // here.
                if (!script.CanView)
                {
                    returnList.Remove(script);
                }
            }

            return returnList;
        }

        /// <summary>
        /// GetEditableScripts
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Project> GetEditableScripts()
        {
            if (_session.User.IsManagerOrAdministrator)
            {
                return GetMiroRio();
            }

            IList<Project> returnList = GetScripts();

            for (int i = (returnList.Count - 1); i >= 0; i--)
            {
                Project script = returnList[i];
                // Only projects the user can modify are kept.
                if (!script.CanModify)
                {
                    returnList.Remove(script);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Get all the current and deleted project names used in all the unity projects. 
        /// Also get the actual assembly file name.
        /// This is NOT case-sensitive.
        /// </summary>
        /// <returns></returns>
        public HashSet<string> GetUsedNames()
        {
            // One query returns three single-column unions: scripted operation names, project
            // names and assembly display names. Together they are the full set of names already
            // taken.
            var usedNamesAndAssemblyNamesQuery = Select.Columns(unityscriptedoper.Columns.UNITYOPERNAME).From<unityscriptedoper>()
                .Union(Select.Columns(unityprojectinfo.Columns.UNITYPROJECTNAME).From<unityprojectinfo>().EndQuery)
                .Union(Select.Columns(unityassemblyinfo.Columns.ASSEMBLYDISPNAME).From<unityassemblyinfo>().EndQuery).EndQuery;

            IEnumerable<AggregateDataObject> usedNamesAndAssemblyNames = _databaseContext
                .Execute(usedNamesAndAssemblyNamesQuery);

            // The set ignores case under the current culture, so "Alpha" and "ALPHA" count as one
            // name and any later Contains call ignores case too.
            HashSet<string> distinctUsedNames =
                new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            foreach (AggregateDataObject usedNameOrAssemblyName in usedNamesAndAssemblyNames)
            {
                // A row in which none of the three parts is found adds string.Empty to the set.
                string unionColumn = string.Empty;
                // Each row is checked for the scripted operation part first, then the project
                // part, then the assembly part. The first part found decides which column is read.
                var unityScriptedOperationsDataObject = usedNameOrAssemblyName.GetDataObject<unityscriptedoper>();
                if (unityScriptedOperationsDataObject != null)
                {
                    unionColumn = unityScriptedOperationsDataObject.unityopername;
                }
                else
                {
                    var unityProjectDataObject = usedNameOrAssemblyName.GetDataObject<unityprojectinfo>();
                    if (unityProjectDataObject != null)
                    {
                        unionColumn = unityProjectDataObject.unityprojectname;
                    }
                    else
                    {
                        var unityAssemblyDataObject = usedNameOrAssemblyName.GetDataObject<unityassemblyinfo>();
                        if (unityAssemblyDataObject != null)
                        {
                            unionColumn = unityAssemblyDataObject.assemblydispname;
                        }
                    }
                }

                if (!distinctUsedNames.Contains(unionColumn))
                {
                    distinctUsedNames.Add(unionColumn);
                }
            }

            return distinctUsedNames;
        }

        /// <summary>
        /// Checks all the  current and deleted project names used in all the unity projects and 
        /// then returns true if the new name is already being used by another project.
        /// Returns false if the name is not being used by another project.
        /// This is NOT case sensitive.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsNameInUse(string name)
        {
            // Rebuilds the whole set from the database on each call, so each check costs one union
            // query.
            HashSet<string> usedNames = GetUsedNames();
            return usedNames.Contains(name);
        }

        /// <summary>
        /// This will rename the following:
        ///     - unityprojectinfo.unityprojectname to newName
        ///     - unityassemblyinfo.assemblydispname to newName for all the versions
        ///     - unityscriptedoper.name to newName for the active version (if it is a Scripted Operation)
        /// It does NOT rename the file on the file system.
        /// This will fail and revert if any of the following occur:
        ///     - The newName is already being by another project.
        ///     - Cannot find the project to rename.
        ///     - Cannot rename all the published versions of an assembly.
        ///     - Cannot rename the assembly of the Scripted Operation if it exists.
        ///     - User doesn't have the rights to rename the project.
        /// Return true if it successfully renames everything. Returns false otherwise.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="newName"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool RenameProject(long projectId, string newName, out string message)
        {
            // GetScript applies the same visibility rules as the other readers. A project that is
            // missing and one the user cannot see both produce the same message.
            Project project = GetScript(projectId);
            if (project == null)
            {
                message = "Unable to rename the project.";
                return false;
            }

            string oldName = project.Name;
            // Renaming "mylib" to "MyLib" is a change of case only. Without this flag, the
            // project's own current name in the used-name set would make the rename fail as "in
            // use".
            bool isOnlyChangeCase = oldName.Equals(newName, StringComparison.CurrentCultureIgnoreCase);

            if (!isOnlyChangeCase && IsNameInUse(newName))
            {
                message = "Name is already in use.";
                return false;
            }

            if (!project.CanModify)
            {
                message = "User must possess Modify rights on the project to be renamed.";
                return false;
            }

            // SetProjectInfoName returns the number of rows affected. Anything other than 1,
            // including -1, counts as failure, and the old name is written back.
            if (SetProjectInfoName(project, newName) != 1)
            {
                Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Project to rename was not found.");
                SetProjectInfoName(project, oldName);
                message = "Unable to rename the project.";
                return false;
            }

            // Uses the same context, so assembly reads and writes go to the same data source as
            // the project update.
            AssemblyInfoDataAccess assemblyDataAccess = new AssemblyInfoDataAccess(_databaseContext);
            IList<AssemblyInfo> assemblyInfoList = assemblyDataAccess.GetAssemblyInfo(project);
            // For a project with 3 assemblies that all update, SetAssemblyInfoListName returns 3,
            // which equals Count. A single failure returns -1, and the rollback then writes
            // oldName over every entry and the project row.
            if (SetAssemblyInfoListName(assemblyInfoList, newName) != assemblyInfoList.Count)
            {
                Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "All published versions of this project were not able to be renamed.");
                SetAssemblyInfoListName(assemblyInfoList, oldName);
                SetProjectInfoName(project, oldName);
                message = "Unable to rename all versions of the published assemblies.";
                return false;
            }

            // Only scripted operation projects have operation rows to rename.
            if (project.Type == ProjectType.ScriptedOperation)
            {
                ScriptedOperationDataAccess scriptedOperationDataAccess =
                    new ScriptedOperationDataAccess(_databaseContext);

                foreach (AssemblyInfo assemblyInfo in assemblyInfoList)
                {
                    // Each assembly version is checked for an operation row. Assemblies without
                    // one are passed over.
                    ScriptedOperation scriptedOperation =
                        scriptedOperationDataAccess.GetScriptedOperationForAssemby(assemblyInfo.ID);

                    if (scriptedOperation != null)
                    {
                        scriptedOperation.Name = newName;
                        // Anything other than exactly one updated row triggers the rollback of the
                        // assembly and project names.
                        if (scriptedOperationDataAccess.UpdateUnityScriptedOperation(scriptedOperation) != 1)
                        {
                            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Active version's scripted operation was not able to be renamed.");
                            SetAssemblyInfoListName(assemblyInfoList, oldName);
                            SetProjectInfoName(project, oldName);
                            message = "Unable to rename the active version's scripted operation.";
                            return false;
                        }
                    }
                }
            }

            // The success message is built only after every rename step has passed.
            message = "Script was successfully renamed from [" + oldName + "] to [" + newName + "]";

            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, message);

            // The audit entry records the project ID with its old and new names, and is saved only
            // on success.
            LogConfigItem.NameChanged log = AuditEntry.NewEntry<LogConfigItem.NameChanged>(_session);
            log.ProjectID = projectId;
            log.ProjectName = newName;
            log.OldProjectName = oldName;
            log.Save();

            return true;
        }

        #region HelperMethods

        /// <summary>
        /// Selects every unityprojectinfo row with no filter and converts the rows through
        /// ToProjectList.
        /// </summary>
        private IEnumerable<Project> GetMiroRio()
        {
            var query = Select
                .From<unityprojectinfo>()
                .EndQuery;

            IEnumerable<AggregateDataObject> dataObjects = _databaseContext.Execute(query);

            return ToProjectList(dataObjects);
        }

        /// <summary>
        /// Works in two passes. The first gets owned projects, or every project for Unity admins.
        /// The second gets projects granted through the user's groups, with their rights flags. The
        /// two lists are then merged by project ID.
        /// </summary>
        private IList<Project> GetScripts(long? scriptId = null)
        {
            var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<unityprojectinfo>().End);

            IList<object> queryArgs = new List<object>();

            // IsUnityAdmin is wider than IsManagerOrAdministrator: holders of the Unity
            // administration privilege also skip the ownership filter here.
            if (!IsUnityAdmin)
            {
                query.Add(Where.Column(unityprojectinfo.Columns.USERNUM).Equals.Value.End);
                queryArgs.Add(_session.User.ID);
            }

            // An optional ID filter, with its argument appended after the user ID so that
            // arguments match placeholder order.
            if (scriptId.HasValue)
            {
                query.Add(Where.Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Value.End);
                queryArgs.Add(scriptId.Value);
            }

            var queryToRun = query.Compile();
            var dataObjects = _databaseContext.Execute(queryToRun, queryArgs.ToArray());
            // Projects from this first pass carry null rights flags.
            IList<Project> scriptCollection = ToProjectList(dataObjects);

            #region GrantedScriptsWithRights

            // Second pass: projects granted through unityprojectsec to any user group that the
            // current user belongs to, by way of userxusergroup.
            var innerQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();
            IList<object> innerQueryArgs = new List<object>();

            // The user ID is the first argument of this query, and the optional project ID follows
            // it.
            innerQuery.Add(Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.End);
            innerQueryArgs.Add(_session.User.ID);

            if (scriptId.HasValue)
            {
                innerQuery.Add(Where.Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Value.End);
                innerQueryArgs.Add(scriptId.Value);
            }

            innerQuery.Add(Meldanix.Data.DynamicQuery.Select.Columns(
                    unityprojectinfo.Columns.All,
                    unityprojectsec.Columns.FLAGS)
                .From<unityprojectinfo>().End);

            innerQuery.Add(InnerJoin.With<unityprojectsec>().On.Column(unityprojectsec.Columns.UNITYPROJECTNUM)
                    .Equals.Column(unityprojectinfo.Columns.UNITYPROJECTNUM)
                .End);

            innerQuery.Add(InnerJoin.With<userxusergroup>().On.Column(unityprojectsec.Columns.USERGROUPNUM)
                .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                .End);

            var innerQueryToRun = innerQuery.Compile();
            var innerDataObjects = _databaseContext.Execute(innerQueryToRun, innerQueryArgs.ToArray());

            IList<Project> grantedScriptCollection = new List<Project>();
            foreach (AggregateDataObject result in innerDataObjects)
            {
                var securityDataObject = result?.GetDataObject<unityprojectsec>();
                var projectDataObject = result?.GetDataObject<unityprojectinfo>();
                // Each grant row becomes a Project carrying the flags from that security row.
                grantedScriptCollection.Add(new Project(_session,
                    projectDataObject,
                    securityDataObject.flags,
                    null));
            }

            // A granted project already in the list has its rights combined into the existing
            // entry. Otherwise it is appended, so a project granted through two groups ends up as
            // one entry with both sets of rights.
            foreach (var grantedScript in grantedScriptCollection)
            {
                Project existingProject =
                    scriptCollection.FirstOrDefault(p => p.ID.Equals(grantedScript.ID));
                if (existingProject != null)
                {
                    existingProject.CombineRights(grantedScript);
                }
                else
                {
                    scriptCollection.Add(grantedScript);
                }
            }
            #endregion

            return scriptCollection;
        }

        /// <summary>
        /// Returns -1 for a null project, and RenameProject treats that as failure. Rename changes
        /// the in-memory object before the update is written.
        /// </summary>
        private long SetProjectInfoName(Project project, string name)
        {
            if (project == null)
            {
                return -1;
            }

            project.Rename(name);
            long rowsAffected;
            using (var transaction = _databaseContext.BeginTransaction())
            {
                // The row count from Update is what RenameProject compares against 1.
                rowsAffected = _databaseContext.Update(project.DataObject);
                transaction.Commit();
            }

            return rowsAffected;
        }

        /// <summary>
        /// Returns -1 for null, and otherwise the value returned by UpdateAssemblyInfo, which
        /// callers expect to be 1.
        /// </summary>
        private long SetAssemblyInfoName(AssemblyInfo assemblyInfo, string name)
        {
            if (assemblyInfo == null)
            {
                return -1;
            }

            // The display name is changed on the caller's object before the write.
            assemblyInfo.DisplayName = name;
            AssemblyInfoDataAccess dataAccess = new AssemblyInfoDataAccess(_databaseContext);
            return dataAccess.UpdateAssemblyInfo(assemblyInfo);
        }

        /// <summary>
        /// Set the AssemblyInfo display name to the new name and return the number
        /// of assemblies changed.
        ///
        /// If any number else is the return value then an issue happened in setting 
        /// all the assemblies to the new name.
        /// </summary>
        /// <param name="assemblyInfoList"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private long SetAssemblyInfoListName(IList<AssemblyInfo> assemblyInfoList, string name)
        {
            // A null list returns -1, the same failure value used when a single entry fails.
            if (assemblyInfoList == null)
            {
                return -1;
            }

            foreach (AssemblyInfo assemblyInfo in assemblyInfoList)
            {
                // Stops at the first entry that does not update exactly one row, so the entries
                // after it keep their old name.
                if (SetAssemblyInfoName(assemblyInfo, name) != 1)
                {
                    return -1;
                }
            }

            // An empty list returns 0, which equals Count, so a project with no assemblies passes
            // the check in RenameProject.
            return assemblyInfoList.Count;
        }

        /// <summary>
        /// Helper method to take a collection of AggregateDataObject
        /// and convert them into a list of projects for easier access.
        /// Used for methods that actually return the full project definitions
        /// versus a set of GUIDs.
        /// </summary>
        /// <param name="dataObjects"></param>
        /// <returns></returns>
        private IList<Project> ToProjectList(IEnumerable<AggregateDataObject> dataObjects)
        {
            // A null input gives a null result instead of an empty list.
            if (dataObjects == null)
            {
                return null;
            }

            IList<Project> returnList = new List<Project>();

            foreach (var obj in dataObjects)
            {
                // Rows without a unityprojectinfo part are skipped, and each kept row gets no
                // rights flags and no command number.
                var unityDataObject = obj?.GetDataObject<unityprojectinfo>();
                if (unityDataObject != null)
                {
                    returnList.Add(new Project(_session, unityDataObject, null, null));
                }
            }

            return returnList;
        }

        /// <summary>
        /// True for managers and administrators, and for users who hold UNITY_ADMINISTRATION as
        /// checked through AccessPermissionsWithOverrides. It is used only to decide whether the
        /// ownership filter is added.
        /// </summary>
        private bool IsUnityAdmin
        {
            get
            {
                return _session.User.IsManagerOrAdministrator ||
                       User.AccessPermissionsWithOverrides(_session, ClientPrivilege.UNITY_ADMINISTRATION);
            }
        }
        #endregion
    }
}
