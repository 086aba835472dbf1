/*
 * Declares session-scoped object reads: one object by class and ID, by composite key string or by
 * ID alone; lists by ID set; related objects; and first-level dependents.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Providers
{
    public interface IObjectProvider
    {
        IObject GetObject(ISession session, IClass @class, long objectId, GetObjectFlags getObjectFlags = GetObjectFlags.Full);
        IObject GetObject(ISession session, IClass @class, string compositeKey);
        IObject GetObject(ISession session, long classID, string compositeKey);
        IObject GetObject(ISession session, long objectID, GetObjectFlags getObjectFlags = GetObjectFlags.Full);
        IObject GetObject(ISession session, long classID, long objectID, GetObjectFlags getObjectFlags = GetObjectFlags.Full);
        ICoreObjectList<IObject> GetRelatedObjects(ISession session, IClass wvClass, IAttribute attr, long matchId);
        /// <summary>
        /// Accepts any IEnumerable of long IDs; its optional mode also defaults to
        /// GetObjectFlags.Full.
        /// </summary>
        ICoreObjectList<IObject> GetObjectList(ISession session, IEnumerable<long> objectIds, GetObjectFlags mode = GetObjectFlags.Full);
        ICoreObjectList<IObject> GetFirstLevelDependents(ISession session, IClass wvSourceClass, long id);
    }
}
