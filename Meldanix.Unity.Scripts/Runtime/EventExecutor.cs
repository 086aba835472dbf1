using System;
using Meldanix.Common.Core;

namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Defines the interface for an event executor.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A Unity Scripting executor encapsulates a script and its execution (or
  /// "events"), whether the Unity Script is <i>handling</i> an actual event or just
  /// operates as a procedure.
  /// </para>
  /// <para>
  /// An event executor receives event data on a when-executed basis.
  /// </para>
  /// </remarks>
  internal abstract class EventExecutor : IDisposable
  {
    // =========================================================================
    // <Custom Members>
    // =========================================================================
    #region Custom Members

    /// <summary>
    /// Disposes the managed and unmanaged resources associated with this instance.
    /// </summary>
    /// <param name="disposing"><see langword="true" /> if disposing and not finalizing;
    /// otherwise <see langword="false" />.</param>
    public virtual void Dispose(bool disposing)
    {
      if (this.IsDisposed)
      {
        return;
      }
      // The event and application references are cleared once; repeated Dispose calls do nothing.
      this.ReleaseEvent();
      this.ReleaseApplication();
      this.IsDisposed = true;
    }

    /// <summary>
    /// Binds an event to this instance.
    /// </summary>
    /// <param name="unityEvent">The event to bind to the executor.</param>
    public virtual void BindEvent(IUnityEvent unityEvent)
    {
      this.Event = unityEvent;
    }

    /// <summary>
    /// Releases an event.
    /// </summary>
    public virtual void ReleaseEvent()
    {
      this.Event = null;
    }

    /// <summary>
    /// Binds an application to this instance.
    /// </summary>
    /// <param name="application">The <see cref="Unity.Application" />
    /// instance to bind to the executor.</param>
    public virtual void BindApplication(Application application)
    {
      this.Application = application;
    }

    /// <summary>
    /// Releases managed state resources of an application.
    /// </summary>
    public virtual void ReleaseApplication()
    {
      this.Application = null;
    }

    /// <summary>
    /// Sets the parameters for the value arguments in a Unity Script event.
    /// </summary>
    /// <param name="parameters">An object that passes the parameters for the event.</param>
    public virtual void SetParameters(ISetParametersCollection parameters) { }

    /// <summary>
    /// Gets the result values of the value arguments from a Unity Script event.
    /// </summary>
    /// <param name="results">An object that passes the results from the event.</param>
    public virtual void GetResults(IGetResultsCollection results)
    {
      // Always written, even after a successful run, when the value is null, so callers can rely
      // on the key being present.
      results.SetResult("UnhandledExecutionError", this.UnhandledExecutionError);
    }

    /// <summary>
    /// Executes the script with the target event and application.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The executor must be bound to the target event and the application
    /// before execution. It is safe to dispose an executor instance after execution.
    /// </para>
    /// </remarks>
    public void Execute()
    {
      // IsExecuted becomes true even when BeforeExecuteEvent or AfterExecuteEvent throws. Those
      // exceptions are not caught and propagate to the caller.
      try
      {
        this.ExecuteWithCaughtEventException();
      }
      finally
      {
        this.IsExecuted = true;
      }
    }

    /// <summary>
    /// Disposes the managed and unmanaged resources associated with this instance.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    // IMPLEMENTATION ---------------------------------------------------------

    #region Miscellaneous

    /// <summary>
    /// An opportunity to perform an action before executing an event.
    /// </summary>
    /// <remarks>
    /// You should override <see cref="BeforeExecuteEvent"/> in a derived executor when the executor
    /// binds to an event that requires some task to prepare for execution.
    /// The preparation of the event must occur before <see cref="ExecuteEvent()"/>
    /// and <see cref="AfterExecuteEvent()"/>.
    /// </remarks>
    protected virtual void BeforeExecuteEvent() { }

    /// <summary>
    /// Executes within a try/catch block where the caught exception
    /// is stored for later retrieval.
    /// </summary>
    private void ExecuteWithCaughtEventException()
    {
      // BeforeExecuteEvent runs outside the catch, so its failures propagate instead of being
      // stored in UnhandledExecutionError.
      this.BeforeExecuteEvent();
      try
      {
        this.IsExecuting = true;
        this.ExecuteEvent();
      }
      catch (Exception ex)
      {
        // Diagnostics is forced on so the failure is logged whatever its prior Enabled setting.
        // This requires a bound Application and Event.
        this.Application.Diagnostics.Enabled = true;
        this.Application.Diagnostics.WriteIf(
          Diagnostics.DiagnosticsLevel.Error,
          "Failed to execute Unity Script '{0}'.",
          this.Event.GetType().FullName);
        this.Application.Diagnostics.WriteIf(Diagnostics.DiagnosticsLevel.Error, ex);
        // The script's exception is stored and not rethrown, so execution continues to
        // AfterExecuteEvent and the error reaches results as UnhandledExecutionError.
        UnhandledExecutionError = UnhandledExceptionFactory.CreateEventException(ex);
      }
      finally
      {
        this.IsExecuting = false;
      }
      // Skipped if BeforeExecuteEvent throws, but runs after a script failure because that
      // exception is caught.
      this.AfterExecuteEvent();
    }

    /// <summary>
    /// Executes the contained event.
    /// </summary>
    /// <remarks>
    /// Override <see cref="ExecuteEvent()" /> in a derived class to perform
    /// programmatic actions, saving to and retrieving from <see cref="Event" />.
    /// </remarks>
    protected virtual void ExecuteEvent() { }

    /// <summary>
    /// An opportunity to perform an action after executing an event.
    /// </summary>
    /// <remarks>
    /// You should override <see cref="AfterExecuteEvent" /> in a derived executor when the executor
    /// binds to an event that requires some task to cleanup after execution.
    /// </remarks>
    protected virtual void AfterExecuteEvent() { }

    #endregion

    #endregion
    // =========================================================================
    // <ScriptingConfigurationEditor Members>
    // =========================================================================
    #region Unity ScriptingConfigurationEditor Members
    // PROPERTIES -------------------------------------------------------------

    /// <summary>
    /// Gets or sets the unity event bound to this executor.
    /// </summary>
    public IUnityEvent Event
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the <see cref="Unity.Application" /> instance bound to this executor.
    /// </summary>
    public Application Application
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the unity event bound to this executor has been executed.
    /// </summary>
    public bool IsExecuted
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the exception caught during an execution operation.
    /// </summary>
    public Exception UnhandledExecutionError
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets a value indicating whether the script is in an executing state.
    /// </summary>
    protected bool IsExecuting
    {
      get;
      private set;
    }

    private bool IsDisposed
    {
      get;
      set;
    }
    #endregion

    /// <summary>
    /// Specifies the interface for a collection that provides a method
    /// to get parameters.
    /// </summary>
    public interface ISetParametersCollection : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>
    {
      /// <summary>
      /// Gets the number of items in the collection.
      /// </summary>
      int Count { get; }

      /// <summary>
      /// Determines whether the collection contains a specified parameter.
      /// </summary>
      /// <param name="parameter">The item to locate in the collection.</param>
      /// <returns><see langword="true" /> if the item is found in the collection;
      /// otherwise, <see langword="false" />.</returns>
      bool Contains(string parameter);

      /// <summary>
      /// Gets the specified parameter if it exists in the collection.
      /// </summary>
      /// <typeparam name="TObject">The type of object that the collection may contain.</typeparam>
      /// <param name="parameter">The item to locate in the collection.</param>
      /// <param name="value">The retrieved item.</param>
      /// <returns><see langword="true" /> if the item exists;
      /// otherwise, <see langword="false" />.</returns>
      bool TryGetParameter<TObject>(string parameter, out TObject value);
    }

    /// <summary>
    /// Specifies the interface for a collection that provides a method
    /// to get results.
    /// </summary>
    public interface IGetResultsCollection : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>
    {
      /// <summary>
      /// Gets the number of items in the collection.
      /// </summary>
      int Count { get; }

      /// <summary>
      /// Determines whether the collection contains a specified result.
      /// </summary>
      /// <param name="result">The item to locate in the collection.</param>
      /// <returns><see langword="true" /> if the item is found in the collection;
      /// otherwise, <see langword="false" />.</returns>
      bool Contains(string result);

      /// <summary>
      /// Gets the specified result if it exists in the collection.
      /// </summary>
      /// <typeparam name="TObject">The type of object that the collection may contain.</typeparam>
      /// <param name="result">The item to locate in the collection.</param>
      /// <param name="value">The retrieved item.</param>
      /// <returns><see langword="true" /> if the item exists;
      /// otherwise, <see langword="false" />.</returns>
      bool TryGetResult<TObject>(string result, out TObject value);

      /// <summary>
      /// Sets the specified result in the collection.
      /// </summary>
      /// <typeparam name="TObject">The type of object that the collection may contain.</typeparam>
      /// <param name="result">The index of the item to set.</param>
      /// <param name="value">The item to set in the collection.</param>
      void SetResult<TObject>(string result, TObject value);
    }

    /// <summary>
    /// Specifies the exception that is thrown when a required parameter
    /// is invalid for Unity Script execution.
    /// </summary>
    [Serializable]
    protected class InvalidParameterException : ArgumentException
    {
      private const string DetailMessage = "Parameter required for Unity Script execution is invalid.";

      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidParameterException" /> class
      /// with the name of the parameter that is invalid.
      /// </summary>
      /// <param name="parameter">The parameter that is invalid.</param>
      public InvalidParameterException(string parameter)
        : base(InvalidParameterException.DetailMessage, parameter)
      { }

      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidParameterException" /> class
      /// with the name of the parameter that is invalid and a reference to the inner exception
      /// that is the cause of this exception.
      /// </summary>
      /// <param name="parameter">The parameter that is invalid.</param>
      /// <param name="innerException">The exception that is the cause of this exception.</param>
      public InvalidParameterException(string parameter, Exception innerException)
        : base(InvalidParameterException.DetailMessage, parameter, innerException)
      { }

      #region Serialization Support

      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidParameterException"/> class
      /// with serialized data.
      /// </summary>
      /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
      /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
      /// <exception cref="System.Runtime.Serialization.SerializationException">
      /// The class name is <see langword="null" /> or <see cref="P:System.Exception.HResult" /> is zero (0).
      /// </exception>
      /// <exception cref="System.ArgumentNullException">The <paramref name="info" /> parameter is <see langword="null" />.</exception>
      protected InvalidParameterException(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
      { }

      #endregion
    }
  }
}
