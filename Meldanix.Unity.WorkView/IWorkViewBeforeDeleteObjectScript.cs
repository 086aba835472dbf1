namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Called for application objects (class, dashboard, template, filter, action) that are executed by the user.
  /// </summary>
  public interface IWorkViewBeforeDeleteObjectScript : IUnityEvent
  {
    /// <summary>
    /// Executes before an application object is deleted.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the deleted object.</param>
    void OnWorkViewBeforeDeleteObject(Meldanix.Unity.Application unityApplication, WorkViewBeforeDeleteObjectEventArgs args);
  }
}
