using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.WorkView.Core;

/// <summary>
/// Caches objects per session, keyed by class ID and object ID.
/// </summary>
internal interface IObjectCacheService
{
    /// <summary>
    /// Add an object to the cache
    /// </summary>
    /// <param name="session"></param>
    /// <param name="obj"></param>
    /// <param name="millisecondLifeSpan"></param>
    void AddCacheObject(ISession session, IObject obj, long millisecondLifeSpan = 0);

    /// <summary>
    /// First tries to look up the object from the cache, and then from memory, then disk.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="wvClass"></param>
    /// <param name="objectId"></param>
    /// <param name="getMode"></param>
    /// <param name="getObject"></param>
    /// <returns></returns>
    IObject GetOrAddObject(ISession session, IClass wvClass, long objectId, GetObjectFlags getMode, Func<IObject> getObject);

    /// <summary>
    /// Try to remove an object of cache
    /// </summary>
    /// <param name="session"></param>
    /// <param name="classId"></param>
    /// <param name="objectId"></param>
    /// <returns></returns>
    bool TryRemoveObject(ISession session, long classId, long objectId);
}
