namespace Meldanix.Unity
{
    /// <summary>
    /// Marks a Unity script: every script interface derives from it, and the script runtime binds
    /// and runs the types that implement it.
    /// </summary>
    public interface IUnityEvent
    {
    }
}
