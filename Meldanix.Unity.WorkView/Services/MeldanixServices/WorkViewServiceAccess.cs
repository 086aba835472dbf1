/*
 * Fetches WorkView definitions and objects from the "UnityWorkView" service provider and turns the
 * returned element lists into typed lists, using deserializers bound to the application. Lookups
 * by IDs or names either go through the base GetPartialList or build their request here. The ones
 * built here return null instead of an empty list when TryAddIdsOrNames rejects the inputs or the
 * response has no "items" list. Most parameterless interface members go through GetCachedList,
 * which keeps the raw element list in the application's static cache and deserializes a fresh
 * typed list on every call. GetObject joins an object element with its separate attribute value
 * list.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Types;
    using Meldanix.Unity.Extensions;
    using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
    
    internal class WorkViewServiceAccess : WorkViewServiceAccessBase, IWorkViewServiceAccess
    {
        /// <summary>
        /// Application and ServiceClient, which every method here uses, come from this pair through
        /// the base class.
        /// </summary>
        public WorkViewServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        /// <summary>
        /// Keytype maps by IDs or names, fetched through the base partial-list helper with the
        /// keytype map deserializer.
        /// </summary>
        public KeytypeMapList GetKeytypeMapsByIdsOrNames(
            ICollection<Int64> ids,
            ICollection<String> names)
        {
            return GetPartialList<KeytypeMap, KeytypeMapList>(
                "UnityWorkView",
                "Workview\\GetKeytypeMapsByIdsOrNames",
                ids,
                names,
                new KeytypeMapDeserializer(this.Application));
        }

        /// <summary>
        /// Shares GetFilter with GetFiltersByIdsOrNames. Only the service method differs, so both
        /// return null in the same cases.
        /// </summary>
        public FilterList GetUserDefinedFiltersByIdsOrNames(
            ICollection<Int64> ids,
            ICollection<String> names = null)
        {
            return GetFilter(ids, names, "Workview\\GetUserDefinedFiltersByIdsOrNames");
        }

        public FilterList GetFiltersByIdsOrNames(
            ICollection<Int64> ids,
            ICollection<String> names = null)
        {
            return GetFilter(ids, names, "Workview\\GetFiltersByIdsOrNames");
        }

        /// <summary>
        /// Same shape as the keytype map lookup; only the service method and the deserializer
        /// change.
        /// </summary>
        public DatasetList GetDataSetsByIdsOrNames(
            ICollection<Int64> ids,
            ICollection<String> names)
        {
            return GetPartialList<Dataset, DatasetList>(
                "UnityWorkView",
                "Workview\\GetDataSetsByIdsOrNames",
                ids,
                names,
                new DatasetDeserializer(this.Application));
        }

        /// <summary>
        /// Built by hand instead of through GetPartialList, with the same null rules as the other
        /// hand-built lookups here.
        /// </summary>
        public ApplicationList GetApplicationsByIdsOrNames(
            ICollection<Int64> ids, ICollection<String> names)
        {
            Request request = this.ServiceClient.CreateRequest(
                "UnityWorkView",
                "Workview\\GetApplicationsByIdsOrNames");
            // When the IDs and names can't be added, nothing is sent to the server.
            if (!request.TryAddIdsOrNames(ids, names))
            {
                return null;
            }

            var excute = this.ServiceClient.Execute(request);
            ElementList lstApplication;

            // A response without "items" also yields null, so callers can't tell it apart from
            // rejected input.
            if (excute.Parameters.Values.Contains("items"))
            {
                lstApplication = (ElementList)excute.Parameters.AccessList("items");
            }
            else
            {
                return null;
            }

            return new ApplicationDeserializer(Application).DeserializeList(lstApplication);
        }

        /// <summary>
        /// Retrieve a ClassList object populated with data from Classes (by Ids or Names).
        /// </summary>
        /// <param name="ids">Class IDs</param>
        /// <param name="names">Class names</param>
        /// <returns> Filled in ClassList object if successful else a null.</returns>
        public ClassList GetClassesByIDsorNames(ICollection<Int64> ids, ICollection<String> names = null)
        {
            // Same request pattern as GetApplicationsByIdsOrNames, here for classes.
            Request request = this.ServiceClient.CreateRequest(
                "UnityWorkView",
                "Workview\\GetClassesByIdsOrNames");
            if (!request.TryAddIdsOrNames(ids, names))
            {
                return null;
            }

            var excute = this.ServiceClient.Execute(request);

            ElementList lstClass;
            if (excute.Parameters.Values.Contains("items"))
            {
                lstClass = (ElementList)excute.Parameters.AccessList("items");
            }
            else
            {
                return null;
            }

            return new ClassDeserializer(Application)
                        .DeserializeList(lstClass);
        }

        /// <summary>
        ///  Retrieve a AttributeList object populated with data from Attributes (by
        ///  Ids or Names).
        /// </summary>
        /// <param name="ids">Atribute IDs</param>
        /// <param name="names">Atribute names</param>
        /// <returns>  Filled in AttributeList object if successful else a null.</returns>

        public AttributeList GetAttributesByIDsOrNames(ICollection<Int64> ids, ICollection<String> names = null)
        {
            // The same request pattern again, for attributes.
            Request request = this.ServiceClient.CreateRequest(
                "UnityWorkView",
                "Workview\\GetAttributesByIdsOrNames");
            if (!request.TryAddIdsOrNames(ids, names))
            {
                return null;
            }

            var excute = this.ServiceClient.Execute(request);
            ElementList lstAttribute;
            if (excute.Parameters.Values.Contains("items"))
            {
                lstAttribute = (ElementList)excute.Parameters.AccessList("items");
            }
            else
            {
                return null;
            }

            return new AttributeDeserializer(Application)
                        .DeserializeList(lstAttribute);
        }

        public FullTextCatalogList GetFullTextCatalogsByIdsOrNames(
            ICollection<Int64> ids, ICollection<String> names)
        {
            return GetPartialList<FullTextCatalog, FullTextCatalogList>(
                "UnityWorkView",
                "Workview\\GetFullTextCatalogsByIdsOrNames",
                ids,
                names,
                new FullTextCatalogDeserializer(this.Application));
        }

        /// <summary>
        /// Notifications fetched by IDs or names don't go through the cache that GetNotifications
        /// uses.
        /// </summary>
        public NotificationList GetNotificationsByIdsOrNames(
            ICollection<Int64> ids, ICollection<String> names)
        {
            return GetPartialList<Notification, NotificationList>(
                "UnityWorkView",
                "Workview\\GetNotificationsByIdsOrNames",
                ids,
                names,
                new NotificationDeserializer(this.Application));
        }
        /// <summary>
        /// Not cached, unlike the other parameterless lookups, so every call reaches the server and
        /// reads its "list" parameter. A missing value, or one that isn't an element list, becomes
        /// null before deserialization.
        /// </summary>
        ApplicationList IWorkViewServiceAccess.GetApplications()
        {
            Request request = this.ServiceClient.CreateRequest(
                "UnityWorkView", "Workview\\GetApplications");

            var theElements = this.ServiceClient.Execute(request);
            ElementList elementList = theElements.Parameters.AccessList("list") as ElementList;

            return new ApplicationDeserializer(Application).DeserializeList(elementList);
        }

        /// <summary>
        /// The first call fetches and caches the raw catalog list, and later calls deserialize the
        /// cached copy.
        /// </summary>
        FullTextCatalogList IWorkViewServiceAccess.GetCatalogs()
        {
            return this.GetCachedList<FullTextCatalog, FullTextCatalogList>(
                "Workview\\GetCatalogs",
                new FullTextCatalogDeserializer(this.Application));
        }

        /// <summary>
        /// The raw class list is cached on the first call, but each call still deserializes a new
        /// ClassList.
        /// </summary>
        ClassList IWorkViewServiceAccess.GetClasses()
        {
            return this.GetCachedList<Class, ClassList>(
                "Workview\\GetClasses",
                new ClassDeserializer(this.Application));
        }

        DatasetList IWorkViewServiceAccess.GetDataSets()
        {
            return this.GetCachedList<Dataset, DatasetList>(
                "Workview\\GetDataSets",
                new DatasetDeserializer(this.Application));
        }

        FilterList IWorkViewServiceAccess.GetFilters()
        {
            return this.GetCachedList<Filter, FilterList>(
                "Workview\\GetFilters",
                new FilterDeserializer(this.Application));
        }

        /// <summary>
        /// Passes Class as the cache type argument, the same as GetClasses does.
        /// </summary>
        ClassList IWorkViewServiceAccess.GetGlobalClasses()
        {
            return this.GetCachedList<Class, ClassList>(
                "Workview\\GetGlobalClasses",
                new ClassDeserializer(this.Application));
        }


        KeytypeMapList IWorkViewServiceAccess.GetKeytypeMaps()
        {
            return this.GetCachedList<KeytypeMap, KeytypeMapList>(
                "Workview\\GetKeytypeMaps",
                new KeytypeMapDeserializer(this.Application));
        }

        /// <summary>
        /// Uses the key-based cache overload, with "NotificationList" as the key. The fetch runs
        /// through GetListNotificationNoCache, which reads the "Notifications" parameter. The
        /// delegate runs only on a cache miss.
        /// </summary>
        NotificationList IWorkViewServiceAccess.GetNotifications()
        {
            return this.GetCachedList<Notification, NotificationList>(
                typeof(NotificationList).Name,
                () => this.GetListNotificationNoCache("Workview\\GetNotifications", "UnityWorkView"),
                new NotificationDeserializer(this.Application));
        }

        /// <summary>
        /// The arguments are ordered service method first, then provider, the reverse of the order
        /// CreateRequest takes them.
        /// </summary>
        internal ElementList GetListNotificationNoCache(string serviceMethod, string serviceProvider)
        {
            var request = ServiceClient.CreateRequest(serviceProvider, serviceMethod);

            var theElements = this.ServiceClient.Execute(request);

            return theElements.Parameters.AccessList("Notifications") as ElementList;
        }

        Meldanix.Unity.WorkView.Object IWorkViewServiceAccess.GetObject(Int64 objectID)
        {
            Request request = this.ServiceClient.CreateRequest(
                "UnityWorkView", "Workview\\GetObject");
            request.AddParameter(
                "ObjectID", objectID);

            var response = ServiceClient.Execute(request);
            // An absent "Object" parameter means no object, and null is returned.
            if (!response.Parameters.Values.Contains("Object"))
            {
                return null;
            }

            Element theObject = (Element)response.
                Parameters.AccessElement("Object");
            ElementList theObjectAttributeValues = (ElementList)response.
                Parameters.AccessList("AttributeValues");

            Meldanix.Unity.WorkView.Object unityObject = new ObjectDeserializer(this.Application).Deserialize(theObject);
            // Missing attribute values give an empty list, so the returned object never has null
            // AttributeValues.
            unityObject.AttributeValues = (theObjectAttributeValues != null) ?
                new AttributeValueDeserializer(this.Application).DeserializeList(theObjectAttributeValues) :
                new AttributeValueList();

            return unityObject;
        }

        /// <summary>
        /// Goes through the base GetList with the filter deserializer and false, not through the
        /// GetCachedList path that GetFilters uses.
        /// </summary>
        FilterList IWorkViewServiceAccess.GetUserDefinedFilters()
        {
            return GetList<Filter, FilterList>(
                   "UnityWorkView",
                   new FilterDeserializer(this.Application),
                   false);
        }

        /// <summary>
        /// Shared body of both filter lookups by IDs or names. It returns null on rejected input or
        /// on a response without "items".
        /// </summary>
        private FilterList GetFilter(
            ICollection<Int64> ids,
            ICollection<String> names,
            string servicemethod)
        {
            Request request = this.ServiceClient.CreateRequest(
                "UnityWorkView", servicemethod);
            if (!request.TryAddIdsOrNames(ids, names))
            {
                return null;
            }

            var excute = this.ServiceClient.Execute(request);
            ElementList lstFilter;
            if (excute.Parameters.Values.Contains("items"))
            {
                lstFilter = (ElementList)excute.Parameters.AccessList("items");
            }
            else
            {
                return null;
            }

            return new FilterDeserializer(Application).DeserializeList(lstFilter);
        }


    }
}
