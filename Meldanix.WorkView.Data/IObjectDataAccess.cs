using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Object-level operations that work across classes: transforming objects, finding dependents,
    /// and activating objects.
    /// </summary>
    public interface IObjectDataAccess
    {
        /// <summary>
        /// Get the Class ID for a given Object
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        long GetClassIdForObjectId(string dataSourceName, long objectId);


        /// <summary>
        /// Updates only the object table row. The dirty column names restrict which columns are
        /// written.
        /// </summary>
        void UpdateObjectTableOnly(string dataSourceName, IObject wvObject, params string[] dirtyColumns);
        
        /// <summary>
        /// Inserts a new Transformed Object
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvObject"></param>
        void InsertTransformedObject(ISession session, IObject wvObject);

        /// <summary>
        /// Inserts the object into a sibling class
        /// </summary>
        /// <param name="session">The WorkView session the object is currently tied to</param>
        /// <param name="wvObject">The WorkView object being reassigned to a new class</param>
        /// <param name="originalSiblingClassId">The classId of the returned sibling object</param>
        void InsertTransformedToSiblingObject(ISession session, IObject wvObject, long originalSiblingClassId);

        /// <summary>
        /// Returns a list of objects that depend on a given KeyObject
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="classId"></param>
        /// <param name="attributeId"></param>
        /// <param name="objectIdsInList"></param>
        /// <returns></returns>
        List<long> GetDependentObjectIDs(string dataSourceName, long classId, long attributeId, IReadOnlyList<long> objectIdsInList);
        /// <summary>
        /// Selects objects of the class, taking the distinct attribute, and matching the where
        /// attribute against the given objects.
        /// </summary>
        ICoreObjectList<IObject> GetAssociatedObjects(ISession session, IClass wvClass, IAttribute distinctAttribute, IAttribute whereAttribute, IEnumerable<IObject> inClauseObjects);
        /// <summary>
        /// Moves the object back to its base class. The original class id identifies where it came
        /// from.
        /// </summary>
        void TransformObjectToBaseObject(string dataSourceName, IObject wvObject, long originalClassId);
        void Activate(ISession session, IClass wvClass, IObject wvObject);

        /// <summary>
        /// Tries to get an object and resolve extensions as necessary for that object, as well as adjust the class based off of extension
        /// </summary>
        /// <param name="session">the user session</param>
        /// <param name="wvClass">the class to get the object from, will be updated to the extension class if a new extension is found</param>
        /// <param name="objectId">the object id</param>
        /// <returns></returns>
        IObject CheckForObjectExtensionAndClassAdjustments(ISession session, ref IClass wvClass, long objectId);


        /// <summary>
        /// Returns the Object Id for an object configure with a Default Relationship Value
        /// </summary>
        /// <param name="session"></param>
        /// <param name="classID"></param>
        /// <param name="attributeData"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        long GetObjectIdForDefaultRelationship(ISession session, long classID, string attributeData, string value);

        /// <summary>
        /// Reads inactive objects for a user. The in clause is passed as a raw string. The date
        /// applies only when constrainbydate is true.
        /// </summary>
        ICoreObjectList<IObject> GetAllInactiveObjectsForUser(ISession session, string username, string inclause,
            bool constrainbydate, System.DateTime date);
    }
}
