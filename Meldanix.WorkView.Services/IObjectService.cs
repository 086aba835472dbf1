using System;
using System.Collections.Generic;
using Meldanix.WorkView.ResultObjects;

namespace Meldanix.WorkView.Services {
	/// <summary>
	/// Defines an interface for a service that acts on objects and Document ⇔ Object Associations.
	/// </summary>
	public interface IObjectService {

		/// <summary>
		/// Create a new object from the given class and attributes.
		/// </summary>
		/// <param name="session">Session with permissions.</param>
		/// <param name="wvClass">The Class.</param>
		/// <param name="attributeValues">Attributes to use.</param>
		/// <param name="options">StoreObjectOptions overrides (defaults to none).</param>
		/// <param name="contextClassId">
		/// (Optional) Identifier for the context class, if creating an object from screen context.
		/// </param>
		/// <param name="contextObjectId">
		/// (Optional) Identifier for the context object, if creating an object from screen context.
		/// </param>
		/// <returns>CreateObjectResult with results of create.</returns>
		ICreateObjectResult CreateObject(
			ISession session,
			IClass wvClass,
			IAttributeValueList attributeValues,
			StoreObjectOptions options,
			long contextClassId = 0,
			long contextObjectId = 0);

		/// <summary>
		/// Updates the object.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="wvClass">The class.</param>
		/// <param name="wvObject">The wv object.</param>
		/// <param name="attributeValues">The attribute values.</param>
		/// <param name="options">The store object options.</param>
		/// <returns>An <see cref="IUpdateObjectResult"/> object.</returns>
		IUpdateObjectResult UpdateObject(
			ISession session,
			IClass wvClass,
			IObject wvObject,
			IAttributeValueList attributeValues,
			StoreObjectOptions options = StoreObjectOptions.Default);

		/// <summary>
		/// Updates the object.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="wvClass">The class.</param>
		/// <param name="objectId">The object identifier.</param>
		/// <param name="attributeValues">The list of attribute values.</param>
		/// <param name="options">The store object options.</param>
		/// <returns>An <see cref="IUpdateObjectResult"/> object.</returns>
		IUpdateObjectResult UpdateObject(
			ISession session,
			IClass wvClass,
			long objectId,
			IAttributeValueList attributeValues,
			StoreObjectOptions options = StoreObjectOptions.Default);
		
		/// <summary>
		/// Updates the objects attributes from Document Associations.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="updateAssoc">The Dta to use to update.</param>
		/// <param name="document">The document used for updating.</param>
		/// <param name="filterDTA">The Dta to use for filtering.</param>
		/// <param name="options">The store object options.</param>
		/// <returns>Array of Object Identifiers.</returns>
		long[] UpdateAttributesFromDocument(
			ISession session,
			IDocTypeAssociation updateAssoc,
			IDocument document,
			IDocTypeAssociation filterDTA,
			StoreObjectOptions options);

		/// <summary>
		/// Copies an object.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="wvClass">The class object.</param>
		/// <param name="objectId">The object identifier.</param>
		/// <returns>An <see cref="ICreateObjectResult"/> object.</returns>
		ICreateObjectResult CopyObject(
			ISession session,
			IClass wvClass,
			long objectId);

		/// <summary>
		/// Creates an object from a document and DTA.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="dta">The Dta.</param>
		/// <param name="documentId">The document identifier.</param>
		/// <param name="fromWorkflow">Identifies if the call is from a Workflow Unity Script.</param>
		/// <returns>An <see cref="IObject"/> object.</returns>
		IObject CreateObjectFromDocument(
			ISession session,
			IDocTypeAssociation dta,
			long documentId,
			bool fromWorkflow = false);

		/// <summary>
		/// Deletes an object
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="wvClass">The class.</param>
		/// <param name="objectId">The object identifier.</param>
		/// <param name="securityContext">The security context.</param>
		/// <returns>
		/// <see cref="IDeleteObjectResult"/> class containing results of delete.
		/// </returns>
		IDeleteObjectResult DeleteObject(
			ISession session,
			IClass wvClass,
			long objectId,
			SecurityContext securityContext = SecurityContext.Normal);

		/// <summary>
		/// Initializes an object with the supplied arguments.
		/// Designed for internal use within this library.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="objectId">The object identifier.</param>
		/// <param name="objectName">Name of the object.</param>
		/// <param name="parentObjId">The parent object identifier.</param>
		/// <param name="classId">The class identifier.</param>
		/// <param name="createdBy">The created by.</param>
		/// <param name="createdDate">The created date.</param>
		/// <param name="writeStatus">The write status.</param>
		/// <param name="statusID">The status identifier.</param>
		/// <param name="activeStatus">The active status.</param>
		/// <param name="instanceData">The instance data.</param>
		/// <returns>IObject.</returns>
		IObject Initialize(
			ISession session,
			long objectId,
			string objectName,
			long parentObjId,
			long classId,
			string createdBy,
			DateTime createdDate,
			long writeStatus,
			long statusID,
			ObjectStatus activeStatus,
			IObjectInstance instanceData);

		/// <summary>
		/// Given a document, determine if an object exists for the passed in DTA.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="document">The document.</param>
		/// <param name="filterDTA">The filter Document-to-Object association.</param>
		/// <returns>True if Object exists.</returns>
		bool ObjectsExists(ISession session, IDocument document, IDocTypeAssociation filterDTA);
		
		/// <summary>
		/// Gets the object IDs by value.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value.</param>
		/// <param name="maxResults">The maximum results.</param>
		/// <returns>A list of object ids.</returns>
		List<long> GetObjectIDsByValue(
			ISession session,
			IAttribute attribute,
			string value,
			long maxResults = -1);
		
		/// <summary>
		/// Gets the object IDs by value.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="wvClass">The class.</param>
		/// <param name="dataAddress">The data address.</param>
		/// <param name="value">The value.</param>
		/// <param name="maxResults">The maximum results.</param>
		/// <returns>A list of object ids.</returns>
		List<long> GetObjectIDsByValue(
			ISession session,
			IClass wvClass,
			string dataAddress,
			string value,
			long maxResults = -1);

		/// <summary>
		/// Given a document, return the related WorkView object(s).
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="document">The document.</param>
		/// <param name="filterDTA">The filter Document-to-Object association.</param>
		/// <returns>Array of Object Identifiers.</returns>
		long[] GetObjectsForDocument(
			ISession session,
			IDocument document,
			IDocTypeAssociation filterDTA);

		/// <summary>
		/// Retrieves an <see cref="ICoreObjectList{T}">ICoreObjectList</see>
		/// of <see cref="IObject">IObject</see> where related objects are pulled from an <paramref name="address">Object Association address.</paramref>
		/// </summary>
		/// <param name="session">The <see cref="ISession">ISession</see> containing permissions for object retrieval.</param>
		/// <param name="wvObject">The <see cref="IObject">IObject</see> containing the <paramref name="address">address</paramref>.</param>
		/// <param name="address">An Object Association <paramref name="address">address</paramref>.</param>
		/// <returns>An <see cref="ICoreObjectList{T}">ICoreObjectList</see> of <see cref="IObject">IObject</see> results.</returns>
		ICoreObjectList<IObject> GetAssociatedObjects(
			ISession session,
			IObject wvObject,
			string address);

		/// <summary>
		/// Tries to get the objectID of an Object based on a passed value
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="wvClass">The class.</param>
		/// <param name="dataAddress">The data address.</param>
		/// <param name="value">The value.</param>
		/// <param name="objectID">The object identifier.</param>
		/// <returns>True or False if the Object Identifier was found.</returns>
		bool TryGetFirstObjectIDByValue(
			ISession session,
			IClass wvClass,
			string dataAddress,
			string value,
			out long objectID);

		/// <summary>
		/// Gets the class for object identifier.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="objectId">The object identifier.</param>
		/// <returns>IClass.</returns>
		IClass GetClassForObjectId(ISession session, long objectId);

		/// <summary>
		/// Returns a dictionary containing the object ID and all view items with data, on the screen for the object.
		/// The returned data has no formatting applied.
		/// </summary>
		/// <param name="session">A <see cref="ISession" /> instance containing permission for object data access.</param>
		/// <param name="screen">A <see cref="IScreen" /> instance representing a supported Work View screen.</param>
		/// <param name="objectID">The object ID for data retrieval.</param>
		/// <returns>A <c>Dictionary&lt;string, string&gt;</c> instance.</returns>
		IDictionary<string, string> GetObjectDataForScreen(ISession session, IScreen screen, long objectID);
		
		/// <summary>
		/// Returns a dictionary containing the object ID and all view items with data for the attribute address supplied.
		/// The returned data has no formatting applied.
		/// </summary>
		/// <param name="session">A <see cref="ISession" /> instance containing permission for object data access.</param>
		/// <param name="classID">The object ID's class ID.</param>
		/// <param name="objectID">The object ID for data retrieval.</param>
		/// <param name="attributeAddressList">A <c>IEnumerable&lt;T&gt;</c> instance containing attribute address strings.</param>
		/// <returns>A <c>Dictionary&lt;string, string&gt;</c> instance.</returns>
		IDictionary<string, string> GetObjectDataForAttributeList(
			ISession session,
			long classID,
			long objectID,
			IEnumerable<string> attributeAddressList);
}
}
