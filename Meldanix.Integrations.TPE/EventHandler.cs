/*
 * Turns document events into external event rows for the ERS document types that have target URLs
 * configured. OnDocumentEvent looks up the type mappings for the event's data source in a lazily
 * built per-data-source cache. It then works out which revision and rendition the event concerns
 * and picks the rendition or renditions to report by event type. insertEvent builds one
 * externalevents record and writes it once per URL of the mapped type, subject to a granularity
 * check. The cache is shared across threads through a single lock.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.ERS.Messaging;
using static Meldanix.Core.EventManager;
using Meldanix.Core.ExternalListener;
using Meldanix.Core.PlatterManagement;
using Meldanix.Integrations.TPE.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Integrations.TPE
{
    public static class EventHandler
    {
        private static object _sync = new object();
        /// <summary>
        /// Keyed by lowercased data source name; each value maps document type ID to its ERS
        /// document type, and entries are loaded once and not refreshed here.
        /// </summary>
        private static Dictionary<String, Dictionary<long, ERSDocumentType>> _dsToDtxOaServers = new Dictionary<String, Dictionary<long, ERSDocumentType>>();

        internal static void OnDocumentEvent(Session session, Document document, DocumentEventType eventType, DocumentEventFlags flags, DocumentEventProperties properties)
        {
            Guard.VerifyArgumentNotNull(session, "Session");
            Guard.VerifyArgumentNotNull(document, "Document");

            String dsName = session.DataSourceName.ToLower();
            // Store-only operations produce no events and return before any database work.
            if (properties != null &&
                properties.StoreDocumentOptions.HasFlag(StorageOptions.StoreDocumentOnly)) { return; }
            DataAccess da = new DataAccess(dsName);

            Dictionary<long, ERSDocumentType> ersDocumentTypes = null;
            lock (_sync)
            {
                // Loading happens inside the lock so two threads seeing the same new data source
                // cannot both add it, which would make Dictionary.Add throw.
                if (!_dsToDtxOaServers.ContainsKey(dsName))
                {
                    ersDocumentTypes = new Dictionary<long, ERSDocumentType>();
                    foreach (ERSDocumentType type in da.GetDocTypeURLMappings())
                    {
                        ersDocumentTypes.Add(type.ID, type);
                    }
                    _dsToDtxOaServers.Add(dsName, ersDocumentTypes);
                }
                else
                {
                    ersDocumentTypes = _dsToDtxOaServers[dsName];
                }
            }

            ERSDocumentType ersDocType = null;
            if (ersDocumentTypes.ContainsKey(document.DocumentTypeID))
            {
                ersDocType = ersDocumentTypes[document.DocumentTypeID];
            }

            ERSDocumentType ersPrevDocType = null;
            if (eventType == DocumentEventType.DocumentTypeChanged &&
                properties != null &&
                properties.PreviousDocumentTypeID != null && 
                ersDocumentTypes.ContainsKey(properties.PreviousDocumentTypeID.Value))
            {
                ersPrevDocType = ersDocumentTypes[properties.PreviousDocumentTypeID.Value];
            }

            // Documents whose current type and, for a type change, previous type are both unmapped
            // are ignored.
            if (ersDocType == null && ersPrevDocType == null) { return; }

            long curRevNum = 0;
            long curFiletypeNum = 0;
            // Privilege checks are lifted for View and ModifyKeywords only while reading the
            // latest revision's default rendition, which gives the fallback revision and rendition
            // numbers.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                                    new List<DocumentPrivilege>
                                    {
                                        DocumentPrivilege.View,
                                        DocumentPrivilege.ModifyKeywords
                                    }))
            {
                curRevNum = document.DefaultRenditionOfLatestRevision.RevisionID;
                curFiletypeNum = document.DefaultRenditionOfLatestRevision.ID;
            }
            // Rendition-level values win over revision-level ones, and either wins over the latest
            // revision. With RenditionItemDocRevNum null and RevisionItemDocRevNum 5, curRevNum
            // becomes 5; with both null it keeps the latest revision ID. The file type is chosen
            // the same way.
            if (properties != null)
            {
                long? recProp = properties.RenditionItemDocRevNum;
                long? revProp = properties.RevisionItemDocRevNum;
                long? stRevProp = recProp != null ? recProp : revProp;
                curRevNum = stRevProp != null ? stRevProp.Value : curRevNum;

                recProp = properties.RenditionItemFileTypeNum;
                revProp = properties.RevisionItemFileTypeNum;
                long? revRecProp = recProp != null ? recProp : revProp;
                curFiletypeNum = revRecProp != null ? revRecProp.Value : curFiletypeNum;
            }

            Rendition currentRendition = null;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
            {
                // Looks up the chosen revision, then its rendition, under a View override.
                currentRendition = document.Revisions[curRevNum].Renditions[curFiletypeNum];
            }

            switch (eventType)
            {
                // A type change is reported to both the old and the new type's URLs when each has
                // any, using the same rendition.
                case DocumentEventType.DocumentTypeChanged:                    
                    if (ersPrevDocType != null && 
                        ersPrevDocType.Urls != null && 
                        ersPrevDocType.Urls.Count > 0)
                    {
                        insertEvent(session, currentRendition, ersPrevDocType, (long)eventType, (long)flags, null, null);
                    }

                    if (ersDocType != null &&
                        ersDocType.Urls != null && 
                        ersDocType.Urls.Count > 0)
                    {
                        insertEvent(session, currentRendition, ersDocType, (long)eventType, (long)flags, null, null);
                        return;
                    }
                    break;
                // These events report only the resolved rendition, and only when the current type
                // has URLs; event types not listed in this switch insert nothing.
                case DocumentEventType.DocumentCreated:
                case DocumentEventType.RevisionCreated:
                case DocumentEventType.RevisionRemoved:
                case DocumentEventType.RevisionUnremoved:
                case DocumentEventType.RevisionChecksumChanged:
                    if (ersDocType != null && 
                        ersDocType.Urls != null && 
                        ersDocType.Urls.Count > 0)
                    {
                        insertEvent(session, currentRendition, ersDocType, (long)eventType, (long)flags, null, null);

                    }
                    break;
                // Keyword changes are reported for every rendition of every revision, not just the
                // resolved one.
                case DocumentEventType.KeywordRecordsChanged:
                    if (ersDocType != null && 
                        ersDocType.Urls != null && 
                        ersDocType.Urls.Count > 0)
                    {
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
                        {
                            foreach (Revision revision in document.Revisions)
                            {
                                foreach (Rendition fl in revision.Renditions)
                                {
                                    insertEvent(session, fl, ersDocType, (long)eventType, (long)flags, null, null);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        private static void insertEvent(Session session, Rendition currentRendition, ERSDocumentType ersDT, 
                                        long eventType, long eventFlags, long? flags, long? extraInfo1)
        {
            // One record is shared by all URL inserts below; flags and extrainfo1 fall back to 0
            // when not supplied.
            externalevents ee = new externalevents()
            {
                eventsource = 7,
                usernum = session.User.ID,
                actionnum = eventType,
                subactionnum = eventFlags,
                eventdate = DataSource.GetDataSourceTime(session.DataSourceName),
                itemnum = currentRendition.DocumentID,
                revisionnum = currentRendition.RevisionID,
                filetypenum = currentRendition.ID,
                flags = flags.HasValue ? flags.Value : 0,
                extrainfo1 = extraInfo1.HasValue ? extraInfo1.Value : 0
            };

            DataAccess da = new DataAccess(session.DataSourceName);
            foreach (var url in ersDT.Urls)
            {
                // When the URL's granularity has the 1 flag set, keyword-change events are always
                // inserted, but other events only after the document has been initially
                // transferred; without that flag every event is inserted.
                if (FlagUtility.IsFlagSet(url.UrlGranularity, 1L))
                {
                    // eventType is tested as a flag set against the KeywordRecordsChanged value
                    // rather than compared for equality.
                    if (FlagUtility.IsFlagSet(eventType, (long)DocumentEventType.KeywordRecordsChanged))
                    {
                        da.InsertEvent(ee, url.ID);
                    }
                    else if (da.DocumentHasBeenInitiallyTransfered(currentRendition.Document))
                    {
                        da.InsertEvent(ee, url.ID);
                    }
                }
                else
                {
                    da.InsertEvent(ee, url.ID);
                }
            }
        }
    }
}
