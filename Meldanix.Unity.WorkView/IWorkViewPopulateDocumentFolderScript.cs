namespace Meldanix.Unity.WorkView
{
  /// <summary>Implement to customize the list of documents and folders returned from an action or filter.</summary>
  public interface IWorkViewPopulateDocumentFolderScript : IUnityEvent
  {
    /// <summary>
    /// Called on a filter or action that returns a list of documents and folders.
    /// </summary>
    /// <param name="unityApplication">Provides access to the application framework and application functions.</param>
    /// <param name="args">The arguments associated with the populated list of documents/folders.</param>
    void OnWorkViewPopulateDocumentFolder(
      Meldanix.Unity.Application unityApplication,
      WorkViewPopulateDocumentFolderEventArgs args);
  }
}
