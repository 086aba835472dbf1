namespace Meldanix.Core.AdvancedAdmin.Enumerations
{
  /// <summary>
  /// Flags for Advanced Admin metadata
  /// </summary>
  [ System.Diagnostics.CodeAnalysis.SuppressMessage( "Naming", "CA1711:Identifiers should not have incorrect suffix", Justification = "These are small values from which flags are built" ) ]
  [ System.Diagnostics.CodeAnalysis.SuppressMessage( "Design", "CA1717:Only FlagsAttribute enums should have plural names", Justification = "These are flags even though they are singular." ) ]
  [ System.Diagnostics.CodeAnalysis.SuppressMessage( "Design", "CA1027:Mark enums with FlagsAttribute", Justification = "All AA flags are represented separately, as singular values and their enumeration value is simply a concatenation to their values, not an element" ) ]
  [ System.Flags ]
  public enum AdvancedAdminFlags
  {
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// The item was deleted. This allows breaking of foreign key constraints
    /// </summary>
    Deleted = 0x10
  }
}
