using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.WorkView.Core;

/// <summary>
/// Responsible to transform an XMLElement into a valid live instance of IObject and IObjectInstance
/// </summary>
internal interface IObjectFactory
{
    /// <summary>
    /// Initializes an object instance from its XML representation.
    /// No instanced data is loaded
    /// </summary>
    /// <param name="session">WorkView active session</param>
    /// <param name="wvObject">The object row to inialize the IObject from. Must not be null</param>
    /// <returns></returns>
    IObject CreateObject(ISession session, Schema.rmobject wvObject);

    /// <summary>
    /// Initializes an object instance from its XML representation.
    /// No instanced data is loaded
    /// </summary>
    /// <param name="session">WorkView active session</param>
    /// <param name="classId">The id of the class the object is an instance of. Must not be null</param>
    /// <param name="objectId">The id of the object. Must not be null</param>
    /// <returns></returns>
    IObject CreateObject(ISession session, long classId, long objectId);

    /// <summary>
    /// Initializes an object instance from a view data
    /// </summary>
    /// <param name="viewData">The ViewData object with properties for the object and instanced data </param>
    /// <returns></returns>
    IObject CreateObject(IViewData viewData);

    /// <summary>
    /// Initializes an object instance from the arguments obtained from the data source.
    /// </summary>
    /// <param name="session">Opened WorkView session</param>
    /// <param name="objectId">Id of the object</param>
    /// <param name="objectName">Name of the object</param>
    /// <param name="parentObjId">Id of the parent object</param>
    /// <param name="classId">Id the object's class</param>
    /// <param name="createdBy">Name of the user who created the object</param>
    /// <param name="createdDate">Date the object was created</param>
    /// <param name="writeStatus">Write status as defined in LifeCycleConstants</param>
    /// <param name="statusID">Id of the status the object is in</param>
    /// <param name="activeStatus">Active status as defined in LifeCycleConstants</param>
    /// <param name="instanceData">Instance Data of the object</param>
    /// <returns>An instance object</returns>
    IObject CreateObject(ISession session, long objectId, string objectName, long parentObjId, long classId, string createdBy, DateTime createdDate, long writeStatus, long statusID, ObjectStatus activeStatus, IObjectInstance instanceData);

    /// <summary>
    /// Initializes an object instance with the arguments obtained from the data source.
    /// </summary>
    /// <param name="session">Opened WorkView session</param>
    /// <param name="objectId">Id of the object that instance is for</param>
    /// <param name="objectInstanceId">Instance ID</param>
    /// <param name="revisionId">Revision of the instance</param>
    /// <param name="revisionBy">Name of the user who made the revision</param>
    /// <param name="revisionDate">Date the instance was created</param>
    /// <param name="activeStatus">Active status of the instance as defined in LifeCycleConstants</param>
    /// <param name="attributeValues">Values of the attributes in this instance</param>
    /// <returns>An instance data object</returns>
    IObjectInstance CreateObjectInstance(ISession session, long objectId, long objectInstanceId, long revisionId, string revisionBy, DateTime revisionDate, ObjectStatus activeStatus, IAttributeValueList attributeValues);

    /// <summary>
    /// Initializes an object instance from a view data
    /// </summary>
    /// <param name="viewData">The ViewData object with properties for the object and instanced data </param>
    /// <returns></returns>
    IObjectInstance CreateObjectInstance(IViewData viewData);
}
