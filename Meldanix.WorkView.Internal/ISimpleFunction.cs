namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a simple execution function.
  /// </summary>
  public interface ISimpleFunction : IFunction
  {
    /// <summary>
    /// Executes the function.
    /// </summary>
    /// <param name="functionParams">Parameters to the function.</param>
    /// <returns>Results of the function.</returns>
    object Execute(params object[] functionParams);
  }
}
