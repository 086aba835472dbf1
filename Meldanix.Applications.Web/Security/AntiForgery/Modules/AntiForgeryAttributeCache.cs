using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;


namespace Meldanix.Applications.Web.Security.AntiForgery.Modules
{
    /// <summary>
    /// Data cache object to store security information for pages. Quick and dirty solution
    /// to a caching mechanism without the hash and before has been implemented.
    /// </summary>
    public class AntiForgeryAttributeCache
    {
        /// <summary>
        /// Assisting private class to store retrieved security
        /// rules for pages./
        /// </summary>
        internal class ForgeryTokenPair
        {
            public ForgeryTokenPair(string handler, IgnoreVerb verb)
            {
                Handler = handler;
                Verb = verb;
            }
            public string Handler { get; set; }
            public IgnoreVerb Verb { get; set; }
        }

        private static readonly AntiForgeryAttributeCache instance
            = new AntiForgeryAttributeCache();

        private static List<ForgeryTokenPair> __handlers;
        static AntiForgeryAttributeCache()
        {
            __handlers = new List<ForgeryTokenPair>();
        }

        /// <summary>
        /// Caches the opt-out verb per handler, keyed by the trimmed ToString() of the handler.
        /// Handlers with no attribute are cached as NONE.
        /// </summary>
        public IgnoreVerb Read(object handler)
        {
            IgnoreVerb ignore = IgnoreVerb.NONE;

            //convert to a readable string
            string truehandler = handler.ToString();
            if (truehandler != null)
            {
                //trim the string for storage and retrieval purposes
                truehandler = truehandler.Trim();

                // The list is static and shared across requests, so every read and insert happens
                // under this lock.
                lock (__handlers)
                {
                    //loop through the local cache to see if the attribute
                    //has been identified before
                    bool found = false;
                    // A linear search, so lookup cost grows with the number of distinct handler
                    // strings seen.
                    foreach (var item in __handlers)
                    {
                        if (item != null && item.Handler.Equals(truehandler))
                        {
                            found = true;
                            ignore = item.Verb;
                            break;
                        }
                    }

                    //not in the cache
                    if (!found && truehandler != null)
                    {
                        //use reflection to get the class attribute
                        object[] attrs = handler.GetType()
                            .GetCustomAttributes(typeof(Meldanix.Applications.Web.Security.AntiForgery.AntiForgery), true);
                        
                        // GetCustomAttributes is called with inherit set to true, so the attribute
                        // on a base page class also applies to pages that derive from it.
                        if (attrs.Count() > 0)
                        {
                            ignore = (attrs[0] as Meldanix.Applications.Web.Security.AntiForgery.AntiForgery).OverrideType;
                        }
                        __handlers.Add(new
                            ForgeryTokenPair(truehandler, ignore));
                    }
                }
            }

            return ignore;
        }


        private AntiForgeryAttributeCache() { }
        public static AntiForgeryAttributeCache Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
