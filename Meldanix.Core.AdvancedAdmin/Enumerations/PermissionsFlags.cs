using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Core.AdvancedAdmin.Enumerations
{
  /// <summary>
  /// Permissions for Advanced Admin metadata
  /// </summary>
  [ SuppressMessage( "Naming", "CA1711:Identifiers should not have incorrect suffix", Justification = "These are small values from which flags are built" ) ]
  [ SuppressMessage( "Design", "CA1717:Only FlagsAttribute enums should have plural names", Justification = "These are flags even though they are singular." ) ]
  [ SuppressMessage( "Design", "CA1027:Mark enums with FlagsAttribute", Justification = "All AA permission flags are represented separately, as singular values and their enumeration value is simply a concatenation to their values, not an element" ) ]
  [ Flags ]
  public enum PermissionsFlags
  {
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// Create new entries
    /// </summary>
    Create = 0x01,

    /// <summary>
    /// Read existing entries
    /// </summary>
    Read = 0x02,

    /// <summary>
    /// Update existing entries
    /// </summary>
    Update = 0x04,

    /// <summary>
    /// Mark entries for deletion
    /// </summary>
    Delete = 0x08,

    /// <summary>
    /// Restore marked-for-deletion entries
    /// </summary>
    Undelete = 0x10
  }
}
