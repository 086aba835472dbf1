namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Represents the method that will handle the <see cref="Base.OnSuccess"/> event.
    /// </summary>
    /// <param name="state">The object that was set in the <see cref="Base.CallbackState"/> property.</param>
    public delegate void OnSuccessEventHandler(object state);
}
