using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Computes, clears, and adds sources for transient attribute values.
  /// </summary>
  public interface ITransientResolver
  {
    /// <summary>
    /// Resolves the transient values in this object.
    /// </summary>
    /// <param name="obj">The object to consider.</param>
    bool ResolveAllTransientValues(IObject obj);

    /// <summary>
    /// Resolves the transient values in this object.
    /// </summary>
    /// <param name="gdo">The GDO to load values into.</param>
    bool ResolveAllTransientValues(GenericDataObject gdo);

    /// <summary>
    /// The source context, whether session, object ID or other, is given as an untyped object.
    /// </summary>
    void SetSourceContext(object source);

    /// <summary>
    /// Immediately removes the values of all transient attributes.
    /// (So that they won't get saved in the middle of an aggregate.)
    /// </summary>
    /// <param name="obj">The current Object</param>
    /// <param name="localOnly">Whether to do this only locally or database as well
    /// (the database has not been updated - no data exists for the attribute yet).</param>
    void ClearAllTransientValues(IObject obj, bool localOnly = true);

    /// <summary>
    /// Returns the address list with transient sources added.
    /// </summary>
    IDataAddressList AddInTransientSources(IDataAddressList addressList);
    /// <summary>
    /// For a filter query, the addresses are returned as strings.
    /// </summary>
    List<string> AddInTransientSources(IFilterQuery filterQuery);
  }
}
