/*
 * Supplies the current session user's mail settings as a single-element collection named
 * "userMailInfo", for the "none" context only. The ID overload looks up the record in a
 * per-data-source cache keyed by the session user and passes it to the object overload, which
 * builds the list. Any other context type yields a list with no elements added.
 */
using Meldanix.Core.Compatibility;
using System;

namespace Meldanix.Core.Compatibility
{
    internal class UserMailInfoElementProvider : ElementProvider
    {
        private static string[] _collections = new string[] { "userMailInfo" };
        private static string[] _contexts = new string[] { "none" };

        internal override string[] CollectionTypes => _collections;
        internal override string[] ContextTypes => _contexts;

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            // Context type is matched case-insensitively, and contextID is not used, because the
            // record is always the session user's own.
            string type = contextType.ToLowerInvariant();
            if (type == "none")
            {
                UserMailInfo userMailInfo = CachedUserMailInfoProvider.GetCachedUserMailInfo(session.DataSourceName).Find(session.User.ID);
                // A user with no cached record still gets one element, built from a default
                // UserMailInfo.
                if (userMailInfo is null)
                {
                    userMailInfo = new UserMailInfo();
                }
                return GetElements<Telement, TelementList>(session, contextType, userMailInfo, properties);
            }
            else
            {
                return MakeList<TelementList>(session, "userMailInfo");
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            TelementList list = MakeList<TelementList>(session, "userMailInfo");
            string type = contextType.ToLowerInvariant();
            if (type == "none")
            {
                UserMailInfo userMailInfo = Get<UserMailInfo>(context);
                ElementProviderUtility<Telement, TelementList>.CreateElement(session, userMailInfo, list);
            }
            return list;
        }
    }
}
