namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Implement to allow for dynamic selection of the list of classes that will be transformed with the object
  /// </summary>
  public interface IWorkViewGetTransformClassesScript : IUnityEvent
  {
    /// <summary>
    /// Called on a Select Class action, it lets you dyanmically program the list of classes that will be changed via the Select Class action
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the transforming class.</param>
    void OnWorkViewGetTransformClasses(Meldanix.Unity.Application unityApplication, WorkViewGetTransformClassesEventArgs args);
  }
}
