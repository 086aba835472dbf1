/*
 * Lists the external systems registered for the session's data source as "ExternalSystem"
 * elements, but only for an empty or ContextNone context type. The ID overload forwards with a
 * null context, and the object overload never reads its context argument.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Common.Core;

namespace Meldanix.Core.Compatibility
{
    /// <summary>
    /// Lists the external systems of the session's data source.
    /// </summary>
    internal class ExternalSystemElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "externalsystem" };
        private static string[] _contexts = new string[] { GlobalConstants.ContextNone, "" };

        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get
            {
                return _collections;
            }
        }

        internal override string[] ContextTypes
        {
            get
            {
                return _contexts;
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            // The ID is dropped, so no single system can be selected. A context type other than
            // empty or "none" yields an empty list.
            return GetElements<Telement, TelementList>(session, contextType, null, properties);
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            // The list is built directly with new and Initialize. The element name is
            // "ExternalSystem" even though the collection is registered lowercased.
            var list = new TelementList();
            list.Initialize(session, "ExternalSystem");

            switch (contextType.ToLowerInvariant())
            {
                // The input is lowercased, so this label matches only if ContextNone is itself
                // lowercase.
                case GlobalConstants.ContextNone:
                case "":
                    {
                        // The manager is looked up by the data source name, not by the session
                        // itself.
                        foreach (ExternalSystem externalSystem in ExternalSystemManager.GetExternalSystemManager(session.DataSourceName).ExternalSystems)
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, externalSystem, list);
                        }
                    }
                    break;
            }

            return list;
        }

        #endregion
    }
}
