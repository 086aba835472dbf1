/*
 * Performs operations on a single object through the Workview\Object commands, each request
 * identifying the object by ObjectID and ClassID. Activate, delete, attach and detach document,
 * execute action and transform send their IDs and ignore the reply. The other methods deserialize
 * named reply parameters into objects, documents, history items or dependent objects.
 * SaveAttributeValues alone has its own logic: it derives the activation, notification and history
 * flags from the object's state and serializes modified and cleared values before sending.
 */
using Deserializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Serializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    /// <summary>
    /// All members are explicit IObjectServiceAccess implementations, reachable only through that
    /// interface.
    /// </summary>
    class ObjectServiceAccess : Meldanix.Unity.Services.MeldanixServices.ServiceAccessBase, IObjectServiceAccess
    {
        public ObjectServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) { }

        void IObjectServiceAccess.ActivateObject(long objectID, long classID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\Activate");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Links documentID to the object; DetachDocument below sends the same three IDs to the
        /// opposite command.
        /// </summary>
        void IObjectServiceAccess.AttachDocument(long objectID, long classID, long documentID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\AttachDocument");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);
            request.AddParameter("DocumentID", documentID);

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// The copy is read from the lowercase result parameter and deserialized with
        /// ObjectDeserializer's two-argument constructor. Unlike GetRelatedObject, no attribute
        /// values are attached.
        /// </summary>
        Object IObjectServiceAccess.CopyObject(long objectID, long classID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\Copy");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            Meldanix.Types.Element serializedWvObject = response.Parameters.AccessElement("result") as Meldanix.Types.Element;

            return new Deserializers.ObjectDeserializer(Application, true).Deserialize(serializedWvObject);
        }

        void IObjectServiceAccess.DeleteObject(long objectID, long classID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\Delete");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);

            ServiceClient.Execute(request);
        }

        void IObjectServiceAccess.DetachDocument(long objectID, long classID, long documentID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\DetachDocument");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);
            request.AddParameter("DocumentID", documentID);

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Runs the action identified by actionID against the object; nothing from the reply is
        /// used.
        /// </summary>
        void IObjectServiceAccess.ExecuteAction(long objectID, long classID, long actionID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\ExecuteAction");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);
            request.AddParameter("ActionID", actionID);

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Returns null when the reply has no list parameter, whereas GetDocuments returns an empty
        /// list in the same case, so callers need a null check here.
        /// </summary>
        DependentObjectList IObjectServiceAccess.GetDependentObjects(long objectID, long classID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\GetDependentObjects");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);
            if (response.Parameters.Values.Contains("list"))
            {
                return new Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.DependentObjectDeserializer(this.Application).DeserializeList((Meldanix.Types.ElementList)response.Parameters.AccessList("list"));
            }

            return null;
        }

        DocumentList IObjectServiceAccess.GetDocuments(long objectID, long classID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\GetDocuments");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);
            if (response.Parameters.Values.Contains("DocumentList"))
            {
                Meldanix.Types.ElementList serializedDocumentList = (Meldanix.Types.ElementList)response.Parameters.AccessList("DocumentList");
                return new Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer(this.Application).DeserializeList(serializedDocumentList);
            }
            // A missing DocumentList parameter yields a new empty DocumentList rather than null.
            return new DocumentList();
        }

        ObjectHistoryItemList IObjectServiceAccess.GetHistory(long objectID, long classID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\GetHistory");
            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);
            Meldanix.Types.Response response = ServiceClient.Execute(request);

            // HistoryList is read with a direct cast and handed to ObjectHistoryItemDeserializer
            // as is.
            Meldanix.Types.ElementList historyItems = (Meldanix.Types.ElementList)response.Parameters.AccessList("HistoryList");
            return new Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.ObjectHistoryItemDeserializer(Application).DeserializeList(historyItems);
        }

        /// <summary>
        /// Follows relatedDottedAddress from the given object to a related object. Returns null
        /// when the reply has no result parameter. Otherwise it deserializes that parameter and
        /// attaches the AttributeValues list, or an empty AttributeValueList when the list is
        /// absent, the same pattern as GetObject in the class service.
        /// </summary>
        Object IObjectServiceAccess.GetRelatedObject(long objectID, long classID, string relatedDottedAddress)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\GetRelatedObject");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);
            request.AddParameter("DottedAddress", relatedDottedAddress);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            Meldanix.Types.Element serializedWVObject = response.Parameters.AccessElement("result") as Meldanix.Types.Element;
            Meldanix.Types.ElementList attributeValueList = (Meldanix.Types.ElementList)response.Parameters.AccessList("AttributeValues");

            if (!response.Parameters.Values.Contains("result"))
                return null;

            Deserializers.ObjectDeserializer deserializer = new Deserializers.ObjectDeserializer(Application);
            Object wvObject = deserializer.Deserialize(serializedWVObject);

            if (attributeValueList != null)
            {
                Deserializers.AttributeValueDeserializer avDeserializer = new Deserializers.AttributeValueDeserializer(Application);
                wvObject.AttributeValues = avDeserializer.DeserializeList(attributeValueList);
                return wvObject;
            }

            wvObject.AttributeValues = new AttributeValueList();
            return wvObject;
        }

        /// <summary>
        /// Sends modified and cleared attribute values for wvObject in one request and returns what
        /// the server reports in UpdatedAttributeValues. wvObject and its Class must be non-null,
        /// since their IDs are read first.
        /// </summary>
        AttributeValueList IObjectServiceAccess.SaveAttributeValues(Object wvObject, AttributeValueModifier modifier,
            AttributeValueList modifiedValues, AttributeList clearedValues)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\SaveAttributeValues");

            request.AddParameter("ObjectID", wvObject.ID);
            request.AddParameter("ClassID", wvObject.Class.ID);

            // Both flags start from the modifier and are then narrowed by the object's state
            // below.
            bool notifications = modifier.SendNotifications;
            bool history = modifier.SaveHistoryChanges;

            // Only objects flagged for activation on save, or currently inactive, can keep their
            // flags. For an active object not flagged for activation, notifications and history
            // are both forced to false regardless of the modifier.
            if (wvObject.ActivateObjectOnSaveWhenNew || wvObject.ActiveStatus == ActiveStatus.Inactive)
            {
                // Only case where we would potentially send notifications
                if (modifier.SendNotifications)
                {
                    notifications = modifier.SaveHistoryChanges;
                }
            }
            else
            {
                notifications = history = false;
            }

            // ActivateObject is true for an active object or one flagged for activation. For
            // example, an inactive object with ActivateObjectOnSaveWhenNew false is sent
            // ActivateObject false, yet it takes the first branch above, so its history flag still
            // follows the modifier.
            request.AddParameter("ActivateObject", wvObject.ActivateObjectOnSaveWhenNew || wvObject.ActiveStatus == ActiveStatus.Active);
            request.AddParameter("SendNotifications", notifications);
            request.AddParameter("SaveChangesToHistory", history);

            // modifiedValues is serialized as given; only the cleared attributes are built by hand
            // below.
            Meldanix.Types.ElementList serializedModifiedValues = new Serializers.AttributeValueSerializer().SerializeList(modifiedValues);

            request.AddParameter("ModifiedAttributeValues", serializedModifiedValues);

            // This list is always created, so ClearedAttributeValues is sent even when
            // clearedValues is null or empty. Each cleared attribute becomes a Value element
            // carrying only its id.
            Meldanix.Types.ElementList serializedClearedValues = new Meldanix.Types.ElementList("ClearedAttributeValues");

            if (clearedValues != null && clearedValues.Count > 0)
            {
                foreach (Attribute attribute in clearedValues)
                {
                    Meldanix.Types.Element valueElement = new Meldanix.Types.Element("Value");
                    valueElement["id"] = attribute.ID;
                    serializedClearedValues.Add(valueElement);
                }
            }

            request.AddParameter("ClearedAttributeValues", serializedClearedValues);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            // The as cast yields null if the parameter is not an ElementList, and that value goes
            // straight to the deserializer.
            Meldanix.Types.ElementList updatedAttributeValues = response.Parameters.AccessList("UpdatedAttributeValues") as Meldanix.Types.ElementList;

            return new Deserializers.AttributeValueDeserializer(Application).DeserializeList(updatedAttributeValues);
        }

        /// <summary>
        /// Asks the server to transform the object into transformClassID; the reply is ignored and
        /// the caller's object is not updated here.
        /// </summary>
        void IObjectServiceAccess.TransformObject(long objectID, long classID, long transformClassID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\Object\\TransformObject");

            request.AddParameter("ObjectID", objectID);
            request.AddParameter("ClassID", classID);
            request.AddParameter("TransformClassID", transformClassID);

            ServiceClient.Execute(request);
        }
    }
}
