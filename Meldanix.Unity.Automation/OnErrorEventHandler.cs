namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Represents the method that will handle the <see cref="Base.OnError"/> event.
    /// </summary>
    /// <param name="error">The error that occurred.</param>
    /// <param name="state">The object that was set in the <see cref="Base.CallbackState"/> property.</param>
    public delegate void OnErrorEventHandler(Public.IServiceError error, object state);
}
