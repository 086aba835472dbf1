using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Core.AdvancedAdmin.Enumerations
{
  /// <summary>
  /// Flags for communication
  /// </summary>
  [ SuppressMessage( "Naming", "CA1711:Identifiers should not have incorrect suffix", Justification = "These are small values from which flags are built" ) ]
  [ SuppressMessage( "Design", "CA1717:Only FlagsAttribute enums should have plural names", Justification = "These are flags even though they are singular." ) ]
  [ SuppressMessage( "Design", "CA1027:Mark enums with FlagsAttribute", Justification = "All Comm flags are represented separately, as singular values and their enumeration value is simply a concatenation to their values, not an element" ) ]
  [ SuppressMessage( "Microsoft.Design", "CA1069:EnumsShouldNotHaveDuplicateValues")]
  [ Flags ]
  public enum CommunicationFlags
  {
    /// <summary>
    /// Unspecified
    /// </summary>
    None = 0,
    /// <summary>
    /// Insecure communication - normally HTTP rather than HTTPS
    /// </summary>
    Insecure = 0x01,

    /// <summary>
    /// SOAP support - SOAP is an XML based protocol.
    /// </summary>
    SOAP = 0x02,

    /// <summary>
    /// Binary remoting for inter-app domain communication
    /// </summary>
    Remoting = 0x04,

    /// <summary>
    /// A REST service
    /// </summary>
    REST = 0x08
  }
}
