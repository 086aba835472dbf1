namespace Meldanix.Services
{
  /// <summary>
  /// Describes the direction of a service method paramater
  /// </summary>
  public enum ServiceParameterDirection
  {
    /// <summary>
    /// Marks a parameter passed into the method.
    /// </summary>
    In,
    Out
  }
}
