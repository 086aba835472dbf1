namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Called for application objects (templates, organize templates, actions and direct links) that initialize.
  /// </summary>
  public interface IWorkViewBeforeOpenObjectScript : IUnityEvent
  {
    /// <summary>
    /// Executes before an application object is opened in the interface.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the loaded object.</param>
    void OnWorkViewBeforeOpenObject(Meldanix.Unity.Application unityApplication, WorkViewBeforeOpenObjectEventArgs args);
  }
}
