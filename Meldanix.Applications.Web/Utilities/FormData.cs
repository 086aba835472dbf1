using System;
using System.Collections.Specialized;
using System.Web;

namespace Meldanix.Applications.Web.Utilities
{
    //NameValueCollections returned from the Form and QueryString classes are not decoded or entity decoded
    //Instantiate a new NameValueCollection object, if you're going to modify this collection because modifying Form or QueryString throws an exception

    /// <summary>
    /// This class contains utility methods for working with HTTP request data.
    /// </summary>
    public class FormData
    {
        /// <summary>
        /// Returns a new, mutable collection. Keys with several values keep every value, each
        /// decoded separately.
        /// </summary>
        public static NameValueCollection HtmlDecode(NameValueCollection coll)
        {
            NameValueCollection decodedCollection = new NameValueCollection();
            for (int i = 0; i < coll.Count; i++)
            {
                String key = coll.Keys[i];
                // A key with no values gives null from GetValues, and the foreach would then
                // throw.
                string[] values = coll.GetValues(key);
                foreach (string str in values)
                {
                    decodedCollection.Add(key, HttpUtility.HtmlDecode(str));
                }
            }
            return decodedCollection;
        }


        /// <summary>
        /// A fresh copy is built on each access. Query values come first, form values are appended
        /// under the same key.
        /// </summary>
        public static NameValueCollection CombinedQueryStringFormCollection
        {
            get
            {
                return new NameValueCollection()
                {
                    HttpContext.Current.Request.QueryString,
                    HttpContext.Current.Request.Form
                };
            }
        }
    }
}
