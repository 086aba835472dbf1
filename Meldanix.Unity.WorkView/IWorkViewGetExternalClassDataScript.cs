namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Implement to customize how external object data is retrieved for one or more external object(s).
  /// </summary>
  public interface IWorkViewGetExternalClassDataScript : IUnityEvent
  {
    /// <summary>
    /// Executes before an external object's custom logic in an event script or action script executes getGeneratedMappingEntry() on an ExternalEntityMapping.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the classes.</param>
    void OnWorkViewGetExternalObject(
      Meldanix.Unity.Application unityApplication,
      WorkViewGetExternalObjectEventArgs args);

    /// <summary>
    /// Executes if a custom filter action from an external object's class is triggered.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the filtered classes.</param>
    void OnWorkViewPopulateExternalFilterResults(
      Meldanix.Unity.Application unityApplication,
      WorkViewPopulateExternalFilterResultsEventArgs args);
  }
}
