namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a process function.
  /// </summary>
  public interface ISessionFunction : IFunction
  {
    /// <summary>
    /// Executes the function.
    /// </summary>
    /// <param name="session">The session in which to execute the function.</param>
    /// <param name="functionParams">Parameters used to override the context.</param>
    /// <returns></returns>
    object Execute(ISession session, params object[] functionParams);
  }
}
