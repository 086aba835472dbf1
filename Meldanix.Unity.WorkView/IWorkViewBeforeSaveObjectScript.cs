namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Called before any Smart View form data is saved to the database
  /// </summary>
  public interface IWorkViewBeforeSaveObjectScript : IUnityEvent
  {
    /// <summary>
    /// Executes before any Smart View form data is saved to the database either by a xSave action or a Save button
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the object to be saved.</param>
    void OnWorkViewBeforeSaveObject(Meldanix.Unity.Application unityApplication, WorkViewBeforeSaveObjectEventArgs args);
  }
}
