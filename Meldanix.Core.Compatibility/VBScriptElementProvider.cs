/*
 * Exposes VBScript records as the "VBScript" collection, holding either one script chosen by
 * context or every script in the session's data source. The ID overload turns an ID into a loaded
 * script, or passes null for "none", and delegates to the object overload, which builds the list.
 * Context types are compared after lowercasing, so "VBScript" and "vbscript" both select a single
 * script.
 */
using Meldanix.Core.Compatibility;
using System;

namespace Meldanix.Core.Compatibility
{
    internal class VBScriptElementProvider : ElementProvider
    {
        private static string[] _collections = new string[] { "VBScript" };
        private static string[] _contexts = new string[] { "none", "VBScript" };

        internal override string[] CollectionTypes => _collections;
        internal override string[] ContextTypes => _contexts;

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            VBScript context = null;
            string type = contextType.ToLowerInvariant();
            switch (type)
            {
                case "vbscript":
                    context = VBScript.FromID(session.DataSourceName, contextID);
                    // An unknown ID throws rather than returning an empty list.
                    if (context == null)
                    {
                        throw new InvalidOperationException($"VBScript with ID: {contextID}");
                    }
                    return GetElements<Telement, TelementList>(session, contextType, context, properties);

                case "none":
                // An empty context type is treated the same as "none". No context object is
                // needed, because the object overload then lists all scripts.
                case "":
                    return GetElements<Telement, TelementList>(session, contextType, null, properties);

                default:
                    // Unsupported context types give a list with no elements added.
                    return MakeList<TelementList>(session, "VBScript");
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            TelementList list = MakeList<TelementList>(session, "VBScript");
            string type = contextType.ToLowerInvariant();
            switch (type)
            {
                case "vbscript":
                    VBScript vbScript = Get<VBScript>(context);
                    ElementProviderUtility<Telement, TelementList>.CreateElement(session, vbScript, list);
                    break;

                case "none":
                case "":
                    // Each script in the session's data source becomes one element, in the order
                    // GetVBScripts returns them.
                    foreach (VBScript vbs in VBScript.GetVBScripts(session.DataSourceName))
                    {
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, vbs, list);
                    }
                    break;
            }
            
            return list;
        }
    }
}
