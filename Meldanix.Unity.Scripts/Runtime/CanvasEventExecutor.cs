namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Provides a generic base class for canvas event executors.
  /// </summary>
  internal abstract class CanvasEventExecutor<TUnityEvent> : EventExecutor<TUnityEvent>
    where TUnityEvent : class, IUnityEvent
  {
    /// <summary>
    /// Gets the result values from the event, including the serialized status message.
    /// </summary>
    /// <param name="results">An object that passes the results from the event.</param>
    public override void GetResults(IGetResultsCollection results)
    {
      base.GetResults(results);

      // Without status message args, only UnhandledExecutionError is written and the
      // CanvasStatusMessage key is left out.
      if (this.StatusMessageEventArgs == null)
      {
        return;
      }

      var serialized = new Services.MeldanixServices.Formatters.Serializers.StatusMessageSerializer().Serialize(
        this.StatusMessageEventArgs.StatusMessage);

      results.SetResult("CanvasStatusMessage", serialized);
    }

    /// <summary>
    /// Gets the status message data object passed to the event handler.
    /// </summary>
    protected abstract IStatusMessageEventArgs StatusMessageEventArgs
    {
      get;
    }
  }
}
