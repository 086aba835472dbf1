namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a process function.
  /// </summary>
  public interface IObjectAndClassFunction : IFunction
  {
    /// <summary>
    /// Executes the function.
    /// </summary>
    /// <param name="session">The session in which to execute the function.</param>
    /// <param name="wvObject">A WV Object</param>
    /// <param name="wvClass">A WV Class</param>
    /// <param name="functionParams">Parameters used to override the context.</param>
    /// <returns></returns>
    object Execute(ISession session, IObject wvObject, IClass wvClass, params object[] functionParams);
  }
}
