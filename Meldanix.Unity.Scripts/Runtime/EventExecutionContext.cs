using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Represents the multi-appdomain <see cref="EventExecutor"/> context.
  /// </summary>
  internal abstract class EventExecutionContext : ImmortalMarshalByRefObject
  {
    // =========================================================================
    // <Custom Members>
    // =========================================================================
    #region Custom Members

    // PROPERTIES -------------------------------------------------------------

    /// <summary>
    /// Gets or sets the <see cref="Unity.Application"/> instance.
    /// </summary>
    protected internal Application Application
    {
      get;
      protected set;
    }

    /// <summary>
    /// Gets or sets the <see cref="Runtime.Handler"/> instance.
    /// </summary>
    protected Handler Handler
    {
      get;
      set;
    }

    /// <summary>
    /// Gets a value indicating whether execution is in progress for this instance.
    /// </summary>
    protected bool IsExecuting
    {
      get;
      private set;
    }

    /// <summary>
    /// Holds the Application's session ID from before PrepareApplicationForExecute, so
    /// CleanupApplicationAfterExecute can put it back; it is null between executions.
    /// </summary>
    private string PreviousSessionID
    {
      get;
      set;
    }

    /// <summary>
    /// Holds the Application's service client from before PrepareApplicationForExecute, restored
    /// and then cleared by CleanupApplicationAfterExecute.
    /// </summary>
    private Meldanix.Public.IServiceClient PreviousServiceClient
    {
      get;
      set;
    }

    private bool IsDisposed
    {
      get;
      set;
    }

    // METHODS ----------------------------------------------------------------

    /// <summary>
    /// Disposes the managed and unmanaged resources associated with this instance.
    /// </summary>
    /// <param name="disposing"><see langword="true" /> if disposing and not finalizing;
    /// otherwise <see langword="false" />.</param>
    /// <seealso cref="ImmortalMarshalByRefObject.Dispose(bool)" />
    protected override void Dispose(bool disposing)
    {
      // The release steps run only once; base.Dispose runs on every call, including repeated ones
      // and calls where a release step throws.
      try
      {
        if (this.IsDisposed)
        {
          return;
        }
        // Each release clears state bound by the matching Bind method. The handler is the only
        // bound member that is itself disposed.
        this.ReleaseSessionID();
        this.ReleaseServiceClient();
        this.ReleaseHandler();
        this.ReleaseExecutor();
        // This is set only after all four releases return, so if one of them throws, a later
        // Dispose call retries the whole sequence.
        this.IsDisposed = true;
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Binds a handler to this instance.
    /// </summary>
    /// <param name="assemblyName">The handler's <see cref="AssemblyName"/>.</param>
    /// <param name="name">The name of the handler.</param>
    public virtual void BindHandler(AssemblyName assemblyName, string name)
    {
      this.HandlerAssemblyName = assemblyName;
      this.HandlerName = name;
    }

    /// <summary>
    /// Releases <see cref="BindHandler"/> members.
    /// </summary>
    public virtual void ReleaseHandler()
    {
      // The finally block clears all handler members even if disposing the handler throws, so no
      // disposed handler stays bound.
      try
      {
        DisposeUtility.MaybeDispose(this.Handler);
      }
      finally
      {
        this.HandlerAssemblyName = null;
        this.HandlerName = null;
        // The HandlerType setter asserts on null in debug builds, so releasing a handler trips
        // that assertion there.
        this.HandlerType = null;
        this.Handler = null;
      }
    }

    /// <summary>
    /// Binds an executor to this instance.
    /// </summary>
    /// <param name="name">The name of the executor.</param>
    public virtual void BindExecutor(string name)
    {
      this.ExecutorName = name;
    }

    /// <summary>
    /// Releases managed state resources of an executor.
    /// </summary>
    public virtual void ReleaseExecutor()
    {
      this.ExecutorName = null;
    }

    /// <summary>
    /// Binds a service client instance to this instance.
    /// </summary>
    /// <param name="serviceClient">The service client instance.</param>
    public virtual void BindServiceClient(Meldanix.Public.IServiceClient serviceClient)
    {
      this.ServiceClient = serviceClient;
    }

    /// <summary>
    /// Releases managed state of a service client instance.
    /// </summary>
    public virtual void ReleaseServiceClient()
    {
      this.ServiceClient = null;
    }

    /// <summary>
    /// Binds a <see cref="RuntimeContextID" /> to this instance.
    /// </summary>
    /// <param name="runtimeContextID">The <see cref="RuntimeContextID" />
    /// to bind to this instance.</param>
    public virtual void BindRuntimeContextID(RuntimeContextID runtimeContextID)
    {
      TraceLogWriter.Write("Binding RuntimeContextID {0} to EventExecutionContext.",
        runtimeContextID);
      this.RuntimeContextID = runtimeContextID;
    }

    /// <summary>
    /// Binds a <see cref="SessionID"/> to this instance.
    /// </summary>
    /// <param name="sessionID">The <see cref="SessionID"/> to bind to this instance.</param>
    public virtual void BindSessionID(SessionID sessionID)
    {
      TraceLogWriter.Write("Binding session ID {0} to EventExecutionContext.", sessionID);
      this.SessionID = sessionID;
    }

    /// <summary>
    /// Updates the <see cref="SessionID"/> of this instance.
    /// </summary>
    /// <param name="sessionID">The <see cref="SessionID"/> to update to.</param>
    public virtual void UpdateSessionID(SessionID sessionID)
    {
      // The Application is updated before the stored value. Application must be non-null here,
      // unlike in SetDiagnosticLevel.
      TraceLogWriter.Write("Updating EventExecutionContext's session ID to {0}", sessionID);
      this.UpdateApplicationSessionID(sessionID);
      this.SessionID = sessionID;
    }

    /// <summary>
    /// Releases the <see cref="SessionID"/> of this instance.
    /// </summary>
    public virtual void ReleaseSessionID()
    {
      TraceLogWriter.Write("Releasing EventExecutionContext's session ID.");
      // Resets to the default SessionID. PrepareApplicationForExecute traces the default value as
      // "not set".
      this.SessionID = default(SessionID);
    }

    /// <summary>
    /// Sets the <see cref="DiagnosticLevel"/> for this application.
    /// </summary>
    /// <param name="level">The diagnostic logging level.</param>
    public virtual void SetDiagnosticLevel(DiagnosticLevels level)
    {
      // The level is always stored, even without an Application, so it can be read back through
      // DiagnosticLevel.
      if (this.Application != null)
      {
        this.Application.Diagnostics.Level = ConvertToDiagnosticLevel(level);

      }
      this.DiagnosticLevel = level;
    }

    /// <summary>
    /// Sets the <see cref="ConfigurationItem"/> and <see cref="ConnectionString"/> objects for the application's scoped configuration.
    /// </summary>
    /// <param name="scopedConfigurationItems">The scoped <see cref="ConfigurationItem"/> objects.</param>
    /// <param name="scopedConnectionStrings">The scoped <see cref="ConnectionString"/> objects.</param>
    public virtual void SetScopedConfigurationCollections(IEnumerable<ApplicationConfigurationAccess.ConfigurationItem> scopedConfigurationItems, IEnumerable<ApplicationConfigurationAccess.ConnectionString> scopedConnectionStrings)
    {
      // Null inputs reach the Application as null collections, since both converters return null
      // for null input.
      if (this.Application != null)
      {
        this.Application.Configuration.ScopedConfigurationItems =
          ConvertToConfigurationItemCollection(scopedConfigurationItems);

        this.Application.Configuration.ScopedConnectionStrings =
          ConvertToConnectionStringCollection(scopedConnectionStrings);
      }
      // The raw inputs are kept unconverted and exposed through the public properties.
      this.ScopedConfigurationItems = scopedConfigurationItems;
      this.ScopedConnectionStrings = scopedConnectionStrings;
    }

    /// <summary>
    /// Executes the script with the specified parameters.
    /// </summary>
    /// <param name="parameters">The event script parameters.</param>
    /// <param name="results">The event script results.</param>
    /// <remarks>
    /// Each call to Execute, cycles through <see cref="CreateEventExecutor" />,
    /// <see cref="PrepareApplicationForExecute" />, and <see cref="PrepareEventExecutorForExecute"/>.
    /// Each call to <see cref="ExecuteExecutor"/> triggers one execution of
    /// the Unity Script.
    /// </remarks>
    public void Execute(EventValueCollection parameters, ref EventValueCollection results)
    {
      // The executor is created inside the try block so the finally block still restores the
      // Application when creation fails; the null check covers that case.
      EventExecutor executor = null;
      try
      {
        // Order matters: the Application receives this context's session and client before the
        // executor binds to it, and parameters are set last, just before running.
        executor = this.CreateEventExecutor();
        this.PrepareApplicationForExecute();
        this.PrepareEventExecutorForExecute(executor);
        executor.SetParameters(new EventExecutorValueCollection(parameters));
        this.ExecuteExecutor(executor);
      }
      finally
      {
        if (executor != null)
        {
          // Results are copied only if Execute was actually reached. Its finally block sets
          // IsExecuted even when the script throws, so a failed run still reports
          // UnhandledExecutionError.
          if (executor.IsExecuted)
          {
            executor.GetResults(new EventExecutorValueCollection(results));
          }
        }
        // This runs before the executor is disposed, and on every exit path, so the Application
        // never keeps this run's session ID, service client or scoped configuration.
        this.CleanupApplicationAfterExecute();
        DisposeUtility.MaybeDispose(executor);
      }
    }

    /// <summary>
    /// Converts a <see cref="DiagnosticLevels"/> type to the corresponding Unity Scripting
    /// <see cref="Diagnostics.DiagnosticsLevel"/> type.
    /// </summary>
    /// <param name="level">The diagnostic logging level.</param>
    protected static Diagnostics.DiagnosticsLevel ConvertToDiagnosticLevel(DiagnosticLevels level)
    {
      // Unknown and any undefined value fall back to Error, the least verbose level.
      switch (level)
      {
        case DiagnosticLevels.Error:
          return Diagnostics.DiagnosticsLevel.Error;
        case DiagnosticLevels.Warning:
          return Diagnostics.DiagnosticsLevel.Warning;
        case DiagnosticLevels.Info:
          return Diagnostics.DiagnosticsLevel.Info;
        case DiagnosticLevels.Verbose:
          return Diagnostics.DiagnosticsLevel.Verbose;
        default:
          return Diagnostics.DiagnosticsLevel.Error;
      }
    }

    /// <summary>
    /// Converts from ApplicationConfigurationAccess.ConfigurationItem to
    /// ConfigurationItem.
    /// </summary>
    /// <param name="configurationItems">The generic ConfigurationItems collection.</param>
    protected static ConfigurationItemCollection ConvertToConfigurationItemCollection(IEnumerable<ApplicationConfigurationAccess.ConfigurationItem> configurationItems)
    {
      // A null input gives a null collection, while an empty input gives an empty collection.
      if (configurationItems is null)
      {
        return null;
      }

      var itemCollection = new ConfigurationItemCollection();
      // One builder is reused for every item. Each item sets every builder field before Build, so
      // nothing from the previous item is carried over.
      var builder = new ConfigurationItem.Builder();

      foreach (var item in configurationItems)
      {
        var convertedItem = CreateUnityConfigurationItem(item, builder);
        itemCollection.Add(convertedItem);
      }

      return itemCollection;
    }

    /// <summary>
    /// Convert from ApplicationConfigurationAccess.ConnectionString to
    /// ConnectionString.
    /// </summary>
    /// <param name="connectionStrings">The generic ConnectionString collection.</param>
    protected static ConnectionStringCollection ConvertToConnectionStringCollection(IEnumerable<ApplicationConfigurationAccess.ConnectionString> connectionStrings)
    {
      if (connectionStrings is null)
      {
        return null;
      }

      var strCollection = new ConnectionStringCollection();
      // The builder is shared across items, just as in ConvertToConfigurationItemCollection.
      var builder = new ConnectionString.Builder();

      foreach (var str in connectionStrings)
      {
        var convertedString = CreateUnityConnectionString(str, builder);
        strCollection.Add(convertedString);
      }

      return strCollection;
    }

    private static ConfigurationItem CreateUnityConfigurationItem(ApplicationConfigurationAccess.ConfigurationItem configurationItem, ConfigurationItem.Builder builder)
    {
      builder.Name = configurationItem.Name;
      builder.Value = configurationItem.Value;
      return builder.Build();
    }

    private static ConnectionString CreateUnityConnectionString(ApplicationConfigurationAccess.ConnectionString connectionString, ConnectionString.Builder builder)
    {
      builder.Name = connectionString.Name;
      builder.Value = connectionString.Value;
      // Any connection type other than Sql, Odbc or OleDb maps to Unknown instead of throwing.
      builder.Type = ConvertToUnityConnectionStringType(connectionString.ConnectionType);
      return builder.Build();
    }

    private static ConnectionStringType ConvertToUnityConnectionStringType(ApplicationConfigurationAccess.ConnectionString.ConnectionTypes type)
    {
      switch (type)
      {
        case ApplicationConfigurationAccess.ConnectionString.ConnectionTypes.Sql:
          return ConnectionStringType.Sql;
        case ApplicationConfigurationAccess.ConnectionString.ConnectionTypes.Odbc:
          return ConnectionStringType.Odbc;
        case ApplicationConfigurationAccess.ConnectionString.ConnectionTypes.OleDb:
          return ConnectionStringType.OleDb;
        default:
          return ConnectionStringType.Unknown;
      }
    }

    private void PrepareEventExecutorForExecute(EventExecutor executor)
    {
      // A Handler must be bound before Execute is called. Generic executors throw here if the
      // event is of the wrong type.
      executor.BindEvent(this.Handler.Event);
      executor.BindApplication(this.Application);
    }

    private void ExecuteExecutor(EventExecutor executor)
    {
      try
      {
        // IsExecuting is true only while the executor runs, and the finally block resets it even
        // if Execute throws.
        this.IsExecuting = true;
        executor.Execute();
      }
      finally
      {
        this.IsExecuting = false;
      }
    }

    private void PrepareApplicationForExecute()
    {
      // The casts assume SessionID converts to string. A default SessionID is logged as a
      // placeholder rather than its value.
      TraceLogWriter.Write("Preparing Application for execution. " +
        "Setting session ID and service client. {0}",
        (this.SessionID != default(SessionID) ? (string)this.SessionID : "[SessionID was not set]"));

      // PreviousSessionID and PreviousServiceClient hold a single level, so a nested Execute on
      // the same context would overwrite the saved values.
      this.PreviousSessionID = this.Application.SessionID;
      this.PreviousServiceClient = this.Application.ServiceClient;
      // ToString is applied even when SessionID is the default, so the Application gets the
      // default's text form.
      this.Application.SessionID = this.SessionID.ToString();
      this.Application.ServiceClient = this.ServiceClient;
    }

    private void CleanupApplicationAfterExecute()
    {
      TraceLogWriter.Write("Cleaning up Application session ID and service client.");

      this.Application.SessionID = this.PreviousSessionID;
      this.Application.ServiceClient = this.PreviousServiceClient;

      // If the stack is empty, the default ScopedConfigurationObjects is used, so scoped items and
      // connection strings are reset to that default rather than left at this run's values.
      var scopedConfigObjects = this.ScopedConfigurationObjects.Count <= 0
        ? default(ScopedConfigurationObjects)
        : this.ScopedConfigurationObjects.Pop();
      this.Application.Configuration.ScopedConfigurationItems = scopedConfigObjects.ConfigurationItems;
      this.Application.Configuration.ScopedConnectionStrings = scopedConfigObjects.ConnectionStrings;

      // The saved values are cleared so that no references to the previous session or client
      // outlive the run.
      this.PreviousSessionID = null;
      this.PreviousServiceClient = null;
    }

    private void UpdateApplicationSessionID(SessionID sessionID)
    {
      this.Application.SessionID = sessionID.ToString();
    }

    #endregion


    // =========================================================================
    // <ScriptingConfigurationEditor Members>
    // =========================================================================
    #region Unity ScriptingConfigurationEditor Members
    // PROPERTIES -------------------------------------------------------------

    /// <summary>
    /// Gets or sets the passed in assembly name of the handler, directly from the event reference
    /// </summary>
    public AssemblyName HandlerAssemblyName
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the passed in handler name, directly from the event reference
    /// </summary>
    public string HandlerName
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the passed in executor name, directly from the event reference
    /// </summary>
    public string ExecutorName
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the service client instance.
    /// </summary>
    public Meldanix.Public.IServiceClient ServiceClient
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the <see cref="Runtime.SessionID"/> for the independent process id.
    /// </summary>
    public SessionID SessionID
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the <see cref="RuntimeContextID"/> used for scoping
    /// service messages.
    /// </summary>
    public RuntimeContextID RuntimeContextID
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the current <see cref="DiagnosticLevels"/> for the application.
    /// </summary>
    public DiagnosticLevels DiagnosticLevel
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the current Scoped <see cref="ConfigurationItem"/> collection for the application.
    /// </summary>
    public IEnumerable<ApplicationConfigurationAccess.ConfigurationItem> ScopedConfigurationItems
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the current Scoped <see cref="ConnectionString"/> collection for the application.
    /// </summary>
    public IEnumerable<ApplicationConfigurationAccess.ConnectionString> ScopedConnectionStrings
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the <see cref="Type" /> of the loaded handler.
    /// </summary>
    protected internal Type HandlerType
    {
      get
      {
        // This assertion fires in debug builds if HandlerType is read before it is set or after
        // ReleaseHandler.
        System.Diagnostics.Debug.Assert(this._handlerType != null);
        return this._handlerType;
      }
      protected set
      {
        System.Diagnostics.Debug.Assert(value != null);
        this._handlerType = value;
      }
    }
    private Type _handlerType;
    #endregion

    /// <summary>
    /// Creates a new <see cref="EventExecutor"/> instance.
    /// </summary>
    /// <returns>A new <see cref="EventExecutor"/> instance.</returns>
    /// <remarks>
    /// The caller is responsible for calling <see cref="EventExecutor.Dispose()"/> at
    /// the appropriate time, in most cases immediately following execution.
    /// </remarks>
    protected abstract EventExecutor CreateEventExecutor();

    /// <summary>
    /// Gets the scoped variables for the event execution context.
    /// </summary>
    protected Stack<ScopedConfigurationObjects> ScopedConfigurationObjects { get; } = new Stack<ScopedConfigurationObjects>();

    /// <summary>
    /// The event executor values collection that wraps the <see cref="EventValueCollection" />.
    /// </summary>
    private class EventExecutorValueCollection : EventExecutor.ISetParametersCollection, EventExecutor.IGetResultsCollection
    {
      private readonly EventValueCollection _collection;

      private EventValueCollection Collection
      {
        get { return this._collection; }
      }

      /// <summary>
      /// Gets the number of items in the collection.
      /// </summary>
      int EventExecutor.ISetParametersCollection.Count
      {
        get { return this.Collection.Count; }
      }

      /// <summary>
      /// Gets the number of items in the collection.
      /// </summary>
      int EventExecutor.IGetResultsCollection.Count
      {
        get { return this.Collection.Count; }
      }

      /// <summary>
      /// Initializes a new instance of the EventExecutorValueCollection class.
      /// </summary>
      /// <param name="collection">The parent collection.</param>
      public EventExecutorValueCollection(EventValueCollection collection)
      {
        // The wrapper holds the caller's collection directly rather than a copy, so SetResult
        // writes land in the caller's results.
        this._collection = collection;
      }

      /// <summary>
      /// Determines whether the collection contains a specified parameter.
      /// </summary>
      /// <param name="parameter">The item to locate in the collection.</param>
      /// <returns><see langword="true" /> if the item is found in the collection;
      /// otherwise, <see langword="false" />.</returns>
      bool EventExecutor.ISetParametersCollection.Contains(string parameter)
      {
        return this.Collection.ContainsKey(parameter);
      }

      /// <summary>
      /// Gets the specified parameter if it exists in the collection.
      /// </summary>
      /// <typeparam name="TObject">The type of object that the collection may contain.</typeparam>
      /// <param name="parameter">The item to locate in the collection.</param>
      /// <param name="value">The retrieved item.</param>
      /// <returns><see langword="true" /> if the item exists;
      /// otherwise, <see langword="false" />.</returns>
      bool EventExecutor.ISetParametersCollection.TryGetParameter<TObject>(string parameter, out TObject value)
      {
        return this.TryGetCollectionValue(parameter, out value);
      }

      /// <summary>
      /// Determines whether the collection contains a specified result.
      /// </summary>
      /// <param name="result">The item to locate in the collection.</param>
      /// <returns><see langword="true" /> if the item is found in the collection;
      /// otherwise, <see langword="false" />.</returns>
      bool EventExecutor.IGetResultsCollection.Contains(string result)
      {
        return this.Collection.ContainsKey(result);
      }

      /// <summary>
      /// Gets the specified result if it exists in the collection.
      /// </summary>
      /// <typeparam name="TObject">The type of object that the collection may contain.</typeparam>
      /// <param name="result">The item to locate in the collection.</param>
      /// <param name="value">The retrieved item.</param>
      /// <returns><see langword="true" /> if the item exists;
      /// otherwise, <see langword="false" />.</returns>
      bool EventExecutor.IGetResultsCollection.TryGetResult<TObject>(string result, out TObject value)
      {
        return this.TryGetCollectionValue(result, out value);
      }

      /// <summary>
      /// Sets the specified result in the collection.
      /// </summary>
      /// <typeparam name="TObject">The type of object that the collection may contain.</typeparam>
      /// <param name="result">The index of the item to set.</param>
      /// <param name="value">The item to set in the collection.</param>
      void EventExecutor.IGetResultsCollection.SetResult<TObject>(string result, TObject value)
      {
        // The indexer adds or overwrites, so setting a result name that already exists replaces
        // its value.
        this.Collection[result] = value;
      }

      /// <summary>
      /// Returns a strongly typed enumerator for this instance.
      /// </summary>
      /// <returns>A new <see cref="IEnumerator{T}"/> instance.</returns>
      IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
      {
        return this.Collection.GetEnumerator();
      }

      /// <summary>
      /// Returns an enumerator for this instance.
      /// </summary>
      /// <returns>A new <see cref="System.Collections.IEnumerator"/> instance.</returns>
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return ((System.Collections.IEnumerable)this.Collection).GetEnumerator();
      }

      private bool TryGetCollectionValue<TObject>(string name, out TObject value)
      {
        var result = false;
        value = default(TObject);
        // A missing key and a value of the wrong type both return false, with value set to
        // default(TObject). A null stored value succeeds for reference types.
        if (this.Collection.TryGetValue(name, out var item))
        {
          try
          {
            // Any cast failure is swallowed, so only the return value reports that the stored type
            // was wrong.
            value = (TObject)item;
            result = true;
          }
          catch {}
        }
        return result;
      }
    }

    /// <summary>
    /// Specifies the operating modes of the diagnostics object.
    /// </summary>
    public enum DiagnosticLevels
    {
      /// <summary>
      /// The diagnostics level is unknown.
      /// </summary>
      Unknown = 0,

      /// <summary>
      /// Only errors will be logged.
      /// </summary>
      Error = 1,

      /// <summary>
      /// In addition to errors, Warnings will be logged.
      /// </summary>
      Warning = 2,

      /// <summary>
      /// Logging will also include Information in addition to Errors and Warnings.
      /// </summary>
      Info = 3,

      /// <summary>
      /// Logging will also include Verbose information in addition to Information, Warnings and Errors.
      /// </summary>
      Verbose = 4,
    }
  }
}
