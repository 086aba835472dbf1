namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Provides a base executor implementation.
  /// </summary>
  internal abstract class EventExecutor<TUnityEvent> : EventExecutor
    where TUnityEvent : class, IUnityEvent
  {
    // =========================================================================
    // <Custom Members>
    // =========================================================================
    #region Custom Members
    /// <summary>
    /// Gets the event bound to this executor. The event is an instance of
    /// <typeparamref name="TUnityEvent"/> that was bound with <see cref="BindEvent"/>.
    /// </summary>
    public TUnityEvent TypedEvent
    {
      // The cast cannot fail for an event bound through BindEvent, because BindEvent rejects other
      // types. The value is null before binding or after release.
      get { return (TUnityEvent)this.Event; }
    }

    /// <summary>
    /// Disposes the managed and unmanaged resources associated with this instance.
    /// </summary>
    /// <param name="disposing"><see langword="true" /> if disposing and not finalizing;
    /// otherwise <see langword="false" />.</param>
    public override void Dispose(bool disposing)
    {
      try
      {
        // This sets the class's own IsDisposed flag; the base class keeps a separate flag that
        // still guards the release logic.
        this.IsDisposed = true;
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    #endregion
    // =========================================================================
    // <ScriptingConfigurationEditor Members>
    // =========================================================================
    #region Unity ScriptingConfigurationEditor Members

    /// <summary>
    /// Binds an event to this instance.
    /// </summary>
    /// <param name="unityEvent">The event to bind to the executor.</param>
    public override void BindEvent(IUnityEvent unityEvent)
    {
      // A null event fails this type test and then throws NullReferenceException when GetType is
      // called below.
      if (!(unityEvent is TUnityEvent))
      {
        throw new MissingEventInterfaceException(
          unityEvent.GetType().FullName, typeof(TUnityEvent).FullName);
      }
      base.BindEvent(unityEvent);
    }

    private bool IsDisposed
    {
      get;
      set;
    }
    #endregion
  }
}
