using System;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Provides the basic implementation for a Unity Script event handler.
  /// </summary>
  internal class Handler : IDisposable
  {
    // =========================================================================
    // <ScriptingConfigurationEditor Members>
    // =========================================================================
    #region Unity ScriptingConfigurationEditor Members
    // PROPERTIES -------------------------------------------------------------

    /// <summary>
    /// Gets or sets the event that owns this handler.
    /// </summary>
    public IUnityEvent Event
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
    /// Releases managed state of this handler.
    /// </summary>
    public virtual void Dispose(bool disposing)
    {
      if (this.IsDisposed)
      {
        return;
      }
      this.ReleaseEvent();
      this.IsDisposed = true;
    }

    /// <summary>
    /// Binds an event to this handler.
    /// </summary>
    public void BindEvent(IUnityEvent unityEvent)
    {
      this.Event = unityEvent;
    }

    /// <summary>
    /// Releases an event.
    /// </summary>
    public virtual void ReleaseEvent()
    {
      try
      {
        // Failures while disposing the event are logged and swallowed, so releasing it never
        // throws.
        DisposeUtility.MaybeDispose(this.Event);
      }
      catch (Exception ex)
      {
        // Uses Event before the finally block sets it to null. A failure can only come from a
        // non-null Event.
        UnityApiLogWriter.Write("Failed to dispose Unity Script handler '{0}'.",
          this.Event.GetType().FullName);
        UnityApiLogWriter.Write(ex);
      }
      finally
      {
        this.Event = null;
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

    // Implements a Destructor.
    ~Handler()
    {
      try
      {
        // The finalizer passes false and swallows all exceptions, so that no exception escapes the
        // finalizer thread.
        this.Dispose(false);
      }
      catch {}
    }
  }
}
