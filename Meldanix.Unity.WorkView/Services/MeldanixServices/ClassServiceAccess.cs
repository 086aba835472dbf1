/*
 * Wraps the server's Class commands for the UnityWorkView service. Each method builds a request
 * with CreateRequest, adds the class ID and any serialized filter, sort or view-attribute lists,
 * and runs it through ServiceClient.Execute. It then turns the named response parameter into
 * client objects with a matching deserializer. Attribute, keytype-map and notification lookups go
 * through the inherited GetCachedList, with the request built inside a delegate so that
 * GetCachedList, not the caller, controls when it runs. Object lookups pair an object element with
 * an attribute-value list, and dynamic-filter results come back as raw XML text.
 */
using System;
using Deserializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Serializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    /// <summary>
    /// Every member is an explicit IClassServiceAccess implementation, so these methods can only be
    /// called through that interface.
    /// </summary>
    class ClassServiceAccess : WorkViewServiceAccessBase, IClassServiceAccess
    {
        public ClassServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) { }

        /// <summary>
        /// Runs Class\CreateObject for the class. Returns null when the reply has no Object
        /// parameter; otherwise returns the deserialized object with its attribute values taken
        /// from the DefaultValues list.
        /// </summary>
        Object IClassServiceAccess.CreateObject(long classID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\CreateObject");
            request.AddParameter("ClassID", classID);
            Meldanix.Types.Response response = ServiceClient.Execute(request);

            if (response.Parameters.Values.Contains("Object"))
            {
                Meldanix.Types.Element serializedWVObject = (Meldanix.Types.Element)response.Parameters.AccessElement("Object");
                Meldanix.Types.ElementList attributeValueList = (Meldanix.Types.ElementList)response.Parameters.AccessList("DefaultValues");
                Deserializers.ObjectDeserializer deserializer = new Deserializers.ObjectDeserializer(Application);
                Object wvObject = deserializer.Deserialize(serializedWVObject);
                // DefaultValues may be missing from the reply; the object then gets a fresh empty
                // AttributeValueList rather than keeping whatever the deserializer left there.
                if (attributeValueList != null)
                {
                    Deserializers.AttributeValueDeserializer avDeserializer = new Deserializers.AttributeValueDeserializer(Application);
                    wvObject.AttributeValues = avDeserializer.DeserializeList(attributeValueList);
                    return wvObject;
                }

                wvObject.AttributeValues = new AttributeValueList();
                return wvObject;

            }
            return null;
        }

        /// <summary>
        /// Filters the class with no filter ID, only the class ID. Constraints, sorts and requested
        /// view attributes are serialized into the request, count is sent unchanged, and the
        /// XmlResult parameter is returned as text for the caller to parse.
        /// </summary>
        string IClassServiceAccess.ExecuteDynamicFilter(long ClassID, FilterConstraintList FilterQueryConstraintList,
            FilterSortList FilterSortList, System.Collections.Generic.List<string> ViewAttributes, long count,
            bool TruncateTextFields, bool GroupLikeConstraints)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\ExecuteDynamicFilter");
            request.AddParameter("ClassID", ClassID);
            request.AddParameter("Count", count);
            Meldanix.Types.ElementList constraints = new Serializers.FilterConstraintSerializer().SerializeList(FilterQueryConstraintList);
            Meldanix.Types.ElementList sorts = new Serializers.FilterSortSerializer().SerializeList(FilterSortList);

            // serializeViewAttributes turns a null list into an empty DottedAddresses list, so the
            // ViewAttributes parameter is present in every request.
            Meldanix.Types.ElementList viewAttributes = this.serializeViewAttributes(ViewAttributes);
            request.AddParameter("ViewAttributes", viewAttributes);


            request.AddParameter("FilterQueryConstraintList", constraints);
            request.AddParameter("SortList", sorts);
            request.AddParameter("TruncateTextFields", TruncateTextFields);
            request.AddParameter("GroupLikeConstraints", GroupLikeConstraints);

            Meldanix.Types.Response response = ServiceClient.Execute(request);
            // Only the string form of XmlResult is returned; interpreting the XML is left to the
            // caller.
            return Convert.ToString(response.Parameters.Values["XmlResult"]);
        }

        /// <summary>
        /// Uses the same constraint and sort serialization as ExecuteDynamicFilter but sends no
        /// view attributes, count or flags. The Count parameter in the reply is converted with
        /// Convert.ToInt64, so any integral type or numeric string is accepted.
        /// </summary>
        long IClassServiceAccess.ExecuteForCount(long ClassID, FilterConstraintList FilterQueryConstraintList, FilterSortList FilterSortList)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\ExecuteForCount");
            request.AddParameter("ClassID", ClassID);

            Meldanix.Types.ElementList constraints = new Serializers.FilterConstraintSerializer().SerializeList(FilterQueryConstraintList);
            Meldanix.Types.ElementList sorts = new Serializers.FilterSortSerializer().SerializeList(FilterSortList);

            request.AddParameter("FilterQueryConstraintList", constraints);
            request.AddParameter("SortList", sorts);

            Meldanix.Types.Response response = ServiceClient.Execute(request);
            return Convert.ToInt64(response.Parameters.Values["Count"]);
        }

        /// <summary>
        /// The cache key joins the CacheKey value, an underscore and the class ID, so class 42 and
        /// class 7 get separate entries. The delegate only fetches the raw Attributes list; the
        /// AttributeDeserializer passed alongside turns it into an AttributeList.
        /// </summary>
        AttributeList IClassServiceAccess.GetAttributes(long ClassID)
        {
            return GetCachedList(
                string.Format("{0}_{1}", CacheKey.Attributes, ClassID),
                delegate
                {
                    Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\GetAttributes");
                    request.AddParameter("ClassID", ClassID);

                    Meldanix.Types.Response response = ServiceClient.Execute(request);

                    return response.Parameters.AccessList("Attributes") as Meldanix.Types.ElementList;
                },
                new Deserializers.AttributeDeserializer(Application));
        }

        /// <summary>
        /// Returns null when the reply has no ExtendsClass key; otherwise that single element is
        /// deserialized with ClassDeserializer.
        /// </summary>
        Class IClassServiceAccess.GetExtendsClass(long classID)
        {

            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\GetExtendsClass");

            request.AddParameter("ClassID", classID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);
            if (!response.Parameters.Values.ContainsKey("ExtendsClass"))
                return null;

            Meldanix.Types.Element listOfWVClasses = response.Parameters.AccessElement("ExtendsClass") as Meldanix.Types.Element;
            Deserializers.ClassDeserializer deserializer = new Deserializers.ClassDeserializer(Application);

            return deserializer.Deserialize(listOfWVClasses);
        }


        /// <summary>
        /// Not cached, unlike attributes, keytype maps and notifications: every call sends
        /// Class\GetFolders and deserializes the DocumentFolderList parameter.
        /// </summary>
        DocumentFolderList IClassServiceAccess.GetFolders(long ClassID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\GetFolders");

            request.AddParameter("ClassID", ClassID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            Meldanix.Types.ElementList listOfWVFolders = response.Parameters.AccessList("DocumentFolderList") as Meldanix.Types.ElementList;

            Deserializers.DocumentFolderDeserializer deserializer = new Deserializers.DocumentFolderDeserializer(Application);

            return deserializer.DeserializeList(listOfWVFolders);
        }

        /// <summary>
        /// Cached per class in the same way as GetAttributes, under the KeytypeMaps key prefix.
        /// </summary>
        KeytypeMapList IClassServiceAccess.GetKeytypeMapsForClass(long ClassID)
        {
            return GetCachedList(
                string.Format("{0}_{1}", CacheKey.KeytypeMaps, ClassID),
                delegate
                {
                    Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\GetKeytypeMapsForClass");

                    request.AddParameter("ClassID", ClassID);

                    Meldanix.Types.Response response = ServiceClient.Execute(request);

                    return response.Parameters.AccessList("KeytypeMaps") as Meldanix.Types.ElementList;
                },
                new Deserializers.KeytypeMapDeserializer(Application));
        }

        /// <summary>
        /// Cached per class under the Notifications prefix, with NotificationDeserializer building
        /// the result.
        /// </summary>
        NotificationList IClassServiceAccess.GetNotificationsForClass(long ClassID)
        {
            return GetCachedList(
                string.Format("{0}_{1}", CacheKey.Notifications, ClassID),
                delegate
                {
                    Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\GetNotificationsForClass");

                    request.AddParameter("ClassID", ClassID);

                    Meldanix.Types.Response response = ServiceClient.Execute(request);
                    return response.Parameters.AccessList("Notifications") as Meldanix.Types.ElementList;
                },
                new Deserializers.NotificationDeserializer(Application));
        }

        /// <summary>
        /// Loads an existing object by ObjectID and ClassID. Returns null when the reply has no
        /// Object parameter. Otherwise it builds the object as CreateObject does, except that
        /// attribute values come from AttributeValues rather than DefaultValues.
        /// </summary>
        Object IClassServiceAccess.GetObject(long ObjectID, long ClassID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Class\\GetObject");

            request.AddParameter("ObjectID", ObjectID);
            request.AddParameter("ClassID", ClassID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            Meldanix.Types.Element serializedWVObject = (Meldanix.Types.Element)response.Parameters.AccessElement("Object");
            Meldanix.Types.ElementList attributeValueList = (Meldanix.Types.ElementList)response.Parameters.AccessList("AttributeValues");

            if (!response.Parameters.Values.Contains("Object"))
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
        /// Wraps each dotted address in a DottedAddress element under its name key, keeping list
        /// order. For example, ["A.B", "C"] becomes a DottedAddresses list of two elements named
        /// A.B and C, and null gives an empty list.
        /// </summary>
        private Meldanix.Types.ElementList serializeViewAttributes(System.Collections.Generic.List<string> dottedAddresses)
        {
            Meldanix.Types.ElementList returnList = new Meldanix.Types.ElementList("DottedAddresses");
            if (dottedAddresses != null)
            {
                foreach (string dottedAddress in dottedAddresses)
                {
                    Meldanix.Types.Element element = new Meldanix.Types.Element("DottedAddress");
                    element["name"] = dottedAddress;
                    returnList.Add(element);
                }
            }
            return returnList;
        }
    }
}
