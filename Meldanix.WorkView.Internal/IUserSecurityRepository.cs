using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Stores security data in a dictionary keyed by name, and exposes it as security maps.
  /// </summary>
  public interface IUserSecurityRepository : IDictionary<string, object>
  {
    /// <summary>
    /// Map covering all object types.
    /// </summary>
    ISecurityMap GetUserGroupSecurityMap();

    /// <summary>
    /// <para>This data source name is a convenient wrapper to the ISession.OnBase.DataSourceName property
    /// of the session used to create the security session used to load this rpository.</para>
    /// </summary>
    string DataSourceName { get; set; }

    /// <summary>
    /// <para>This convenience procedure invalidates the object key in the dictionary so that upon resolution
    /// in the framework it will be reobtained dynamically on the next getter invokaction.</para>
    /// </summary>
    /// <param name="key"></param>
    void ClearItem(string key);

    /// <summary>
    /// Map for one object type.
    /// </summary>
    IUserGroupMap GetUserGroupSecurityMapForType(ObjectType type);
  }
}
