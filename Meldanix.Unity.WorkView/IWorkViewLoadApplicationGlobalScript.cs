namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Called once when the configuration is initially loaded and when a developer is done editing global script in the Administration Module.
  /// </summary>
  public interface IWorkViewLoadApplicationGlobalScript : IUnityEvent
  {
    /// <summary>
    /// Executes the Global script.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the global script.</param>
    void OnWorkViewLoadApplicationGlobal(Meldanix.Unity.Application unityApplication, WorkViewLoadApplicationGlobalEventArgs args);
  }
}
