/*
 * Holds two sync helpers. GetDisplayTypeString maps a display type, file extension and file type
 * to a label string. GetIconDocumentInfo turns an icon document into disconnected page objects
 * followed by the document's own data object, running page retrieval under a temporary override of
 * the open and read-revision privilege checks.
 */
using Meldanix.Common.Core;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Logging;
using Meldanix.WorkView;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using Meldanix.Core.Briefcase.Sync;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Core.Briefcase.Sync.SyncTypeProcessors;

namespace Meldanix.Core.Briefcase.Sync
{
    internal static class Utility
    {

        /// <summary>
        /// Only the four Word formats listed count as Office; other file types fall through to
        /// false.
        /// </summary>
        static bool isOfficeDocument(Meldanix.Core.FileType filetype)
        {
            switch (filetype.FileTypeID)
            {
                case Meldanix.FileTypes.Doc:
                case Meldanix.FileTypes.DocTemplate:
                case Meldanix.FileTypes.DocX:
                case Meldanix.FileTypes.DocxTemplate:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For PcFile and Wav, the extension is checked before the file type. For example,
        /// "clip.MP4" matches mp4 case-insensitively and returns Media even when its file type is
        /// Doc; otherwise the order is Office, then PDF, then OLE. Matching is by suffix only, and
        /// any display type not listed returns Unsupported.
        /// </summary>
        public static string GetDisplayTypeString(this Meldanix.DisplayType displayType, string extension, Meldanix.Core.FileType fileType)
        {
            switch (displayType)
            {
                default:
                    return "Unsupported";
                case DisplayType.Tiff:
                case DisplayType.Jpeg:
                    return "Image";
                case DisplayType.PlainText:
                case DisplayType.FilteredPlainText:
                    return "Custom";
                case DisplayType.Eform:
                case DisplayType.VirtualEform:
                    return "EForm";
                case DisplayType.PcFile:
                case DisplayType.Wav:
                    if (extension.EndsWith("avi", StringComparison.InvariantCultureIgnoreCase)
                        || extension.EndsWith("mpg", StringComparison.InvariantCultureIgnoreCase)
                        || extension.EndsWith("mp4", StringComparison.InvariantCultureIgnoreCase)
                        || extension.EndsWith("mp3", StringComparison.InvariantCultureIgnoreCase)
                        || extension.EndsWith("wmv", StringComparison.InvariantCultureIgnoreCase)
                        || extension.EndsWith("wav", StringComparison.InvariantCultureIgnoreCase)
                        || extension.EndsWith("mov", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return "Media";
                    }
                    else if (isOfficeDocument(fileType))
                    {
                        return "Office";
                    }
                    else if (fileType.FileTypeID == FileTypes.PDF)
                    {
                        return "PDF";
                    }
                    else
                    {
                        return "OLE";
                    }

                case DisplayType.UnityForm:
                    return "UnityForm";
                case DisplayType.ZippedHtml:
                    return "ZippedHtmlArchive";
            }
        }

        public static IEnumerable<Meldanix.Disconnected.Core.DisconnectedObject> GetIconDocumentInfo(this Meldanix.Core.Document document,
           Meldanix.Core.Session session, SyncTypeProcessorFactory factory)
        {
            if (document == null)
            {
                yield break;
            }

            // Uses the same loaded-object cache check as LoadDependencies, so nothing is emitted
            // for a document the factory does not accept.
            if (factory.AddToLoadedObjectCache(document))
            {
                // Because this method is an iterator, the override stays in force across each
                // yielded page. It ends when enumeration leaves the using block or the caller
                // disposes the enumerator.
                using (IDisposable b = session.Security.OverrideDocumentTypePrivilegeChecks(new List<Meldanix.DocumentPrivilege>()
                {
                    Meldanix.DocumentPrivilege.OpenDocument,
                    Meldanix.DocumentPrivilege.ReadRevision
                }))
                {
                    // With no field application at hand, the page quality is the one set for ID -1,
                    // as the factory reads it when a query has none.
                    long quality = Convert.ToInt64(FieldApplicationSetting.GetSetting(session, -1,
                        FieldApplicationSettingType.PageQuality.ToString()).GetValue());
                    foreach(Meldanix.Core.DocumentPage page in document.DefaultRenditionOfLatestRevision.Pages)
                    {
                        // Pages come from the default rendition of the latest revision and use the
                        // quality read above.
                        yield return page.MakeDisconnected(session, factory, quality);
                    }
                }

                // The document's own data object comes after its pages and is tagged with the
                // Document remote type.
                Meldanix.Disconnected.Core.Data.Obsolete.DocumentDataObject iconDataObject = document.MakeDisconnected(0, session: session);
                iconDataObject.RemoteType = RemoteType.Document;
                yield return iconDataObject;
            }
        }
    }
}
