namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Called for application objects (classes and transforms) that are being created by a script or action.
  /// </summary>
  public interface IWorkViewCreateObjectScript : IUnityEvent
  {
    /// <summary>
    /// Allows creation of WorkView Objects.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the loaded object.</param>
    void OnWorkViewCreateObject(Meldanix.Unity.Application unityApplication, WorkViewCreateObjectEventArgs args);
  }
}
