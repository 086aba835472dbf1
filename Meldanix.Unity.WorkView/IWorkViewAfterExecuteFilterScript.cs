namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Implement to add functionality after an filter has been executed in the application
  /// </summary>
  public interface IWorkViewAfterExecuteFilterScript : IUnityEvent
  {
    /// <summary>
    /// Executes after a filter is executed.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the executed filter.</param>
    void OnWorkViewAfterExecuteFilter(Meldanix.Unity.Application unityApplication, WorkViewAfterExecuteFilterEventArgs args);
  }
}
