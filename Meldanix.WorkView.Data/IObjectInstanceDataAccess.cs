/*
 * Declares session-based operations on object instances together with the WVClass they belong to.
 * These cover lookup by id or composite key, insert, update, activation and delete. They also
 * cover uniqueness checks, dependent-object reads and institution markers, plus flags reporting
 * whether create, update and delete are allowed.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;


namespace Meldanix.WorkView.Data
{
    internal interface IObjectInstanceDataAccess
    {
        DateTime GetDatabaseTime(string dataSourceName);
        /// <summary>
        /// The two lookups default differently: by id uses GetObjectFlags.Full, by composite key
        /// uses GetObjectFlags.None.
        /// </summary>
        IObject GetObject(ISession session, long id, GetObjectFlags getMode = GetObjectFlags.Full);
        IObject GetObject(ISession session, string objectCompositeKey, GetObjectFlags getMode = GetObjectFlags.None);
        bool CanCreateObjectType();
        bool CanUpdateObjectType();
        void DeleteObject(ISession session, long id);
        bool CanDeleteObjectType();
        void DeleteFavoriteAndRecentlyViewedObjects(ISession session, long id);
        ICoreObjectList<IObject> GetDependentObjects(ISession session, long id, IAttribute attr);
        /// <summary>
        /// Returns a count and also hands back, through the out parameter, a string value tied to
        /// the unique attribute.
        /// </summary>
        long GetCountOfActiveObjectsWithUniqueAttributeValue(ISession session, IObject wvObject, IAttribute uniqueAttribute, out string value);
        bool GetValueIsUnique(ISession session, IClass cls, long excludeObjId, string attributeName, string value);
        void UpdateObject(ISession session, IClass wvClass, IObject wvObject, IAttributeValueList modifiedValues);
        void InsertObject(ISession session, IClass wvClass, IObject wvObject);
        void Activate(ISession session, IClass wvClass, IObject wvObject);
        /// <summary>
        /// The institution defaults to -1 when omitted, whereas the update call requires it.
        /// </summary>
        void CreateObjectInstitutionMarker(ISession session, long objectId, long institution = -1L);
        void UpdateObjectInstitutionMarker(ISession session, long objectId, long institution);
        IClass WVClass { get; }
    }
}
