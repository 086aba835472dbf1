using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Data;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    /// <summary>
    /// Contains extension methods for commonly used MRM deserialization tasks.
    /// </summary>
    public static class DeserializerExtensions
    {
        /// <summary>
        /// Pull a value from an element and cast it to the specified type parameter.
        /// </summary>
        /// <typeparam name="T">The expected return type.</typeparam>
        /// <param name="element">The element to parse.</param>
        /// <param name="key">The key of the field to parse.</param>
        /// <returns>Value of the type specified by the type parameter.</returns>
        public static T GetValue<T>(this Element element, string key)
        {
            Guard.VerifyArgumentNotNull(element, "Element");
            Guard.VerifyArgumentNotNull(key, "Key");

            object o = element[key]; 

            // A missing or null field gives default(T), so a value type reads as 0 or false rather
            // than throwing.
            if (o == null)
                return default(T);

            // Convert.ChangeType needs an IConvertible value; a stored value that does not convert
            // to T throws here.
            return (T)Convert.ChangeType(o, typeof(T));
        }

        /// <summary>
        /// Special method to handle Nullable fields. In MRM it is possible for some nullable fields to return empty 
        /// strings, where the database would normally return a null value.  The returned element is used to populate 
        /// data entities and remove the empty string values and return a truly null value back to the calling code. 
        /// This method automatically does this processing and returns a nullable type to the caller.
        /// 
        /// A GetValue cannot be used here because it would return the default value for a struct type and not allow the 
        /// return of a nullable default value.
        /// </summary>
        /// <typeparam name="T">The expected nullable return type.</typeparam>
        /// <param name="element">The element to parse.</param>
        /// <param name="key">The key of the field to parse.</param>
        /// <returns>Value of the type specified by the type parameter.</returns>
        public static Nullable<T> GetNullableValue<T>(this Element element, string key) where T : struct
        {
            Guard.VerifyArgumentNotNull(element, "Element");
            Guard.VerifyArgumentNotNull(key, "Key");

            // Read as a string first so both null and empty string count as no value; for example
            // "" becomes null rather than 0.
            string s = element.GetValue<string>(key);

            if (string.IsNullOrEmpty(s))
                return null;

            return (Nullable<T>)element.GetValue<T>(key);
        }

        /// <summary>
        /// Add a deserialization function to set the Session property on the returned object.
        /// </summary>
        public static IPostSetFromValue<T> SetSession<T>(this ISetFromValue<T> ap)
        {
            return ap.SetFromValue("ONBASE_SESSION", (T t, string s, object o) =>
            {
                var mrmObject = t as ISessionState;
                // Objects without session state are left as they are instead of failing.
                if (mrmObject == null)
                    return;

                Session session = o as Session;

                if (session == null)
                {
                    // Any state other than a Session fails fast, since session-bound objects are
                    // unusable without one.
                    throw new ArgumentException(String.Format("A Session must be passed as the state object when deserializing type '{0}'. [example: CreateFromElement(element,Session)]", t.ToString()));
                }
                else
                    mrmObject.SessionObject = session;
            });
        }

        /// <summary>
        /// Add a deserialization function to set the a nullable property.
        /// </summary>
        public static IPostSetFromValue<T> SetFromNullableValue<T>(this ISetFromValue<T> ap, string field)
        {
            return ap.SetFromValue(field, (t, s) =>
            {
                // The field name must match a public property name on the object's runtime type.
                PropertyInfo p = t.GetType().GetProperty(field);

                Object v = null;
                if (!String.IsNullOrEmpty(s))
                {
                    // The property is expected to be nullable; an empty or null string leaves it
                    // set to null.
                    Type pType = Nullable.GetUnderlyingType(p.PropertyType);
                    if (pType == typeof(DateTime))
                    {
                        // Dates travel as epoch numbers; the platform's empty-time marker is
                        // turned into null rather than kept as a real date.
                        v = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(s));
                        if (v.Equals(BelviZaEmptyTime.Value))
                            v = null;
                    }
                    else
                        v = Convert.ChangeType(s, pType);
                }
                p.SetValue(t, v, null);
            });
        }
    }
}
