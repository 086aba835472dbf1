/*
 * Lists every document type group of the session as elements, but only when the lowered context
 * type is empty or matches GlobalConstants.ContextNone. The ID overload checks the context type
 * and forwards a null context to the object overload, which does the actual enumeration. Any other
 * context type gives an empty list from either entry point.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;

namespace Meldanix.Core.Compatibility
{
    /// <summary>
    /// Lists all document type groups. Only the empty and "none" contexts produce elements.
    /// </summary>
    internal class DocumentTypeGroupElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "DocumentTypeGroup" };
        private static string[] _contexts = new string[] { "", "None" };

        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get {
                return _collections;
            }
        }

        internal override string[] ContextTypes
        {
            get {
                return _contexts;
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            switch (contextType.ToLowerInvariant())
            {
                case "":
                // This label assumes GlobalConstants.ContextNone is lowercase. Otherwise the
                // lowered input could never match it.
                case GlobalConstants.ContextNone:
                    return GetElements<Telement, TelementList>(session, contextType, null, properties);
            }

            // Other context types give an empty "DocumentTypeGroup" list. The ID is never used.
            return ElementProvider.MakeList<TelementList>(session, "DocumentTypeGroup");
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            var list = ElementProvider.MakeList<TelementList>(session, "DocumentTypeGroup");
            switch (contextType.ToLowerInvariant())
            {
                case "":
                // C# rejects duplicate case labels, so ContextNone must be a non-empty constant
                // for this switch to compile. The context argument is ignored in this branch.
                case GlobalConstants.ContextNone:
                    {
                        // Each group enumerated becomes one element, in enumeration order. A
                        // session with no groups yields an empty list.
                        foreach (DocumentTypeGroup dtGroup in DocumentTypeGroup.GetDocumentTypeGroups(session))
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, dtGroup, list);
                        }
                    }
                    break;
            }

            return list;
        }

        #endregion // Protected Methods
    }
}
