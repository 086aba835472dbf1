namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Called on login and when the configuration is initially loaded in the Administration Module.
  /// </summary>
  public interface IWorkViewLoadApplicationSessionScript : IUnityEvent
  {
    /// <summary>Executes the Session script.</summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the session script.</param>
    void OnWorkViewLoadApplicationSession(Meldanix.Unity.Application unityApplication, WorkViewLoadApplicationSessionEventArgs args);
  }
}
