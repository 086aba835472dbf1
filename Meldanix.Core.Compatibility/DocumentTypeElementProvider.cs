/*
 * Turns a request for document types into a list of document-type elements, entering either with a
 * numeric ID or with an already resolved context object. The ID overload first short-circuits a
 * zero ID, then resolves the ID into a group, a type, a document or a scan-queue type list
 * according to the lowered context type. It hands that object to the object overload, which
 * expands it into elements, mostly one per DocumentType. The "xmlstylesheets" context instead
 * returns a separate "XmlStyleSheet" list. Both overloads start from a "DocumentType" list, so
 * scan-queue requests also come back under that name.
 */
using System;
using Meldanix.Core.Batch;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Public;
using FenteLor;

namespace Meldanix.Core.Compatibility
{
    /// <summary>
    /// Serves document types, including scan-queue document types, for many context kinds. A zero
    /// ID short-circuits to all types.
    /// </summary>
    internal class DocumentTypeElementProvider : ElementProvider
    {
        #region Constants

        /// <summary>
        /// Both collection names are served by the same code. Nothing below checks which one was
        /// requested, so a "ScanQueueDocumentType" request still returns a list named
        /// "DocumentType".
        /// </summary>
        private static string[] _collections = new string[] { "DocumentType", "ScanQueueDocumentType" };
        /// <summary>
        /// The entries are matched lowercased in the switches below. "ExternalSystem" and "Catalog"
        /// have no branch, so with a non-zero ID they reach default and return an empty list.
        /// "ScanQueueDocumentType" is handled as a context although it is not listed here.
        /// </summary>
        private static string[] _contexts = new string[] { "DocumentType", "DocumentTypeGroup", "Document", "None", "", "GlobalDocumentType", "GlobalDocumentTypes", "ExternalSystem", "XmlStyleSheets", "ScanQueue", "Catalog" };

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

        /// <summary>
        /// Example: context type "document" with ID 0 returns every session type, not the type of
        /// any document. With ID 42 it loads document 42 and returns only its type. Past the zero
        /// check, "none", "" and "globaldocumenttypes" ignore the ID.
        /// </summary>
        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            // This list is returned as is by the zero-ID path, the "globaldocumenttypes" branch
            // and default. The other branches return the object overload's own list.
            TelementList list = ElementProvider.MakeList<TelementList>(session, "DocumentType");
            // A zero ID returns every session document type for any context type, so the zero
            // checks in the scan-queue branch below never run from this path.
            if(contextID == 0)
            {
                foreach (DocumentType dt in DocumentType.GetDocumentTypes(session))
                {
                    ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                }
                return list;
            }
            // Most branches throw InvalidOperationException for an unknown ID, where other
            // providers return an empty list.
            switch (contextType.ToLowerInvariant())
            {
                case "documenttypegroup":
                    {
                        DocumentTypeGroup group = DocumentTypeGroup.GetDocumentTypeGroups(session).Find(contextID);
                        if (group == null)
                        {
                            throw new InvalidOperationException("No DocumentTypeGroup for ID: " + contextID);
                        }
                        // The resolved group goes to the object overload, which lists the group's
                        // member types.
                        return GetElements<Telement, TelementList>(session, contextType, group, properties);
                    }
                case "documenttype":
                    {
                        DocumentType dt = DocumentType.GetDocumentTypes(session).Find(contextID);
                        if (dt == null)
                        {
                            throw new InvalidOperationException("No DocumentType for ID: " + contextID);
                        }
                        return GetElements<Telement, TelementList>(session, contextType, dt, properties);
                    }
                case "none":
                case "":
                    // A null context makes the object overload list all session document types, so
                    // a non-zero ID with "none" gives the same result as ID 0.
                    return GetElements<Telement, TelementList>(session, contextType, null, properties);
                case "document":
                    {
                        Document document = Document.FromID(session, contextID);
                        if(document == null)
                        {
                            throw new InvalidOperationException("No Document for ID: " + contextID);
                        }
                        // The whole Document is passed on, but the object overload adds only its
                        // DocumentType, so the result has exactly one element.
                        return GetElements<Telement, TelementList>(session, contextType, document, properties);
                    }
                case "globaldocumenttype":
                    {
                        // The global variant looks types up by data source name instead of by
                        // session, so it is not limited to the session's own list.
                        DocumentType dt = DocumentType.GetDocumentTypes(session.DataSourceName).Find(contextID);
                        if (dt == null)
                        {
                            throw new InvalidOperationException("No DocumentType for ID: " + contextID);
                        }
                        return GetElements<Telement, TelementList>(session, contextType, dt, properties);
                    }
                case "globaldocumenttypes":
                    // This branch is handled here rather than through the object overload. Each
                    // type of the data source is added without building a context object.
                    foreach (DocumentType dt in DocumentType.GetDocumentTypes(session.DataSourceName))
                    {
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                    }
                    return list;
                case "xmlstylesheets":
                    {
                        // This uses the same session lookup as "documenttype". Only the object
                        // overload tells the two apart, by returning style sheets.
                        DocumentType dt = DocumentType.GetDocumentTypes(session).Find(contextID);
                        if(dt == null)
                        {
                            throw new InvalidOperationException("No DocumentType for ID: " + contextID);
                        }
                        return GetElements<Telement, TelementList>(session, contextType, dt, properties);
                    }
                case "scanqueue":
                case "scanqueuedocumenttype":
                    {
                        ScanQueueDocumentTypeList scanQueueDocumentTypes = null;
                        if (contextID == 0)
                        {
                            scanQueueDocumentTypes = ScanQueueDocumentType.GetScanQueueDocumentTypes(session);
                        }
                        else
                        {
                            // Find may return null for an unknown queue ID. That would throw a
                            // null reference before the guard below is reached.
                            scanQueueDocumentTypes = ScanQueue.GetScanQueues(session).Find(contextID).GetScanQueueDocumentTypes(session);
                        }
                        Meldanix.Common.Guard.VerifyArgumentNotNull(scanQueueDocumentTypes, "No DocumentTypeList retrieved for ScanQueue Context: " + contextID);
                        // Both "scanqueue" and "scanqueuedocumenttype" pass a
                        // ScanQueueDocumentTypeList as the context to the object overload.
                        return GetElements<Telement, TelementList>(session, contextType, scanQueueDocumentTypes, properties);
                    }
                default:
                    break;
            }

            return list;
        }

        /// <summary>
        /// A null context lists all session document types whatever the context type, so
        /// "globaldocumenttypes" is only reached with a non-null context.
        /// </summary>
        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
        {
            TelementList list = ElementProvider.MakeList<TelementList>(session, "DocumentType");
            if (context == null)
            {
                foreach (DocumentType dt in DocumentType.GetDocumentTypes(session))
                {
                    ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                }
                return list;
            }
            switch (contextType.ToLowerInvariant())
            {
                case "documenttypegroup":
                    {
                        // For a group, every type the group reports for this session is added, in
                        // the order the group enumerates them.
                        DocumentTypeGroup group = Get<DocumentTypeGroup>(context);
                        foreach(DocumentType dt in group.GetDocumentTypes(session))
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                        }
                    }
                    break;
                case "documenttype":
                    {
                        DocumentType dt = Get<DocumentType>(context);
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                    }
                    break;
                case "none":
                case "":
                    // This branch only runs with a non-null context, because a null context
                    // returned earlier. The context object itself is then ignored.
                    foreach(DocumentType dt in DocumentType.GetDocumentTypes(session))
                    {
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                    }
                    break;
                case "document":
                    {
                        Document document = Get<Document>(context);
                        // The document's own type is added, not the document, so the element is
                        // built from a DocumentType.
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, document.DocumentType, list);
                    }
                    break;
                case "globaldocumenttype":
                    {
                        DocumentType dt = Get<DocumentType>(context);
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                    }
                    break;
                case "globaldocumenttypes":
                    // The context is not used. Any non-null object gives every document type of
                    // the data source.
                    foreach (DocumentType dt in DocumentType.GetDocumentTypes(session.DataSourceName))
                    {
                        ElementProviderUtility<Telement, TelementList>.CreateElement(session, dt, list);
                    }
                    break;
                case "xmlstylesheets":
                    {
                        DocumentType dt = Get<DocumentType>(context);
                        // Returns a separate "XmlStyleSheet" list and discards the document-type
                        // list. Elements come from the emitted builder, not from
                        // ElementProviderUtility.
                        TelementList xmlStyleSheetList = new TelementList();
                        xmlStyleSheetList.Initialize(session, "XmlStyleSheet");
                        var builder = Meldanix.Types.Emit.ElementBuilderFactory.GetElementBuilder<XmlStyleSheet>();
                        foreach (var xmlStyleSheet in dt.GetXmlStyleSheets(null))
                        {
                            // Each style sheet becomes an element through the single builder
                            // obtained before the loop.
                            xmlStyleSheetList.Add(builder.CreateElement(xmlStyleSheet));
                        }

                        return xmlStyleSheetList;
                    }
                case "scanqueue":
                    {
                        // The context may be either a prepared type list or a ScanQueue. Any other
                        // type makes the cast throw.
                        ScanQueueDocumentTypeList scanQueueDocumentTypes = context as ScanQueueDocumentTypeList ?? ((ScanQueue)context).GetScanQueueDocumentTypes(session);
                        // Each scan-queue entry contributes the DocumentType it wraps. The output
                        // therefore has one element per queue entry, not one per distinct type.
                        foreach (var sqdt in scanQueueDocumentTypes)
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, sqdt.DocumentType, list);
                        }
                    }
                    break;
                case "scanqueuedocumenttype":
                    {
                        // Unlike "scanqueue", this branch accepts only a
                        // ScanQueueDocumentTypeList. The ID overload always supplies one.
                        foreach (var sqdt in (ScanQueueDocumentTypeList)context)
                        {
                            ElementProviderUtility<Telement, TelementList>.CreateElement(session, sqdt.DocumentType, list);
                        }
                    }
                    break;
                default:
                    break;
            }
            // Context types without a branch, such as "externalsystem" or "catalog", return the
            // empty list here.
            return list;
        }

        #endregion // Protected Methods
    }

}
