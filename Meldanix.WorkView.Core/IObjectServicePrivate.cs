using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a set of private object service methods.
/// </summary>
internal interface IObjectServicePrivate : IObjectService
{
    /// <summary>
    /// Adds the specified object to the object tracking dictionary set.
    /// </summary>
    /// <param name="session"> the session doing the work.</param>
    /// <param name="wvObject">the object to add.</param>
    void AddObjectToSessionTracking(ISession session, IObject wvObject);

    /// <summary>
    /// Removes the object from the session tracking based on session and object ID.
    /// </summary>
    /// <param name="session">Session doing stuff</param>
    /// <param name="objectID">Object ID to be removed</param>
    void RemoveObjectFromSessionTracking(ISession session, long objectID);

    /// <summary>
    /// Auto-delete inactive objects that are configured to do so, for example, quick adds which are never completed.
    /// Since these inactive objects should only be theoretically be reset once per session, this does an initial check of
    /// the session tracking collection for inactive objects.
    /// </summary>
    /// <param name="session">The session.</param>
    void CleanupInactiveWorkflowObjects(ISession session);

    /// <summary>
    /// Gets the definition for the table to be dynamically created for an object instance.
    /// </summary>
    /// <param name="session">
    /// Session objects are created for the current data source.
    /// </param>
    /// <param name="wvClass">Class for which table is being created.</param>
    /// <param name="includeBaseClassAttributes">
    /// Specifies whether the table definition includes attributes not defined in
    /// this class, but in classes from which it derives.
    /// </param>
    /// <returns>
    /// A table definition is returned for the instance table of the specified class with only index attributes included as
    /// columns.
    /// </returns>
    TableDefinition GetTableDefinition(ISession session, IClass wvClass, bool includeBaseClassAttributes = false);

    /// <summary>
    /// Obtains a collection of IObjects based upon Class and an enumerable collection of object ids.  
    /// Calls to pre-load the instance data are contained in the mode element.
    /// </summary>
    /// <param name="session">Created WorkView session for the current datasource.</param>
    /// <param name="wvClass">Class for which IObjects are being fetched.</param>
    /// <param name="objectIds">IEnumerable of Integers that represent an object's identifier.</param>
    /// <param name="mode">GetObjectMode specifies whether instance fields will be preloaded or not.</param>
    /// <returns>A List of IObjects of type IObject.</returns>
    List<IObject> GetObjectList(
        ISession session,
        IClass wvClass,
        IEnumerable<long> objectIds,
        GetObjectFlags mode = GetObjectFlags.Full);

    /// <summary>
    /// Gets an object from a simple constraint.
    /// It only supports constraints such as the attribute in question must equal the value.
    /// The cache will be tried first by key-value. If the object is not in the cache and the attribute is indexed, a lookup
    /// against the database is performed. Otherwise, a brute-force search through the class is performed. Any values retrieved
    /// from the database will be cached with a lower priority.
    /// </summary>
    /// <param name="session">Session doing stuff</param>
    /// <param name="wvClass">Class to perform search against</param>
    /// <param name="columnName">The column name to filter with</param>
    /// <param name="value">The value that the column must equal</param>
    /// <returns>An object matching the constraints</returns>
    IObject GetObjectFromSimpleConstraint(ISession session, IClass wvClass, string columnName, string value);

    /// <summary>
    /// Creates an in-memory object with specified attribute values.
    /// </summary>
    /// <param name="session">Active WorkView session</param>
    /// <param name="classId">Class id of unsaved object</param>
    /// <param name="objectId">Object id of unsaved object</param>
    /// <param name="attributeValues">Set of attributes and values to populate object with</param>
    /// <returns>An in-memory object</returns>
    IObject CreateInMemoryObject(ISession session, long classId, long objectId, IAttributeValueList attributeValues);

    /// <summary>
    /// Turns on/off auto extension of externals. Do not use this unless you really determine it is necessary.<br/>
    /// Each time a query is performed on an external, this value is determined. Which means that if the property is changed,
    /// it may not apply until the query is performed.  Right now the only use case for it is in the transfer, to ensure that
    /// we don't extend against a linked source reference unless we explicitly have to.
    /// </summary>
    /// <param name="session">Session that that this should apply to</param>
    /// <param name="on">If true, extensions will operate as normal.<br/>
    /// If false, extensions will not pull back values for the extended instance but will return null.</param>
    void SuppressAutoExtensionOfExternals(ISession session, bool on);
}
