namespace Meldanix.Unity.UnityForm
{
  /// <summary>Represents the interface for Unity Form Custom Action event scripts.</summary>
  public interface IUnityFormCustomActionEventScript : IUnityEvent
  {
    /// <summary>
    /// Contains functionality that executes when a user selects a custom action button on a Unity Form.
    /// </summary>
    /// <param name="app">The <see cref="T:Meldanix.Unity.Application" /> instance.</param>
    /// <param name="args">
    /// A <see cref="T:Meldanix.Unity.UnityForm.UnityFormCustomActionEventArgs" />
    /// object.
    /// </param>
    void OnCustomActionExecuteAction(Application app, UnityFormCustomActionEventArgs args);
  }
}
