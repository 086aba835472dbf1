namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a factory for <see cref="EquationProcessor"/> classes.
  /// </summary>
  public interface IEquationProcessorFactory
  {
    /// <summary>
    /// Creates an instance of <see cref="IEquationProcessor"/> using the specified context.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="wvClass"></param>
    /// <param name="wvObject"></param>
    /// <returns></returns>
    IEquationProcessor CreateEquationProcessor(ISession session, IClass wvClass, IObject wvObject);

    /// <summary>
    /// Creates an instance of <see cref="IEquationProcessor"/> using a null session.
    /// </summary>
    /// <returns></returns>
    IEquationProcessor CreateEquationProcessor();
  }
}
