using System.Collections.Generic;
using FenteLor;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a list of laid out searchable securable objects that applies to a single user group.
  /// </summary>
  public interface IUserGroupObjectList : ICoreObjectList<IUserGroupObject>
  {
    /// <summary>
    /// The object type that every entry in this list has.
    /// </summary>
    ObjectType ObjectType { get; }

    /// <summary>
    /// Call when list is populated to create searchable layout
    /// </summary>
    void PostLoad(bool keepBackingDataObject = true);

    /// <summary>
    /// After adding entries, call PostLoad so the searchable layout is built.
    /// </summary>
    void Add(IUserGroupObject item);

    void AddRange(IEnumerable<IUserGroupObject> list);

    /// <summary>
    /// Gets whether a securable object with the specified key exists.
    /// </summary>
    bool KeyExists(long objectKey);

    /// <summary>
    /// Returns a HashSet of all ObjectID values. WARNING: uses reflection, but caches results.
    /// </summary>
    HashSet<long> GetUniqueObjectKeys();

    /// <summary>
    /// Returns the access rights for the given ID.
    /// </summary>
    AccessRight GetRights(long Id);
  }

}
