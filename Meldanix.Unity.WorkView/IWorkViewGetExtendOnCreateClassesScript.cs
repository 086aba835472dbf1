namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Implement to allow WorkView Export to automatically export additional classes when a specific document type is created
  /// </summary>
  public interface IWorkViewGetExtendOnCreateClassesScript : IUnityEvent
  {
    /// <summary>
    /// Called to determine whether WorkView Export's should automatically export specified classes when creating
    /// a document of a specific document type
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments to be used to determine what should be automatically exported.</param>
    void OnWorkViewGetExtendOnCreateClasses(Meldanix.Unity.Application unityApplication, WorkViewGetExtendOnCreateClassesEventArgs args);
  }
}
