namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents an object function.
  /// </summary>
  public interface IObjectFunction : IFunction
  {
    /// <summary>
    /// Executes the function.
    /// </summary>
    /// <param name="session">The session in which to execute the function.</param>
    /// <param name="wvObject">The object to work with.</param>
    /// <param name="functionParams">Parameters used to override the context.</param>
    /// <returns></returns>
    object Execute(ISession session, IObject wvObject, bool forLiveUpdate = false, params object[] functionParams);
  }
}
