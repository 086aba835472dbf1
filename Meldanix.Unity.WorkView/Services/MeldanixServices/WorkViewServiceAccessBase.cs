namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Types;
    using Meldanix.Unity.Extensions;
    using Meldanix.Unity.Services.MeldanixServices;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;
    
    /// <summary>
    /// Unity Service Access
    /// </summary>
    internal abstract class WorkViewServiceAccessBase : ServiceAccessBase
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="WorkViewServiceAccessBase"/> class.
        /// </summary>
        /// <param name="application">
        /// Meldanix Unity application
        /// </param>
        /// <param name="serviceClient">
        /// service Client provides the connection and security 
        /// needed to communicate with the Unity Web Service
        /// </param>
        protected WorkViewServiceAccessBase(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        /// <summary>
        /// deserialize Filter View Attribute
        /// </summary>
        /// <param name="serializedViews">View atrribute's list</param>
        /// <returns>returns Filter View Attribute List</returns>
        protected FilterViewAttributeList deserializeFilterViewAttributeList(
            ElementList serializedViews)
        {
            // Builds a view attribute from the named dotted address and the heading; missing
            // properties become empty strings through Convert.ToString.
            FilterViewAttributeList TemporaryFilterViewAttributeList = 
                new FilterViewAttributeList();

            foreach (Element serializedView in serializedViews)
            {
                TemporaryFilterViewAttributeList.Add(new FilterViewAttribute(
                    this.Application, 
                    Convert.ToString(serializedView.GetProperty("NamedDottedAddress")), 
                    Convert.ToString(serializedView.GetProperty("Heading"))));
            }

            return TemporaryFilterViewAttributeList;
        }

        /// <summary>
        /// Caches the raw response list per item type, not the deserialized list, so every call
        /// deserializes again and returns new objects.
        /// </summary>
        protected TList GetCachedList<T, TList>(
            string serviceMethod, 
            IElementListDeserializer<T, TList> deserializer)
                where T : UnityObject
                where TList : IndexedList<T>
        {
            object list;
            if (!this.Application.TryGetListFromStaticCache<T>(
                    out list,
                    false))
            {

                // On a cache miss the list is fetched from the UnityWorkView provider and stored
                // in the static cache before it is deserialized.
                list = this.GetListNoCache(serviceMethod, "UnityWorkView");

                Meldanix.Unity.Extensions.ApplicationExtension.AddListToStaticCache<T>(
                    this.Application, list, null, false);
            }

            return deserializer.DeserializeList((ElementList)list);
        }

        /// <summary>
        /// Variant with an explicit cache key and a delegate that fetches the list, for responses
        /// whose list is not under the default key.
        /// </summary>
        protected TList GetCachedList<T, TList>(
            string key,
            getCachableCollection del,
            IElementListDeserializer<T, TList> deserializer)
                where T : UnityObject
                where TList : IndexedList<T>
        {
            object list;
            if (!Application.TryGetListFromStaticCache(key, out list))
            {
                // Then call provide delegate function to get the list to be return and place it in cache.
                list = del();
                // Whatever the delegate returns is cached, null included, so a failed fetch may be
                // cached as well.
                Application.AddListToStaticCache(key, list);
            }

            return deserializer.DeserializeList((ElementList)list);
        }

        internal enum CacheKey
        {
            Attributes,
            Notifications,
            KeytypeMaps,
            ApplicationClasses
        }

        protected delegate ElementList getCachableCollection();
    }
}
