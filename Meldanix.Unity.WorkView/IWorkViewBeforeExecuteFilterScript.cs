namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Implement to add functionality before an filter has been executed in the application
  /// </summary>
  public interface IWorkViewBeforeExecuteFilterScript : IUnityEvent
  {
    /// <summary>
    /// Executes before a filter is executed.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the executed filter.</param>
    void OnWorkViewBeforeExecuteFilter(
      Meldanix.Unity.Application unityApplication,
      WorkViewBeforeExecuteFilterEventArgs args);
  }
}
