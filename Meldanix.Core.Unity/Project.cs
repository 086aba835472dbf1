/*
 * Wraps one unityprojectinfo row and exposes its fields as typed properties, while the methods
 * create short-lived data access objects bound to the Session to read and write versions, scripted
 * operations, security entries and user command links. A new project is built by the static Store,
 * which fills and inserts the row and then stores its first version through
 * ProjectVersion.StoreVersion. SetCurrentVersion makes a version current; for Task projects it
 * first creates or updates the matching scripted operation and, for some handler interfaces, the
 * user command link. Deletion is marked by setting the current version number to -1, and
 * RecoverDeletedProject sets it back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Core.UserCommands;
using Meldanix.Data;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Unity.Common;

namespace Meldanix.Core.Unity
{
	internal class Project
	{
		/// <summary>
		/// Treats two projects as equal when their IDs match, so separately loaded instances of the
		/// same project collapse in sets and dictionaries.
		/// </summary>
		public class ProjectIDEqualityComparer : EqualityComparer<Project>
		{
			public override bool Equals(Project x, Project y)
			{
				if (x == null && y == null)
				{
					return true;
				}
				// The XOR is true when exactly one side is null; the both-null case has already
				// returned, so past this check both are non-null.
				if (x == null ^ y == null)
				{
					return false;
				}
				return x.ID == y.ID;
			}

			public override int GetHashCode(Project obj)
			{
				return obj.ID.GetHashCode();
			}
		}

		/// <summary>
		/// Null only when the parameterless constructor is used; every data access call in this
		/// class passes it on.
		/// </summary>
		private readonly Session Session;

		/// <summary>
		/// Set only by the full constructor and 0 when no user command number is given; surfaced as
		/// TaskID.
		/// </summary>
		private readonly long _usercmdnum;

		/// <summary>
		/// Defaults to all three rights; the full constructor can replace the value, and
		/// CombineRights can only add bits to it.
		/// </summary>
		private long _securityflags = (long)(ProjectSecurityFlags.Read | ProjectSecurityFlags.Write | ProjectSecurityFlags.Delete);

		/// <summary>
		/// Backing row for every property below, which read and write its fields directly. Property
		/// changes reach storage only when a data access call saves the row, such as InsertProject
		/// in Store or UpdateProject in SetCurrentVersion.
		/// </summary>
		internal unityprojectinfo DataObject;

		/// <summary>
		/// Each right is one bit, so flags holding Read and Write give CanView and CanModify true
		/// and CanDelete false.
		/// </summary>
		public bool CanView => FlagUtility.IsFlagSet(_securityflags, ProjectSecurityFlags.Read);

		public bool CanModify => FlagUtility.IsFlagSet(_securityflags, ProjectSecurityFlags.Write);

		public bool CanDelete => FlagUtility.IsFlagSet(_securityflags, ProjectSecurityFlags.Delete);

		public long ID
		{
			get
			{
				return DataObject.unityprojectnum;
			}
			private set
			{
				DataObject.unityprojectnum = value;
			}
		}

		public string GUID
		{
			get
			{
				return DataObject.unityprojectguid;
			}
			private set
			{
				DataObject.unityprojectguid = value;
			}
		}

		public string Name
		{
			get
			{
				return DataObject.unityprojectname;
			}
			private set
			{
				DataObject.unityprojectname = value;
			}
		}

		public string Description
		{
			get
			{
				return DataObject.unityprojectdesc;
			}
			private set
			{
				DataObject.unityprojectdesc = value;
			}
		}

		public long TaskID => _usercmdnum;

		/// <summary>
		/// Stored as a long in the row and cast to the enum, so an undefined stored number passes
		/// through as is.
		/// </summary>
		public ScriptLanguage Language
		{
			get
			{
				return (ScriptLanguage)DataObject.projectlanguage;
			}
			private set
			{
				DataObject.projectlanguage = (long)value;
			}
		}

		public ProjectType Type
		{
			get
			{
				return (ProjectType)DataObject.unityprojecttype;
			}
			private set
			{
				DataObject.unityprojecttype = (long)value;
			}
		}

		public DateTime LastModified
		{
			get
			{
				return DataObject.lastmodified;
			}
			private set
			{
				DataObject.lastmodified = value;
			}
		}

		/// <summary>
		/// Resolves the owner from the cached user list of the session's data source by usernum, so
		/// it needs a Session; the setter keeps only the user ID.
		/// </summary>
		public UserInfo Owner
		{
			get
			{
				return UserInfoList.GetCachedUserInfo(Session.DataSourceName).Find(DataObject.usernum);
			}
			internal set
			{
				DataObject.usernum = value.ID;
			}
		}

		public long CurrentVersionNumber
		{
			get
			{
				return DataObject.currentversion;
			}
			internal set
			{
				DataObject.currentversion = value;
			}
		}

		/// <summary>
		/// -1 is the marker written by DeleteProject.
		/// </summary>
		public bool IsDeleted => CurrentVersionNumber == -1;

		/// <summary>
		/// Leaves Session null, so methods that reach the database cannot be used on this instance.
		/// </summary>
		public Project()
		{
			DataObject = new unityprojectinfo();
		}

		public Project(Session session)
		{
			Session = session ?? throw new ArgumentNullException("session");
			DataObject = new unityprojectinfo();
		}

		public Project(Session session, unityprojectinfo projectInfo, long? security = null, long? userCmdNum = null)
		{
			Session = session ?? throw new ArgumentNullException("session");
			DataObject = projectInfo ?? throw new ArgumentNullException("projectInfo");
			// A null security value restores the default of all three rights.
			_securityflags = security ?? ((long)(ProjectSecurityFlags.Read | ProjectSecurityFlags.Write | ProjectSecurityFlags.Delete));
			_usercmdnum = userCmdNum.GetValueOrDefault();
		}

		/// <summary>
		/// Loads the version row whose number equals CurrentVersionNumber.
		/// </summary>
		public ProjectVersion GetCurrentVersion()
		{
			ProjectVersionDataAccess projectVersionDataAccess = new ProjectVersionDataAccess(Session);
			return projectVersionDataAccess.GetScriptVersion(ID, CurrentVersionNumber);
		}

		/// <summary>
		/// Points the user command link of this project at the given operation; when no link exists
		/// nothing is saved.
		/// </summary>
		private void UpdateTaskDisplayInformation(ScriptedOperation operation)
		{
			UserCommandDataAccess userCommandDataAccess = new UserCommandDataAccess(Session);
			usercmdxunityscript userCommandXUnityScript = userCommandDataAccess.GetUserCommandXUnityScript(this);
			if (userCommandXUnityScript != null)
			{
				userCommandXUnityScript.unityopernum = operation.ID;
				userCommandDataAccess.SaveUserCommandXScriptedOperation(userCommandXUnityScript);
			}
		}

		/// <summary>
		/// True when the name equals, by a case-sensitive comparison, the full name of one of the
		/// three script interfaces; those are the categories whose operations get the user command
		/// link updated.
		/// </summary>
		private static bool HasTaskInfo(string interfaceName)
		{
			return string.Compare(interfaceName, typeof(IClientScript).FullName) == 0 || string.Compare(interfaceName, typeof(IGlobalClientScript).FullName) == 0 || string.Compare(interfaceName, typeof(IScanQueueIndexAdHocEventScript).FullName) == 0;
		}

		public void SetCurrentVersionNumber(long versionNumber)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(Session);
			projectDataAccess.SetCurrentVersionNumber(this, versionNumber);
		}

		/// <summary>
		/// Requires a version of this project that already has an assembly (AssemblyID not 0);
		/// anything else throws before any write.
		/// </summary>
		public void SetCurrentVersion(ProjectVersion version)
		{
			if (version.ID != ID || version.AssemblyID == 0)
			{
				throw new ArgumentException("Invalid script version.", "version");
			}
			ScriptedOperationDataAccess scriptedOperationDataAccess = new ScriptedOperationDataAccess(Session);
			HandlerDataAccess handlerDataAccess = new HandlerDataAccess(Session);
			if (Type == ProjectType.Task)
			{
				// Reads DataObject.currentversion before it is overwritten below, so this finds
				// the operation of the previously current version and repoints it at the new
				// handler.
				ScriptedOperation scriptedOperationByProjectVersion = scriptedOperationDataAccess.GetScriptedOperationByProjectVersion(ID, DataObject.currentversion);
				Handler handlerForProjectVersion = handlerDataAccess.GetHandlerForProjectVersion(version);
				if (scriptedOperationByProjectVersion != null)
				{
					scriptedOperationByProjectVersion.HandlerID = handlerForProjectVersion.ID;
					// Only the first handler category is used, so the handler needs at least one.
					scriptedOperationByProjectVersion.HandlerCategoryID = handlerForProjectVersion.HandlerCategories[0].ID;
					scriptedOperationDataAccess.UpdateUnityScriptedOperation(scriptedOperationByProjectVersion);
					if (HasTaskInfo(handlerForProjectVersion.HandlerCategories[0].InterfaceName))
					{
						UpdateTaskDisplayInformation(scriptedOperationByProjectVersion);
					}
				}
				else
				{
					// With no operation yet, a new client script operation is inserted, named
					// after the project and with diagnostic level None.
					scriptedOperationByProjectVersion = new ScriptedOperation();
					scriptedOperationByProjectVersion.HandlerID = handlerForProjectVersion.ID;
					scriptedOperationByProjectVersion.Name = Name;
					scriptedOperationByProjectVersion.Type = ScriptedOperationType.ClientScript;
					scriptedOperationByProjectVersion.HandlerCategoryID = handlerForProjectVersion.HandlerCategories[0].ID;
					scriptedOperationByProjectVersion.DefaultDiagnosticLevel = DefaultDiagnosticLevel.None;
					scriptedOperationDataAccess.InsertUnityScriptedOperation(scriptedOperationByProjectVersion);
					if (HasTaskInfo(handlerForProjectVersion.HandlerCategories[0].InterfaceName))
					{
						UpdateTaskDisplayInformation(scriptedOperationByProjectVersion);
					}
				}
			}
			// The project row is saved last, after the operation and link writes.
			DataObject.currentversion = version.Version;
			LastModified = DateTime.Now;
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(Session);
			projectDataAccess.UpdateProject(DataObject);
		}

		/// <summary>
		/// An unsaved row yields null without querying.
		/// </summary>
		public ProjectVersion GetLatestVersion()
		{
			if (!DataObject.IsNew)
			{
				ProjectVersionDataAccess projectVersionDataAccess = new ProjectVersionDataAccess(Session);
				return projectVersionDataAccess.GetLatestScriptVersion(ID);
			}
			return null;
		}

		public IEnumerable<ProjectVersion> GetPublishedVersions()
		{
			ProjectVersionDataAccess projectVersionDataAccess = new ProjectVersionDataAccess(Session);
			return projectVersionDataAccess.GetPublishedProjectVersions(this);
		}

		/// <summary>
		/// The latest version counts as unpublished while it has no assembly; latest AssemblyID 42
		/// gives null, AssemblyID 0 returns that version.
		/// </summary>
		public ProjectVersion GetUnpublishedVersion()
		{
			ProjectVersion latestVersion = GetLatestVersion();
			if (latestVersion == null || latestVersion.AssemblyID != 0L)
			{
				return null;
			}
			return latestVersion;
		}

		public IEnumerable<ProjectVersion> GetAllVersions()
		{
			ProjectVersionDataAccess projectVersionDataAccess = new ProjectVersionDataAccess(Session);
			return projectVersionDataAccess.GetAllProjectVersions(this);
		}

		/// <summary>
		/// Falls back to Default when the current version has no scripted operation.
		/// </summary>
		public DefaultDiagnosticLevel GetDefaultDiagnosticLevel()
		{
			ScriptedOperationDataAccess scriptedOperationDataAccess = new ScriptedOperationDataAccess(Session);
			ScriptedOperation scriptedOperationByProjectVersion = scriptedOperationDataAccess.GetScriptedOperationByProjectVersion(ID, CurrentVersionNumber);
			if (scriptedOperationByProjectVersion == null)
			{
				return DefaultDiagnosticLevel.Default;
			}
			return scriptedOperationByProjectVersion.DefaultDiagnosticLevel;
		}

		public void UpdateDefaultDiagnosticLevel(DefaultDiagnosticLevel level)
		{
			// Default is stored as None, so a later read returns None, not Default.
			level = ((level == DefaultDiagnosticLevel.Default) ? DefaultDiagnosticLevel.None : level);
			ScriptedOperationDataAccess scriptedOperationDataAccess = new ScriptedOperationDataAccess(Session);
			ScriptedOperation scriptedOperationByProjectVersion = scriptedOperationDataAccess.GetScriptedOperationByProjectVersion(ID, CurrentVersionNumber);
			// With no operation for the current version nothing is saved.
			if (scriptedOperationByProjectVersion != null)
			{
				scriptedOperationByProjectVersion.DefaultDiagnosticLevel = level;
				scriptedOperationDataAccess.UpdateUnityScriptedOperation(scriptedOperationByProjectVersion);
			}
		}

		/// <summary>
		/// Changes only the in-memory row; nothing is persisted here.
		/// </summary>
		public void Rename(string name)
		{
			Name = name;
		}

		public void SaveClientScriptXRef(UserCommandDisplayInfo userCommandDisplayInfo)
		{
			UserCommandDataAccess userCommandDataAccess = new UserCommandDataAccess(Session);
			userCommandDataAccess.SaveUserCommandXUnityScript(this, userCommandDisplayInfo);
		}

		/// <summary>
		/// Drops entries without a user group and stamps each remaining one with the session's data
		/// source name.
		/// </summary>
		public IEnumerable<ProjectSecurity> GetSecurity()
		{
			ProjectSecurityDataAccess projectSecurityDataAccess = new ProjectSecurityDataAccess(Session);
			IList<ProjectSecurity> list = RemoveInvalidProjectSecurities(projectSecurityDataAccess.GetProjectSecurity(this));
			foreach (ProjectSecurity item in list)
			{
				item.DataSourceName = Session.DataSourceName;
			}
			return list;
		}

		/// <summary>
		/// Filtering runs first, so entries without a user group are discarded rather than checked;
		/// one entry with another ProjectID throws before anything is saved.
		/// </summary>
		public void SetSecurity(IEnumerable<ProjectSecurity> userGroupRights)
		{
			IList<ProjectSecurity> list = RemoveInvalidProjectSecurities(userGroupRights);
			foreach (ProjectSecurity item in list)
			{
				if (item.ProjectID != ID)
				{
					throw new ArgumentException("Project security item does not match the project.");
				}
			}
			ProjectSecurityDataAccess projectSecurityDataAccess = new ProjectSecurityDataAccess(Session);
			projectSecurityDataAccess.SaveProjectSecurity(this, list);
		}

		private IList<ProjectSecurity> RemoveInvalidProjectSecurities(IEnumerable<ProjectSecurity> securities)
		{
			IList<ProjectSecurity> list = new List<ProjectSecurity>();
			foreach (ProjectSecurity security in securities)
			{
				if (security.UserGroup != null)
				{
					list.Add(security);
				}
			}
			return list;
		}

		/// <summary>
		/// Bitwise OR, so Read from one project and Write plus Delete from another give all three;
		/// rights are never removed.
		/// </summary>
		internal void CombineRights(Project script)
		{
			_securityflags |= script._securityflags;
		}

		/// <summary>
		/// Generates a new key, records the session user as owner and inserts the project row
		/// before storing its first version, so the version can refer to an existing project.
		/// </summary>
		public static ProjectVersion Store(Session session, string name, string description, string comments, ScriptLanguage language, ProjectType projectType, IEnumerable<SourceInfo> codeFiles, IEnumerable<AssemblyInfo> references)
		{
			Project project = new Project(session)
			{
				ID = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.unityproject),
				Name = name,
				Description = description,
				Language = language,
				Type = projectType,
				LastModified = DateTime.Now
			};
			project.DataObject.usernum = session.User.ID;
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			projectDataAccess.InsertProject(project);
			return Store(session, project, comments, codeFiles, references);
		}

		public static ProjectVersion Store(Session session, Project project, string versionComments, IEnumerable<SourceInfo> codeFiles, IEnumerable<AssemblyInfo> references)
		{
			return ProjectVersion.StoreVersion(session, project, versionComments, codeFiles, references);
		}

		public static Project FromID(Session session, long id)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			return projectDataAccess.GetScript(id);
		}

		public static IEnumerable<Project> GetProjectsForEdit(Session session)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			return projectDataAccess.GetEditableScripts();
		}

		public static IEnumerable<Project> GetProjectsForView(Session session)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			return projectDataAccess.GetViewableScripts();
		}

		public static IEnumerable<Project> GetProjectsForViewOrEdit(Session session)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			return projectDataAccess.GetViewableAndEditableScripts();
		}

		public static IEnumerable<Project> GetProjectsAllowedToManage(Session session)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			return projectDataAccess.GetProjectsAllowedToManage();
		}

		public static IEnumerable<Project> GetReferenceableLibraries(Session session)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			return projectDataAccess.GetReferenceableLibraries();
		}

		public static IEnumerable<Project> GetProjectsUsingLibrary(Session session, ProjectVersion libraryVersion)
		{
			ProjectDataAccess projectDataAccess = new ProjectDataAccess(session);
			return projectDataAccess.GetProjectVersionsReferencingAssembly(libraryVersion);
		}

		public static IEnumerable<ProjectVersionDetails> GetProjectVersionDetailsUsingAssemblyID(Session session, long assemblyID)
		{
			ProjectVersionDetailsDataAccess projectVersionDetailsDataAccess = new ProjectVersionDetailsDataAccess(session);
			return projectVersionDetailsDataAccess.GetProjectVersionDetailsReferencingAssembly(assemblyID);
		}

		/// <summary>
		/// Variant for callers holding only a data source name rather than a Session.
		/// </summary>
		public static ProjectVersion GetProjectVersionByOperationID(string dataSourceName, long operationID)
		{
			ProjectVersionDataAccess projectVersionDataAccess = new ProjectVersionDataAccess(dataSourceName);
			return projectVersionDataAccess.GetProjectVersionByOperationID(operationID);
		}

		public static ProjectVersion GetProjectVersionByOperationID(Session session, long operationID)
		{
			ProjectVersionDataAccess projectVersionDataAccess = new ProjectVersionDataAccess(session);
			return projectVersionDataAccess.GetProjectVersionByOperationID(operationID);
		}

		public static UserCommandDisplayInfo GetClientScriptDisplayInfoForUpdate(Session session, long userCommandID)
		{
			UserCommandDataAccess userCommandDataAccess = new UserCommandDataAccess(session);
			return userCommandDataAccess.GetUserCommandInfoForUpdate(userCommandID);
		}

		public static IList<UserCommandSecurity> GetClientScriptUserSecurityForUpdate(Session session, long userCommandID)
		{
			UserCommandDataAccess userCommandDataAccess = new UserCommandDataAccess(session);
			return userCommandDataAccess.GetUserCommandSecurityListForUpdate(userCommandID);
		}

		/// <summary>
		/// A positive number makes the given version current through SetCurrentVersion, with its
		/// checks and task updates, and returns its assembly ID; otherwise only the number is
		/// written and 0 is returned.
		/// </summary>
		public long RecoverDeletedProject(ProjectVersion projectVersion, long versionNumber)
		{
			long result;
			if (versionNumber > 0)
			{
				SetCurrentVersion(projectVersion);
				result = projectVersion.AssemblyID;
			}
			else
			{
				SetCurrentVersionNumber(versionNumber);
				result = 0L;
			}
			return result;
		}

		/// <summary>
		/// The old number is captured before it is replaced by -1; scripted operations are deleted
		/// by project name only when a version was current (old number above 0).
		/// </summary>
		public void DeleteProject()
		{
			long currentVersionNumber = CurrentVersionNumber;
			SetCurrentVersionNumber(-1L);
			if (currentVersionNumber > 0)
			{
				ScriptedOperationDataAccess scriptedOperationDataAccess = new ScriptedOperationDataAccess(Session);
				scriptedOperationDataAccess.DeleteUnityScriptedOper(Name);
			}
		}
	}
}
