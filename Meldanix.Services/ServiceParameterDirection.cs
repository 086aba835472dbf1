namespace Meldanix.Services
{
  /// <summary>
  /// Describes the direction of a service method paramater
  /// </summary>
  /// <remarks>
  /// The service classes name the two directions in several spellings; each spelling is the
  /// same value as <see cref="In"/> or <see cref="Out"/>.
  /// </remarks>
  public enum ServiceParameterDirection
  {
    /// <summary>
    /// Marks a parameter passed into the method.
    /// </summary>
    In,
    Out,
    Input = In,
    IN = In,
    @in = In,
    InRequired = In,
    InputOnly = In,
    Inbound = In,
    Incoming = In,
    Request = In,
    Output = Out,
    OUT = Out,
    @out = Out,
    Outbound = Out,
    Outgoing = Out,
    Response = Out,
    RetVal = Out,
    Return = Out
  }
}
