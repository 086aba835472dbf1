using System.Collections.Generic;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines an aggregated wrapper around the ITransientObject types to allow interactive object querying
/// </summary>
public interface ITransientObjectInstanceList : IEnumerable<ITransientObjectInstance>
{
    /// <summary>
    /// Reverse lookup mechanism for XML transfers
    /// </summary>
    /// <param name="obj">The object to store in the aggregated list</param>
    /// <param name="sourceID">The Id of the source object that created this object</param>
    /// <param name="key">The key to use during queries</param>
    void AddWithKey(ITransientObjectInstance obj, long sourceID, string key);

    /// <summary>
    /// Attempts to retrieve an object by key
    /// </summary>
    /// <param name="key">Key to lookup</param>
    /// <returns>An instance of <see cref="ITransientObjectInstance"/> matching the key</returns>
    ITransientObjectInstance Find(string key);

    /// <summary>
    /// Attempts to return an object by it's transient ID.<br/>
    /// This is the reason that being in this collection is important if your transfer iterates through this collection: IF
    /// a lookup operation checks for an already created object, and determines a create is necessary, the object gets added to this
    /// collection first.  In other words, if you iterate (instance mapping from parent to child, then all object resolution for a
    /// given attribute is kicked off), the members of this collection will be created, and thus this lookup will work.
    /// </summary>
    /// <param name="id"></param>
    /// <returns>An instance of <see cref="ITransientObjectInstance"/> matching the ID</returns>
    ITransientObjectInstance FindByObjectID(long id);

    /// <summary>
    /// Finds an object by class and id, rather than sourceID (source object ID so we can quickly look up the XML if we need to)
    /// </summary>
    /// <param name="wvclass">Class to search within</param>
    /// <param name="id">Object id</param>
    /// <returns>An instance of <see cref="ITransientObjectInstance"/> matching the ID</returns>
    ITransientObjectInstance FindBySourceID(IClass wvclass, long id);

    /// <summary>
    /// Attempts to return the source identifier for the import
    /// </summary>
    /// <param name="obj">Object to be queried</param>
    /// <returns>The source ID of the object queried</returns>
    long FindSourceID(ITransientObjectInstance obj);

    /// <summary>
    /// Removes the object from the instance list
    /// </summary>
    /// <param name="obj">The object to remove</param>
    void RemoveObject(ITransientObjectInstance obj);
}
