namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Called when a user clicks a Smart View form action button
  /// </summary>
  public interface IWorkViewExecuteActionButtonScript : IUnityEvent
  {
    /// <summary>
    ///  Called when a user clicks a Smart View form action button
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments for clicking the action button.</param>
    void OnWorkViewExecuteActionButtonScript(
      Meldanix.Unity.Application unityApplication,
      WorkViewExecuteActionButtonScriptEventArgs args);
  }
}
