using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.Logging.Legacy;
using Meldanix.ReportingDashboards.Services;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Common.Core.ReportServices;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.ReportServices
{
	/// <summary>
	/// Contains all the query engines available within a session.
	/// </summary>
	public sealed class QueryEngineManager : IEnumerable<QueryEngine>
	{
		// Static variables  . . . . . . . . . . . . . . . . . . . . . . . . . . . 

		private static readonly Dictionary<System.Guid, Meldanix.Core.ReportServices.QueryEngines.QueryEngine> _allQueryEnginesByID =
			new System.Collections.Generic.Dictionary<System.Guid, Meldanix.Core.ReportServices.QueryEngines.QueryEngine>();
		/// <summary>
		/// Each engine is stored only once per catalog; a second Add of an equal engine returns
		/// false and is logged as an error rather than thrown.
		/// </summary>
		private static readonly Dictionary<Meldanix.Common.Core.ReportServices.QueryEngineCatalog, HashSet<Meldanix.Core.ReportServices.QueryEngines.QueryEngine>> _catalogs2QueryEngineMap =
			new System.Collections.Generic.Dictionary<Meldanix.Common.Core.ReportServices.QueryEngineCatalog, System.Collections.Generic.HashSet<Meldanix.Core.ReportServices.QueryEngines.QueryEngine>>();
		/// <summary>
		/// Keyed by MacroName; the first add-in to register a name wins and later duplicates are
		/// skipped.
		/// </summary>
		private static readonly Dictionary<string, SqlReplacementMacro> _registeredSqlMacros =
			new System.Collections.Generic.Dictionary<string, SqlReplacementMacro>();
		/// <summary>
		/// File names only, resolved against the directory of this assembly; a missing or
		/// unloadable file is logged and skipped.
		/// </summary>
		private static string[] currentDirAddInsHints = new[] { "Meldanix.Workflow.Core.dll", "Meldanix.Core.ReportCapture.dll", "Meldanix.Core.Workview.Dashboards.dll", "Meldanix.Integrations.EISWorkflowMessaging.dll" };

		// Static constructor  . . . . . . . . . . . . . . . . . . . . . . . . . .

		static QueryEngineManager()
		{
			// Runs once per AppDomain before first use, so the static maps are filled before any
			// session manager is created.
			using(Module.Trace.BeginTraceContext("Populate AddIns", LogLevel.Information))
			{
				Populate();
			}
		}

		/// <summary>
		/// Each call builds a new snapshot of the engines this session may use; engines registered
		/// later are not added to it.
		/// </summary>
		static internal QueryEngineManager Create(ISession session)
		{
			var instance = new QueryEngineManager();
			instance.PopulateForSession(session);
			return instance;
		}

		/// <summary>
		/// Gets the number of session query engines in this manager.
		/// </summary>
		public int Count => _sessionQueryEnginesByID.Count;

		/// <summary>
		/// Finds a session query engine by identifier.
		/// </summary>
		/// <param name="id">
		/// The identifier of the session query engine.
		/// </param>
		/// <returns>
		/// The session query engine that has the given identifier or <c>null</c> if
		/// no session query engine with the given identifier could be found.
		/// </returns>
		public Meldanix.Core.ReportServices.QueryEngines.QueryEngine Find(Guid id)
		{
			QueryEngine queryEngine;
			// TryGetValue leaves the out value null on a miss, which gives the documented null
			// result.
			this._sessionQueryEnginesByID.TryGetValue(id, out queryEngine);
			return queryEngine;
		}

		public override string ToString()
		{
			return this._sessionQueryEnginesByID.ToString();
		}

		/// <summary>
		/// Finds any query engine by the given identifier.
		/// </summary>
		/// <param name="id">The identifier of the query engine.</param>
		/// <returns>The query engine or <c>null</c> if not found.</returns>
		/// <remarks>
		/// Unlike <see cref="Find"/>, this method looks through all registered
		/// query engines, irrespective of session and user access.
		/// </remarks>
		static internal QueryEngine Get(Guid id)
		{
			QueryEngine queryEngine;
			_allQueryEnginesByID.TryGetValue(id, out queryEngine);
			return queryEngine;
		}

		static internal IEnumerable<QueryEngine> GetAll()
		{
			// Returns the live collection, not a copy; callers must not hold it across
			// registration.
			return _allQueryEnginesByID.Values;
		}

		static internal IEnumerable<QueryEngine> GetAllByCatalog(QueryEngineCatalog catalog)
		{
			HashSet<QueryEngine> result;
			// An unknown catalog yields an empty sequence, never null.
			if(!_catalogs2QueryEngineMap.TryGetValue(catalog, out result))
			{
				return Enumerable.Empty<QueryEngine>();
			}

			return result;
		}

		static internal IEnumerable<QueryEngineCatalog> GetCatalogs()
		{
			return _catalogs2QueryEngineMap.Keys;
		}

		/// <summary>
		/// Retreives a registered SQL macro
		/// </summary>
		/// <param name="name">The name of the macro</param>
		/// <returns>Null if the named macro does not exist, otherwise the instance of the SqlReplacementMacro</returns>
		static public SqlReplacementMacro GetSqlMarcoFunction(string name)
		{
			SqlReplacementMacro retVal;
			// A null name makes TryGetValue throw ArgumentNullException rather than return null.
			_registeredSqlMacros.TryGetValue(name, out retVal);
			return retVal;
		}

		static public IEnumerable<SqlReplacementMacro> GetAllSqlMacros()
		{
			return _registeredSqlMacros.Values;
		}

		static void Populate()
		{
			// Load add-ins from current assembly
			Assembly currentAssembly = typeof(QueryEngineManager).Assembly;
			Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Loading add-ins from current assembly"));
			PopulateFromAssembly(currentAssembly);

			// A common deployment/development idiom/convention is to have dependencies in a single flat package, so we will "find" these dependent assemblies by also attempting
			// to load a list of "known" add-ins from the directory which the current assembly is executing from
			UriBuilder currentAssemblyUriBuilder = new UriBuilder(currentAssembly.CodeBase);
			// CodeBase is a file URI with escaped characters, e.g. "%20"; unescaping the path
			// gives a real file system directory.
			String currentAssemblyDirectory = Path.GetDirectoryName(Uri.UnescapeDataString(currentAssemblyUriBuilder.Path));
			foreach (var assembly in currentDirAddInsHints)
			{
				try
				{
					String assemblyPath = Path.Combine(currentAssemblyDirectory, assembly);
					Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Loading add-ins from assembly: {0}", assemblyPath));
					// LoadFrom is wrapped so one bad neighbouring library does not stop the others
					// from loading.
					PopulateFromAssembly(Assembly.LoadFrom(assemblyPath));
				}
				catch (Exception e)
				{
					Module.Trace.Write(e);
				}
			}
		}

		static void PopulateFromAssembly(Assembly assembly)
		{
			ReflectionTypeLoadException typeLoadException;

			// Abstract types are excluded because Activator.CreateInstance cannot build them.
			List<Type> interfaceImpls = Utilities.GetInterfaceImpls(assembly, typeof(IReportServicesAddIn), out typeLoadException)
				                        .Where(t => !t.IsAbstract)
				                        .ToList();
			// A partial type load is not fatal; the types that did load are still registered.
			if(typeLoadException != null)
			{
				Module.Trace.Write(typeLoadException);
				var msg = new LazyTraceMsg("A non-fatal exception occurred while reflecting for add-ins types in assembly {0}{1}{2}",
				                           assembly.FullName,
				                           Environment.NewLine,
				                           typeLoadException.LoaderExceptions.FirstOrDefault());
				Module.Trace.Write(LogLevel.Error, msg);
			}

			foreach(Type type in interfaceImpls)
			{
				try
				{
					// Needs a public parameterless constructor; a failure is logged and only this
					// add-in is skipped.
					var addInProvider = (IReportServicesAddIn)Activator.CreateInstance(type);

					RegisterQueryEnginesFromAddIn(addInProvider);

					var macroProvider = addInProvider as IProvideSqlReplacementMacros;
					if(macroProvider != null)
					{
						// Macros are registered after engines, so an engine failure throws before
						// this add-in's macros are added.
						RegisterSqlMacroFunctionsFromAddIn(macroProvider);
					}
				}
				catch(Exception e)
				{
					Module.Trace.Write(e);
				}
			}
		}

		private static void RegisterQueryEnginesFromAddIn(IReportServicesAddIn provider)
		{
			var queryEngines = provider.GetQueryEngines().ToList();
			Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("Found {0} query engine(s) from type {1}", queryEngines.Count, provider.GetType().FullName), 0, "", false);
			foreach(var qe in queryEngines)
			{
				// Dictionary.Add throws on a duplicate ID, which aborts the rest of this add-in's
				// engines; the catalog check below never sees that case.
				_allQueryEnginesByID.Add(qe.ID, qe);
				HashSet<QueryEngine> queryEngines2;
				if(!_catalogs2QueryEngineMap.TryGetValue(qe.Catalog, out queryEngines2))
				{
					queryEngines2 = new HashSet<QueryEngine>();
					_catalogs2QueryEngineMap.Add(qe.Catalog, queryEngines2);
				}

				if(queryEngines2.Add(qe))
				{
					Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Registering query engine: {0}", qe));
				}
				else
				{
					Module.Trace.Write(LogLevel.Error, new LazyTraceMsg("Another query engine with name '{0}' has already been registered", qe.Name));
				}
			}
		}

		private static void RegisterSqlMacroFunctionsFromAddIn(IProvideSqlReplacementMacros macroProvider)
		{
			var macroInstances = macroProvider.GetMacros().ToList();
			Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Found {0} macro functions in add-in type {1}", macroInstances.Count, macroProvider.GetType().Name));
			foreach(SqlReplacementMacro macroInstance in macroInstances)
			{
				// Duplicate names are logged at Information and ignored, keeping the first
				// registered macro.
				if(_registeredSqlMacros.ContainsKey(macroInstance.MacroName))
				{
					Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Replacement macro '{0}' has already been registered", macroInstance.MacroName));
				}
				else
				{
					Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Registering replacement macro function: {0}", macroInstance.MacroName));
					_registeredSqlMacros.Add(macroInstance.MacroName, macroInstance);
				}
			}
		}
		
		private void PopulateForSession(ISession session)
		{
			foreach(var queryEngine in _allQueryEnginesByID.Values)
			{
				try
				{
					String failureReason;
					// A true result means the engine is withheld from this session, with the
					// reason in failureReason.
					var notAvailable = queryEngine.CheckUserAccess(session, session.DataSourceName, (Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess)(-1), out failureReason);
					if(notAvailable)
					{
						Module.Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Query engine {0} is not available for current session{1}Message: {2}", queryEngine, Environment.NewLine, failureReason), 0, "", false);
						continue;
					}

					this._sessionQueryEnginesByID.Add(queryEngine.ID, queryEngine);
					Module.Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Adding query engine '{0}' for current session", queryEngine.Name), 0, "", false);
				}
				catch(Exception e)
				{
					// An engine whose access check throws is left out of this session instead of
					// failing session creation.
					Module.Trace.Write(e);
				}
			}
		}

		#region IEnumerable<QueryEngine> members

		/// <summary>
		/// Enumerates only the session's permitted engines, not the full registry.
		/// </summary>
		public System.Collections.Generic.IEnumerator<Meldanix.Core.ReportServices.QueryEngines.QueryEngine> GetEnumerator()
		{
			return this._sessionQueryEnginesByID.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion IEnumerable<QueryEngine> members

		// Private instance variables  . . . . . . . . . . . . . . . . . . . . . 

		private readonly System.Collections.Generic.Dictionary<Guid, Meldanix.Core.ReportServices.QueryEngines.QueryEngine> _sessionQueryEnginesByID =
			new System.Collections.Generic.Dictionary<Guid, Meldanix.Core.ReportServices.QueryEngines.QueryEngine>();
	}
}
