namespace Meldanix.Core.AdvancedAdmin.Enumerations
{
  /// <summary>
  /// IdE of auditable table
  /// Note: Not all tables are included
  /// </summary>
  public enum AuditableTableId
  {
    /// <summary>
    /// Unknown
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Tenant
    /// </summary>
    Tenant = 1,
    /// <summary>
    /// Customer
    /// </summary>
    Customer = 2,
    /// <summary>
    /// Host
    /// </summary>
    Host = 3,
    /// <summary>
    /// Component
    /// </summary>
    Component = 4,
    /// <summary>
    /// Db Connection
    /// </summary>
    DBConnect = 5,
    /// <summary>
    /// Component Instance
    /// </summary>
    ComponentInstance = 6,
  }

  /// <summary>
  /// Common operations on auditable tables
  /// </summary>
  public enum AuditOperation
  {
    /// <summary>
    /// Unknown
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Create
    /// </summary>
    Create = 1,
    /// <summary>
    /// Read
    /// </summary>
    Read = 2,
    /// <summary>
    /// Update
    /// </summary>
    Update = 3,
    /// <summary>
    /// Delete
    /// </summary>
    Delete = 4,
    /// <summary>
    /// Undelete
    /// </summary>
    Undelete = 5
  }
}
