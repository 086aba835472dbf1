/*
 * Forwards all IUnityConfiguration members except UpdateSession and Dispose to a wrapped
 * UnityConfiguration, routing each through InvokeFunc or InvokeAction. Each wrapper runs a
 * delegate; on a ServiceException it asks HandleSessionNotFound whether the session was lost. If
 * so, that method pings the app server through the ServerRepository, fetches a fresh service
 * client and session ID, and hands them to the same inner instance, and the delegate runs once
 * more. Members with out parameters let the delegate fill captured locals, then copy those locals
 * out. The inner instance is never replaced, so every later call uses the refreshed session.
 */
using System;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.Server;
using Meldanix.Unity.Configuration;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Unity.Common.ScriptLookup;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository
{
	/// <summary>
	/// Wraps a UnityConfiguration so that each call which fails with a ServiceException for an
	/// expired server session is retried once, after the session is re-established. UpdateSession
	/// and Dispose go straight to the inner instance without the retry.
	/// </summary>
	class RepUnityConfiguration : IUnityConfiguration
	{
		/// <summary>
		/// Used only during session recovery, for the ping and to fetch the new client and session
		/// ID. This class never disposes it.
		/// </summary>
		private ServerRepository _repository;
		/// <summary>
		/// Target of every forwarded member. It is never reassigned, so recovery refreshes its
		/// session in place and later lambdas see the new session. It is disposed by Dispose(true).
		/// </summary>
		private UnityConfiguration _inner;
        /// <summary>
        /// Read only by Dispose(bool), so its body runs at most once, whether reached from
        /// Dispose() or the finalizer.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Both references are stored as given, with no checks and no server call. From here on,
        /// the wrapper takes over disposing inner.
        /// </summary>
        public RepUnityConfiguration(Meldanix.Configuration.Repository.Server.ServerRepository repository, UnityConfiguration inner)
		{
			_repository = repository;
			_inner = inner;
		}

        /// <summary>
        /// Finalizer path passes false, so _inner is disposed only through an explicit Dispose
        /// call.
        /// </summary>
        ~RepUnityConfiguration()
        {
            Dispose(false);
        }

		#region InvokeFunc/Action

		/// <summary>
		/// Returns true only when the error code matches SessionNotFound by ordinal comparison.
		/// Every ServiceException is logged first, whether or not it is recoverable.
		/// </summary>
		private bool HandleSessionNotFound(Public.ServiceException e)
		{
            ConfigurationLog.Write(e);
			// An exception whose Error is null is treated as not recoverable. Ordinal comparison
			// is exact and case-sensitive, so a code that differs only in letter case falls to the
			// rethrow branch.
			if (e.Error != null && string.Equals(
                e.Error.ErrorCode,
                Meldanix.Types.ServiceError.SessionNotFound,
                StringComparison.Ordinal))
			{
				// The app server is pinged before a fresh client and session ID are fetched, and
				// both are pushed into _inner so the retried call uses them.
				_repository.ServerMethods.PingAppServer();

				// No initial values are needed because the out call below must assign both.
				Public.IServiceClient serviceClient;
				string sessionID;

				// If this call or the ping above throws, that exception leaves the caller's catch
				// block in place of the original ServiceException, and no retry happens.
				_repository.ServerMethods.GetServiceClientAndSessionId(out serviceClient, out sessionID);

				// The "as" cast yields null if the client does not implement
				// IServiceClientInternal, and that null is still passed on.
				_inner.UpdateSession(serviceClient as IServiceClientInternal, sessionID);
				// Example: GetApplicationClasses(5) first throws SessionNotFound. The exception is
				// logged, the server pinged and the session pushed into _inner, then true makes
				// InvokeFunc run the lambda again with appID 5 and return its result.
				return true;
			}
			else
			{
				// Any other error code leaves _inner untouched. The caller then rethrows the
				// exception it caught.
				return false;
			}
		}
		/// <summary>
		/// The retry runs fn exactly once more and outside the try, so a second failure of any kind
		/// propagates to the caller. "throw;" keeps the original stack trace.
		/// </summary>
		private Tresult InvokeFunc<Tresult>(Func<Tresult> fn)
		{
			try
			{
				// First attempt. Only Public.ServiceException is caught; every other exception
				// type passes straight through without logging or recovery.
				return fn();
			}
			catch (Public.ServiceException e)
			{
				if (HandleSessionNotFound(e))
				{
					// The lambda reads _inner again here. Because the field still holds the same
					// object, now updated with the new session, the second attempt uses that
					// session.
					return fn();
				}
				throw;
			}
		}
        /// <summary>
        /// The arity overloads take the arguments separately and pass the same values to both
        /// attempts. The arguments are evaluated once by the caller and are not recomputed for the
        /// retry.
        /// </summary>
        private Tresult InvokeFunc<Tresult, Tp1>(Func<Tp1, Tresult> fn, Tp1 p1)
        {
            try
            {
                return fn(p1);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    return fn(p1);
                }
                throw;
            }
        }
        private Tresult InvokeFunc<Tresult, Tp1, Tp2>(Func<Tp1, Tp2, Tresult> fn, Tp1 p1, Tp2 p2)
        {
            try
            {
                return fn(p1, p2);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    return fn(p1, p2);
                }
                throw;
            }
        }
        private Tresult InvokeFunc<Tresult, Tp1, Tp2, Tp3>(Func<Tp1, Tp2, Tp3, Tresult> fn, Tp1 p1, Tp2 p2, Tp3 p3)
        {
            try
            {
                return fn(p1, p2, p3);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    return fn(p1, p2, p3);
                }
                throw;
            }
        }
        private Tresult InvokeFunc<Tresult, Tp1, Tp2, Tp3, Tp4>(Func<Tp1, Tp2, Tp3, Tp4, Tresult> fn, Tp1 p1, Tp2 p2, Tp3 p3, Tp4 p4)
        {
            try
            {
                return fn(p1, p2, p3, p4);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    return fn(p1, p2, p3, p4);
                }
                throw;
            }
        }
        /// <summary>
        /// The widest InvokeFunc overload takes five arguments. Members with more inputs use a
        /// closure with the zero-argument overload instead.
        /// </summary>
        private Tresult InvokeFunc<Tresult, Tp1, Tp2, Tp3, Tp4, Tp5>(Func<Tp1, Tp2, Tp3, Tp4, Tp5, Tresult> fn, Tp1 p1, Tp2 p2, Tp3 p3, Tp4 p4, Tp5 p5)
        {
            try
            {
                return fn(p1, p2, p3, p4, p5);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    return fn(p1, p2, p3, p4, p5);
                }
                throw;
            }
        }
		/// <summary>
		/// Same single-retry rule as InvokeFunc: other ServiceExceptions are rethrown unchanged,
		/// and a failure on the retry is not caught.
		/// </summary>
		private void InvokeAction(Action fn)
		{
			try
			{
				// First attempt. There is no result to return, so success simply falls out of the
				// try.
				fn();
			}
			catch (Public.ServiceException e)
			{
				if (HandleSessionNotFound(e))
				{
					// The retry sits inside the catch, so an exception from it propagates directly
					// to the caller.
					fn();
				}
				else
				{
					// Reached only when HandleSessionNotFound returned false. The bare throw keeps
					// the original stack trace.
					throw;
				}
			}
		}
        /// <summary>
        /// Same arguments-passed-once rule as the InvokeFunc overloads, applied to delegates
        /// without a result.
        /// </summary>
        private void InvokeAction<Tp1>(Action<Tp1> fn, Tp1 p1)
        {
            try
            {
                fn(p1);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    fn(p1);
                }
                else
                {
                    throw;
                }
            }
        }
        private void InvokeAction<Tp1, Tp2>(Action<Tp1, Tp2> fn, Tp1 p1, Tp2 p2)
        {
            try
            {
                fn(p1, p2);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    fn(p1, p2);
                }
                else
                {
                    throw;
                }
            }
        }
        private void InvokeAction<Tp1, Tp2, Tp3>(Action<Tp1, Tp2, Tp3> fn, Tp1 p1, Tp2 p2, Tp3 p3)
        {
            try
            {
                fn(p1, p2, p3);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    fn(p1, p2, p3);
                }
                else
                {
                    throw;
                }
            }
        }
        private void InvokeAction<Tp1, Tp2, Tp3, Tp4>(Action<Tp1, Tp2, Tp3, Tp4> fn, Tp1 p1, Tp2 p2, Tp3 p3, Tp4 p4)
        {
            try
            {
                fn(p1, p2, p3, p4);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    fn(p1, p2, p3, p4);
                }
                else
                {
                    throw;
                }
            }
        }
        private void InvokeAction<Tp1, Tp2, Tp3, Tp4, Tp5>(Action<Tp1, Tp2, Tp3, Tp4, Tp5> fn, Tp1 p1, Tp2 p2, Tp3 p3, Tp4 p4, Tp5 p5)
        {
            try
            {
                fn(p1, p2, p3, p4, p5);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    fn(p1, p2, p3, p4, p5);
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// The widest InvokeAction overload takes six arguments, one more than the widest
        /// InvokeFunc.
        /// </summary>
        private void InvokeAction<Tp1, Tp2, Tp3, Tp4, Tp5, Tp6>(Action<Tp1, Tp2, Tp3, Tp4, Tp5, Tp6> fn, Tp1 p1, Tp2 p2, Tp3 p3, Tp4 p4, Tp5 p5, Tp6 p6)
        {
            try
            {
                fn(p1, p2, p3, p4, p5, p6);
            }
            catch (Public.ServiceException e)
            {
                if (HandleSessionNotFound(e))
                {
                    fn(p1, p2, p3, p4, p5, p6);
                }
                else
                {
                    throw;
                }
            }
        }

		#endregion

		#region IUnityConfiguration Members

		/// <summary>
		/// Even property reads go through the retry, so reading Initialized can trigger a ping and
		/// session refresh if the inner getter throws SessionNotFound.
		/// </summary>
		public bool Initialized
		{
			get { return InvokeFunc(() => _inner.Initialized); }
		}

        public AppSettings AppSettings
		{
			get { return InvokeFunc(() => _inner.AppSettings); }
		}

		public AssemblyCache AssemblyCache
		{
			get { return InvokeFunc(() => _inner.AssemblyCache); }
		}

		/// <summary>
		/// Returns whatever list the inner property gives, after the same single-retry handling.
		/// </summary>
		public List<string> FailedAssemblies
		{
			get { return InvokeFunc(() => _inner.FailedAssemblies); }
		}

		/// <summary>
		/// Not wrapped in the retry, because HandleSessionNotFound itself calls
		/// _inner.UpdateSession.
		/// </summary>
		public void UpdateSession(IServiceClientInternal serviceClient, string sessionID)
		{
			_inner.UpdateSession(serviceClient, sessionID);
		}

		public List<CodeRights> GetProjectSecurity(long projectID, out List<CodeRights> hiddenRights)
		{
			// Out parameters cannot be captured by a lambda, so each call writes into locals,
			// which are copied out after the retried call completes.
			List<CodeRights> hiddenRightsOut = null;
			// After a successful retry, the local holds the value assigned by the second call. An
			// out argument must be assigned before a normal return, so any earlier value is
			// overwritten.
			List<CodeRights> rights = InvokeFunc(() => _inner.GetProjectSecurity(projectID, out hiddenRightsOut));
			// If InvokeFunc throws, this line is never reached and the exception leaves the
			// method.
			hiddenRights = hiddenRightsOut;

			return rights;
		}

        public void GetUserGroupMembershipInformation(out List<UserInfo> users, out List<UserGroup> usergroups, out List<UserGroupMembership> memberships)
		{
			// The compiler cannot see that the lambda's out call assigns these outer locals, so
			// the null initializers are what allow them to be read after InvokeAction.
			List<UserInfo> usersOut = null;
            List<UserGroup> usergroupsOut = null;
			List<UserGroupMembership> membershipsOut =null;

			// All three outputs come from the same successful attempt, so users, groups and
			// memberships stay consistent with each other.
			InvokeAction(() => _inner.GetUserGroupMembershipInformation(out usersOut, out usergroupsOut, out membershipsOut));
			users = usersOut;
            usergroups = usergroupsOut;
			memberships = membershipsOut;
		}

		/// <summary>
		/// Same capture-and-copy pattern with four outputs: three byte arrays and a reference list.
		/// </summary>
		public void GetAssemblyBytes(long assemblyID, out byte[] dll, out byte[] pdb, out byte[] xmlDoc, out List<ProjectReference> references) 
		{
			byte[] dllOut=null, pdbOut=null, xmlDocOut=null;
            List<ProjectReference> referencesOut = null;
			// A retry overwrites all four locals, so none keeps a value from a failed first
			// attempt.
			InvokeAction(() => _inner.GetAssemblyBytes(assemblyID, out dllOut, out pdbOut, out xmlDocOut, out referencesOut));
			dll = dllOut;
			pdb = pdbOut;
			xmlDoc = xmlDocOut;
			references = referencesOut;
		}

		/// <summary>
		/// The three ImportAssembly overloads differ by allowInPlaceOverwrite and by the
		/// compilerErrors out parameter. Each forwards to the inner overload with the same
		/// signature.
		/// </summary>
		public long ImportAssembly(CompiledAssembly assembly, AssemblyType type, string displayName, string description, List<ProjectReference> references, long assemblyToReplaceID, IEnumerable<DependentAssembly> dependentsToUpdate, string updateComments, string dependentComment, bool allowInPlaceOverwrite, out ElementList compilerErrors)
		{
			ElementList compilerErrorsOut = null;
			// If the first attempt already reached the server, the retry can import the assembly a
			// second time; the wrapper does not guard against repeated side effects.
			long retval = InvokeFunc(() => _inner.ImportAssembly(assembly, type, displayName, description, references, assemblyToReplaceID, dependentsToUpdate, updateComments, dependentComment, allowInPlaceOverwrite, out compilerErrorsOut));
			compilerErrors = compilerErrorsOut;
			return retval;
		}

        /// <summary>
        /// No value for allowInPlaceOverwrite is supplied here; the choice is left to the matching
        /// inner overload.
        /// </summary>
        public long ImportAssembly(CompiledAssembly assembly, AssemblyType type, string displayName, string description, List<ProjectReference> references, long assemblyToReplaceID, IEnumerable<DependentAssembly> dependentsToUpdate, string updateComments, string dependentComment, out ElementList compilerErrors)
        {
            ElementList compilerErrorsOut = null;
            long retval = InvokeFunc(() => _inner.ImportAssembly(assembly, type, displayName, description, references, assemblyToReplaceID, dependentsToUpdate, updateComments, dependentComment, out compilerErrorsOut));
            compilerErrors = compilerErrorsOut;
            return retval;
        }

        /// <summary>
        /// Without an out parameter, the result can be returned straight from InvokeFunc.
        /// </summary>
        public long ImportAssembly(CompiledAssembly assembly, AssemblyType type, string displayName, string description, List<ProjectReference> references)
        {
            return InvokeFunc(() => _inner.ImportAssembly(assembly, type, displayName, description, references));
        }

		public List<CodeProject> GetEditableProjects()
		{
			// A method group rather than a lambda: the delegate is bound to the current _inner.
			// That field never changes, so the retry reaches the same object a lambda would.
			return InvokeFunc(_inner.GetEditableProjects);
		}

		/// <summary>
		/// Both lists are filled by one inner call and copied out only after it succeeds.
		/// </summary>
		public void GetViewableAndEditableProjects(out List<CodeProject> viewableScripts, out List<CodeProject> editableScripts)
		{
            List<CodeProject> viewableScriptsOut = null;
            List<CodeProject> editableScriptsOut = null;

			InvokeAction(() => _inner.GetViewableAndEditableProjects(out viewableScriptsOut, out editableScriptsOut));
			viewableScripts = viewableScriptsOut;
            editableScripts = editableScriptsOut;
		}

		/// <summary>
		/// continueOnReferenceError is passed through unchanged. Any reference error text arrives
		/// through the out string.
		/// </summary>
		public void GetProjectData(CodeProject project, bool continueOnReferenceError, out string referenceErrors) 
		{
			string referenceErrorsOut = null;
			InvokeAction(() => _inner.GetProjectData(project, continueOnReferenceError, out referenceErrorsOut));
			referenceErrors = referenceErrorsOut;
		}

		/// <summary>
		/// The bool result and the CompilationResults come from the same attempt and are returned
		/// together.
		/// </summary>
		public bool SaveAndPublish(CodeProject project, CompiledAssembly assembly, string versionComments, out CompilationResults results)
		{
			CompilationResults resultsOut = null;
			bool retval = InvokeFunc(() => _inner.SaveAndPublish(project, assembly, versionComments, out resultsOut));
            results = resultsOut;
			return retval;
        }

		/// <summary>
		/// The message out value is copied only after the rename call returns, on the first try or
		/// the retry.
		/// </summary>
		public bool RenameProject(CodeProject project, string newName, out string message)
		{
			string msgOut = null;
			bool retval =  InvokeFunc(() => _inner.RenameProject(project, newName, out msgOut));
			message = msgOut;
			return retval;
		}

        /// <summary>
        /// The tuple from the inner call is returned as is, with no unpacking here.
        /// </summary>
        public Tuple<List<long>, List<long>> GetUnityScriptActionsAndRules(long projectID)
        {
            return InvokeFunc(() => _inner.GetUnityScriptActionsAndRules(projectID));
        }

		/// <summary>
		/// One of three GetActiveProjectVersion overloads (CodeProject, long, List). The lambda's
		/// argument type selects the matching inner overload at compile time.
		/// </summary>
		public CodeProject GetActiveProjectVersion(CodeProject project)
		{
			return InvokeFunc(() => _inner.GetActiveProjectVersion(project));
		}

		public List<CodeProject> GetAllVersions(CodeProject project)
		{
			return InvokeFunc(() => _inner.GetAllVersions(project));
		}

		public Meldanix.Types.ElementList GetIcons()
		{
			return InvokeFunc(() => _inner.GetIcons());
		}

		/// <summary>
		/// The appSettings argument is passed through. It is not read from this class's AppSettings
		/// property.
		/// </summary>
		public Dictionary<long, Meldanix.Unity.Configuration.ConfigUtil.ConnectionInfo> GetAllConnectionStrings(AppSettings appSettings)
		{
			return InvokeFunc(() => _inner.GetAllConnectionStrings(appSettings));
		}

		public List<Scope> GetEditableConnectionStringScopes()
		{
			return InvokeFunc(() => _inner.GetEditableConnectionStringScopes());
		}

		/// <summary>
		/// Returns the long the inner create call produces. The retry runs that create call again
		/// with the same five arguments.
		/// </summary>
		public long CreateConnectionString(ConnectionTypeEnum type, string name, string connectionString, string description, long scopeId)
		{
			return InvokeFunc(() => _inner.CreateConnectionString(type, name, connectionString, description, scopeId));
		}

		/// <summary>
		/// Nothing is returned. A failure on the retry reaches the caller as an exception.
		/// </summary>
		public void DeleteConnectionString(long id)
		{
			InvokeAction(() => _inner.DeleteConnectionString(id));
		}

		public bool TestConnectionString(long id)
		{
			return InvokeFunc(() => _inner.TestConnectionString(id));
		}

		public void UpdateConnectionString(long id, ConnectionTypeEnum connectionType, string connectionName, string connectionString, string description, long scopeId)
		{
			InvokeAction(() => _inner.UpdateConnectionString(id, connectionType, connectionName, connectionString, description, scopeId));
		}

		public Dictionary<long, Meldanix.Unity.Configuration.ConfigUtil.ConfigurationItem> GetAllConfigurationItems(AppSettings appSettings)
		{
			return InvokeFunc(() => _inner.GetAllConfigurationItems(appSettings));
		}

		public List<Scope> GetEditableConfigurationItemScopes()
		{
			return InvokeFunc(() => _inner.GetEditableConfigurationItemScopes());
		}

		/// <summary>
		/// isMasked and the other values are forwarded in the inner method's parameter order.
		/// </summary>
		public long CreateConfigurationItem(long scopeId, string name, string value, string desc, bool isMasked)
		{
			return InvokeFunc(() => _inner.CreateConfigurationItem(scopeId, name, value, desc, isMasked));
		}

		public void DeleteConfigurationItem(long id)
		{
			InvokeAction(() => _inner.DeleteConfigurationItem(id));
		}

		public void UpdateConfigurationItem(long id, long scopeId, string name, string value, string desc, bool isMasked)
		{
			InvokeAction(() => _inner.UpdateConfigurationItem(id, scopeId, name, value, desc, isMasked));
		}

		/// <summary>
		/// Writes the rights list that GetProjectSecurity reads, through the same recovery path.
		/// </summary>
		public void SaveProjectSecurity(long projectID, List<CodeRights> ugRights)
		{
			InvokeAction(() => _inner.SaveProjectSecurity(projectID, ugRights));
		}

		public List<UserGroup> GetUserGroupListForUserGroupAdmin()
		{
			return InvokeFunc(() => _inner.GetUserGroupListForUserGroupAdmin());
		}

		public long FindAssemblyByNameAndHash(CompiledAssembly assembly)
		{
			return InvokeFunc(() => _inner.FindAssemblyByNameAndHash(assembly));
		}

		public ProjectReference FindAssemblyByName(CompiledAssembly assembly)
		{
			return InvokeFunc(() => _inner.FindAssemblyByName(assembly));
		}

		public List<ProjectReference> GetImportedAssemblies()
		{
			return InvokeFunc(() => _inner.GetImportedAssemblies());
		}

		public List<ReplaceableAssembly> GetImportedAssembliesForReplacement(AssemblyStatus assemblyStatus)
		{
			return InvokeFunc(() => _inner.GetImportedAssembliesForReplacement(assemblyStatus));
		}

		public List<CodeProject> GetViewableProjects()
		{
			return InvokeFunc(() => _inner.GetViewableProjects());
		}

		public List<CodeProject> GetViewableAndEditableProjects()
		{
			return InvokeFunc(() => _inner.GetViewableAndEditableProjects());
		}

		/// <summary>
		/// The dictionary is keyed by CodeProject and comes straight from the inner call.
		/// </summary>
		public Dictionary<CodeProject, HashSet<string>> GetViewableAndEditableProjectsWithInterfaceName()
		{
			return InvokeFunc(() => _inner.GetViewableAndEditableProjectsWithInterfaceName());
		}

		public Dictionary<CodeProject, HashSet<string>> GetProjectsAllowedToManage()
		{
			return InvokeFunc(() => _inner.GetProjectsAllowedToManage());
		}

		public CodeProject GetProjectLatestVersion(long projectID)
		{
			return InvokeFunc(() => _inner.GetProjectLatestVersion(projectID));
		}

		public CodeProject GetProjectVersion(long projectID, long projectVersion)
		{
			return InvokeFunc(() => _inner.GetProjectVersion(projectID, projectVersion));
		}

		/// <summary>
		/// The long-ID overload; it forwards the project ID unchanged.
		/// </summary>
		public CodeProject GetActiveProjectVersion(long projectID)
		{
			return InvokeFunc(() => _inner.GetActiveProjectVersion(projectID));
		}

		/// <summary>
		/// The list overload returns a dictionary from each given project to its active version.
		/// </summary>
		public Dictionary<CodeProject, CodeProject> GetActiveProjectVersion(List<CodeProject> projects)
		{
			return InvokeFunc(() => _inner.GetActiveProjectVersion(projects));
		}

		public List<CodeProject> GetProjectsReferencingLibrary(CodeProject library)
		{
			return InvokeFunc(() => _inner.GetProjectsReferencingLibrary(library));
		}

		public List<DependentAssembly> GetProjectsReferencingAssembly(ReplaceableAssembly assembly)
		{
			return InvokeFunc(() => _inner.GetProjectsReferencingAssembly(assembly));
		}

		public List<ProjectReference> GetReferenceableLibraries()
		{
			return InvokeFunc(() => _inner.GetReferenceableLibraries());
		}

		public List<ProjectReference> GetReferenceableLibraryVersions(ProjectReference projRef)
		{
			return InvokeFunc(() => _inner.GetReferenceableLibraryVersions(projRef));
		}

		public UnityHandler GetHandlerByProjectVersion(long id, long version)
		{
			return InvokeFunc(() => _inner.GetHandlerByProjectVersion(id, version));
		}

		/// <summary>
		/// StoreProject overloads are picked by the first argument's type: NewProjectInfo here,
		/// CodeProject below.
		/// </summary>
		public void StoreProject(NewProjectInfo newProjectInfo, string versionComments)
		{
			InvokeAction(() => _inner.StoreProject(newProjectInfo, versionComments));
		}

		public void StoreProject(CodeProject project, string versionComments)
		{
			InvokeAction(() => _inner.StoreProject(project, versionComments));
		}

		public void PublishProject(CodeProject project, CompiledAssembly assembly)
		{
			InvokeAction(() => _inner.PublishProject(project, assembly));
		}

		public bool SetProjectOwner(CodeProject project, UserInfo newOwner)
		{
			return InvokeFunc(() => _inner.SetProjectOwner(project, newOwner));
		}

		public void SetProjectCurrentVersion(CodeProject project)
		{
			InvokeAction(() => _inner.SetProjectCurrentVersion(project));
		}

		public bool IsNameInUse(string name)
		{
			return InvokeFunc(() => _inner.IsNameInUse(name));
		}

		public ScriptedOperationCollection GetAllScriptedOperations()
		{
			return InvokeFunc(() => _inner.GetAllScriptedOperations());
		}

		public CodeTemplate GetTemplate(long templateId)
		{
			return InvokeFunc(() => _inner.GetTemplate(templateId));
		}

		public void SetTemplate(CodeTemplate template)
		{
			InvokeAction(() => _inner.SetTemplate(template));
		}

		public TaskInfo GetTaskInfoForUpdate(CodeProject project)
		{
			return InvokeFunc(() => _inner.GetTaskInfoForUpdate(project));
		}

		public void SaveTaskInfo(TaskInfo taskInfo)
		{
			InvokeAction(() => _inner.SaveTaskInfo(taskInfo));
		}

		public Tuple<long, long> GetProjectVersionForOperationID(long scriptedOperationID)
		{
			return InvokeFunc(() => _inner.GetProjectVersionForOperationID(scriptedOperationID));
		}

		public Dictionary<long, string> GetApplications()
		{
			return InvokeFunc(() => _inner.GetApplications());
		}

		public List<WorkViewObjectInfo> GetApplicationClasses(long appID)
		{
			return InvokeFunc(() => _inner.GetApplicationClasses(appID));
		}

		public Dictionary<long, string> GetActions()
		{
			return InvokeFunc(() => _inner.GetActions());
		}

		public List<WorkViewObjectInfo> GetApplicationFilters(long appID)
		{
			return InvokeFunc(() => _inner.GetApplicationFilters(appID));
		}

		public void SaveUnityWorkViewProjectInfo(NewProjectInfo newProjectInfo)
		{
			InvokeAction(() => _inner.SaveUnityWorkViewProjectInfo(newProjectInfo));
		}

		/// <summary>
		/// All four parameters are long, so a swapped argument order still compiles. The order
		/// passed to the inner call is objectType, selectedID, selectedInterfaceType, projectID.
		/// </summary>
		public void SaveUnityWorkViewProjectInfo(long objectType, long selectedID, long selectedInterfaceType, long projectID)
		{
			InvokeAction(() => _inner.SaveUnityWorkViewProjectInfo(objectType, selectedID, selectedInterfaceType, projectID));
		}

		/// <summary>
		/// The three long arguments are forwarded in the order objectType, id,
		/// selectedInterfaceType.
		/// </summary>
		public bool CheckIfUnityScriptExists(long objectType, long id, long selectedInterfaceType)
		{
			return InvokeFunc(() => _inner.CheckIfUnityScriptExists(objectType, id, selectedInterfaceType));
		}

		public void UpdateProjectDescription(CodeProject project, string newDescription)
		{
			InvokeAction(() => _inner.UpdateProjectDescription(project, newDescription));
		}

		public DefaultDiagnosticLevel GetDefaultDiagnosticLevel(CodeProject project)
		{
			return InvokeFunc(() => _inner.GetDefaultDiagnosticLevel(project));
		}

		public void UpdateDefaultDiagnosticLevel(CodeProject project, DefaultDiagnosticLevel level)
		{
			InvokeAction(() => _inner.UpdateDefaultDiagnosticLevel(project, level));
		}

		public void DeleteProject(CodeProject project)
		{
			InvokeAction(() => _inner.DeleteProject(project));
		}

		public void RecoverDeletedProject(CodeProject project, long selectedVersion)
		{
			InvokeAction(() => _inner.RecoverDeletedProject(project, selectedVersion));
		}

		/// <summary>
		/// Only the call itself is covered by the retry. The returned sequence is enumerated by the
		/// caller, outside InvokeFunc.
		/// </summary>
		public IEnumerable<ScriptLocation> QueryUnityScriptConsumers(long projectID)
		{
			return InvokeFunc(() => _inner.QueryUnityScriptConsumers(projectID));
		}

		public IEnumerable<ScriptLocation> QueryLibraryConsumers(long projectID)
		{
			return InvokeFunc(() => _inner.QueryLibraryConsumers(projectID));
		}

		public IEnumerable<ScriptLocation> QueryImportedAssemblyConsumers(long assemblyID)
		{
			return InvokeFunc(() => _inner.QueryImportedAssemblyConsumers(assemblyID));
		}

		/// <summary>
		/// Metrics for the given project version only; the next member covers all versions.
		/// </summary>
		public ScriptMetrics GetMetricsForProjectVersion(CodeProject project)
		{
			return InvokeFunc(() => _inner.GetMetricsForProjectVersion(project));
		}

		public ScriptMetrics GetMetricsForAllProjectVersions(CodeProject project)
		{
			return InvokeFunc(() => _inner.GetMetricsForAllProjectVersions(project));
		}

		/// <summary>
		/// Forwarded with the same single retry as every other void member.
		/// </summary>
		public void ClearStats(CodeProject project)
		{
			InvokeAction(() => _inner.ClearStats(project));
		}

		/// <summary>
		/// Returns the inner flag after the same recovery handling.
		/// </summary>
		public bool IsProjectDeleted(long projectID)
		{
			return InvokeFunc(() => _inner.IsProjectDeleted(projectID));
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// _isDisposed is set before disposing _inner, so a throwing inner Dispose is never
		/// attempted again.
		/// </summary>
		protected void Dispose(bool disposing)
		{
            // A second call, from Dispose() or the finalizer, returns here without touching
            // _inner.
            if (_isDisposed) return;
            _isDisposed = true;

            // On the finalizer path, disposing is false and _inner is left alone, because managed
            // objects reachable from a finalizer may already have been finalized.
            if (disposing)
            {
                _inner.Dispose();
            }
		}

		/// <summary>
		/// Passes true, so _inner is disposed. Calling this twice disposes _inner only once because
		/// of the _isDisposed guard.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion
	}
}
