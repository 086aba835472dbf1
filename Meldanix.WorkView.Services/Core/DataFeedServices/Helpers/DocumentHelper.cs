using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.OWIN.Core.Diagnostics;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    /// <summary>
    /// Reads document pages as links or inline images, and stores uploaded photos as new documents.
    /// </summary>
    public class DocumentHelper
    {
        /// <summary>
        /// Gets a document for use with a document control or document viewer
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="docHandle">The document handle</param>
        /// <param name="forFilter">True to use the filter image resize</param>
        /// <param name="imageSize">Image size for an image</param>
        /// <param name="pageIndex">Index of the page requested</param>
        /// <param name="withBase64">If true return base 64 encoded string for image pages</param>
        /// <returns>A document model for the requested doc</returns>
        internal static DocumentModel GetDocument(Meldanix.Core.Session session, string docHandle, bool forFilter = false, long? imageSize = null, long pageIndex = -1, bool withBase64 = false)
        {
            // The default is every page. A negative pageIndex, including the default -1, keeps all
            // pages.
            var pageRangeSet = Meldanix.Core.PageRangeSet.AllPages();

            if (pageIndex >= 0)
            {
                pageRangeSet = Meldanix.Core.PageRangeSet.FromSinglePage(pageIndex);
            }

            // For filters, we want a smaller (50px) image for a good view
            if (imageSize.HasValue && imageSize.Value < 10)
            {
                // Sizes below 10 are treated as unset. For a filter, 5 becomes 50. Otherwise 0
                // means no resize (null), and 1 to 9 become 800.
                if (forFilter)
                {
                    imageSize = 50;
                }
                else
                {
                    if (imageSize.Value == 0)
                    {
                        imageSize = null;
                    }
                    else
                    {
                        // Funnel to 800 px for document views
                        imageSize = 800;
                    }
                }
            }
            return getDocument(session, docHandle, imageSize, pageRangeSet, withBase64);
        }

        /// <summary>
        /// Gets a document for use with a document control or document viewer
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="docHandle">The document handle</param>
        /// <param name="imageSize">Image size for an image</param>
        /// <param name="pageRangeSet">The pages requested</param>
        /// <param name="withBase64">If true return base 64 encoded string for image pages</param>
        /// <returns>A document model for the requested doc</returns>
        private static DocumentModel getDocument(Meldanix.Core.Session session, string docHandle, long? imageSize = null, Meldanix.Core.PageRangeSet pageRangeSet = null, bool withBase64 = false)
        {
            // Callers that omit the range still get all pages.
            if (pageRangeSet == null)
            {
                pageRangeSet = Meldanix.Core.PageRangeSet.AllPages();
            }

            long instanceID = 0;

            // Simplify the ID of the doc
            if (long.TryParse(docHandle, out instanceID))
            {
                // Only a numeric handle is looked up. Anything else falls through to the not-found
                // exception at the end.
                Meldanix.Core.DocumentDataProvider dataProvider = new Meldanix.Core.DocumentDataProvider(session);

                Meldanix.Core.GetPageProperties getPageProperties = new Meldanix.Core.GetPageProperties();
                // Pages are requested in original content type. A resize is added only when a size
                // is known, and it uses the same value for width and height.
                getPageProperties.GeneralProperties.ContentType = Meldanix.Core.ContentType.Original;
                if (imageSize.HasValue)
                {
                    getPageProperties.ImageProperties.ResizeInformation = new Meldanix.Drawing.ResizeStyle(Meldanix.Drawing.ResizeMethod.Pixels, imageSize.Value, imageSize.Value);
                }

                Meldanix.Core.Document doc = null;

                // A missing document, a missing default rendition of the latest revision, and zero
                // pages all report not found.
                doc = Meldanix.Core.Document.FromID(session, instanceID);

                if (doc == null)
                {
                    throw new ResourceNotFoundException();
                }

                Meldanix.Core.Rendition rendition = doc.DefaultRenditionOfLatestRevision;

                if (rendition == null)
                {
                    throw new ResourceNotFoundException();
                }

                // The using block disposes the page list and its streams after the model is built,
                // so page streams must be fully read inside it.
                using (Meldanix.Core.PageDataList pages = dataProvider.GetPages(rendition, pageRangeSet, getPageProperties))
                {
                    Meldanix.WorkView.Services.DataFeedModels.DocumentModel documentModel = null;

                    if (pages.Count() == 0)
                    {
                        throw new ResourceNotFoundException();
                    }

                    var pagesList = new List<Meldanix.WorkView.Services.DataFeedModels.PageModel>();
                    var extensions = new List<string>();
                    if (pages == null)
                    {
                        throw new ResourceNotFoundException();
                    }

                    // Starts at -1 so the first page gets index 0 in its path.
                    long pageCount = -1;

                    foreach (var page in pages)
                    {
                        pageCount++;

                        // The stream will be used to build a base 64 encoded string
                        if (withBase64 && page.Stream != null)
                        {
                            // The stream is rewound before copying, so the whole page is encoded
                            // even if it was read earlier.
                            page.Stream.Seek(0, SeekOrigin.Begin);
                            var convString = Convert.ToBase64String(Meldanix.StreamUtils.CopyStreamToByteArray(page.Stream));
                            // The data URI always says image/jpeg, whatever the page's own
                            // extension.
                            pagesList.Add(new PageModel(string.Format("data:image/jpeg;base64,{0}", convString)));
                        }
                        else // for virtual paging, the id will be used with the item URL to produce an image path
                        {
                            // Without a size the path carries 0. GetDocument maps 0 back to no
                            // resize when the path is requested again.
                            long filterImageSize = imageSize.HasValue ? imageSize.Value : 0;

                            var path = GetPathForDocument(docHandle, filterImageSize, pageCount.ToString());

                            pagesList.Add(new PageModel(path));
                        }

                        // Extensions are collected only for pages that report one, so the list can
                        // be shorter than the page list.
                        if (!string.IsNullOrEmpty(page.GeneralProperties.Extension))
                        {
                            extensions.Add(page.GeneralProperties.Extension);
                        }
                    }

                    documentModel = new DocumentModel(doc, pagesList, extensions);

                    return documentModel;
                }
            }

            // Reached only when the handle is not a numeric id.
            throw new ResourceNotFoundException();
        }

        /// <summary>
        /// Uploads a new document with pages and document type from a document model
        /// NOTE: This creates a new document revision only, it is up to the end-user at a later time to
        /// attached the document to an object and save the object.
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="documentModel">The document container with pages and doctype information</param>
        /// <returns>The instance ID for the newly created document</returns>
        internal static long UploadDocument(Meldanix.Core.Session session, Meldanix.WorkView.Services.DataFeedModels.DocumentModel documentModel)
        {
            // Stays 0 when there is no doctype or no "data:" page, so callers can treat 0 as
            // nothing stored.
            var newDocID = 0L;

            // Pages without a "data:" URI are skipped, both here and in the loop.
            if (documentModel.DocType != 0 && documentModel.PageUrls != null &&
                    documentModel.PageUrls.Any(x => x.PhotoData != null && x.PhotoData.StartsWith("data:")))
            {
                // Build new TW document via images received
                // Create the page data
                var pages = new Meldanix.Core.PageDataList();

                // Apply rotations as the pages are created.
                var pageRotations = new Dictionary<long, Meldanix.PageRotation>();

                foreach (var image in documentModel.PageUrls.Where(x => x.PhotoData != null && x.PhotoData.StartsWith("data:")))
                {
                    var data = image.PhotoData;
                    var rotate = image.Rotate;

                    // Convert to TWAIN/TW Rotation
                    Meldanix.PageRotation pageRotation = Meldanix.PageRotation.NoRotate;

                    // The values 6, 8 and 3 follow EXIF orientation codes. Anything else,
                    // including 1, means no rotation.
                    switch (rotate)
                    {
                        case 6:
                            pageRotation = Meldanix.PageRotation.Clockwise90;
                            break;
                        case 8:
                            pageRotation = Meldanix.PageRotation.CounterClockwise90;
                            break;
                        case 3:
                            pageRotation = Meldanix.PageRotation.Rotate180;
                            break;
                        default:
                            pageRotation = Meldanix.PageRotation.NoRotate;
                            break;
                    }

                    // Extract the file type from the contents of the base64 encoded
                    // image.
                    var extension = "png";

                    if (data.StartsWith("data:"))
                    {
                        // Example: "data:image/jpeg;base64,QUJD" gives header "data:image/jpeg;",
                        // extension "jpg" and payload "QUJD". Any other image subtype is used as
                        // given, such as "gif". A header that is not image/ keeps "png".
                        var indexOfBase64 = data.IndexOf("base64,");
                        var header = data.Substring(0, indexOfBase64);
                        data = data.Substring(indexOfBase64 + 7);

                        if (header.StartsWith("data:image/") && header.EndsWith(";"))
                        {
                            // Check for specific known conversions
                            extension = header.Replace("data:image/", "").TrimEnd(new char[] { ';' });
                            if (extension == "jpeg")
                            {
                                extension = "jpg";
                            }
                        }
                    }

                    // Add the page to the list of pages for creating the new document.
                    var upl = Meldanix.Core.PageData.CreatePageDataOnBytes(Convert.FromBase64String(data), extension);
                    // Rotations are keyed by the 1-based page position: the first page added is
                    // key 1.
                    pages.Add(upl);
                    pageRotations.Add((long)pages.IndexOf(upl) + 1, pageRotation);
                }

                // Setup a provider for uploading
                var documentStorageProvider = new Meldanix.Core.StorageProvider(session);

                // Build the document properties
                var documentProperties = new Meldanix.Core.DocumentStorageProperties();

                // Because we are on mobile, we use mobile file type
                documentProperties.SystemProperties.FileType = Meldanix.Core.FileType.FromID(session.DataSourceName, Meldanix.FileTypes.Mobile);
                // The doctype is found by the model's DocType among the data source's document
                // types. The file type is always the mobile one.
                documentProperties.DocumentProperties.DocumentType = Meldanix.Core.DocumentType.GetDocumentTypes(session.DataSourceName).Find(documentModel.DocType);

                // Set rotations if any exist in populated first
                documentProperties.PageLayoutProperties.PageRotations = pageRotations;

                // Upload the document
                newDocID = documentStorageProvider.StoreNewDocument(pages, documentProperties).ID;
            }

            // Return the new DOC.
            return newDocID;
        }

        /// <summary>
        /// Gets a document model for the mobile component containing doctype and content
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="mobileComponentId">The mobile component ID</param>
        /// <param name="dottedAddress">The dotted address of the component</param>
        /// <param name="wvClass">The WV class if existing</param>
        /// <returns>Returns a document model for what to upload for OOTB</returns>
        internal static DocumentModel GetModelForAttr(Meldanix.Core.Session session, long mobileComponentId, string dottedAddress, IClass wvClass)
        {
            // Choose an upload doctype. A matching mobile component setting is used first,
            // otherwise the class default.
            DocumentModel model = null;

            if(mobileComponentId > 0)
            {
                var components = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IMobileComponentProvider>().FromMobileComponent(session.DataSourceName, mobileComponentId, false, false);

                foreach (var component in components)
                {
                    var props = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(session.DataSourceName, component.ID);

                    // The component must name this dotted address as its document item. Its
                    // operation-item property is then read as a doctype id.
                    if (props.Any(p => p.ComponentProperty == MobileComponentProperty.FilterItemDoc && p.Value == dottedAddress))
                    {
                        if(props.Any(p => p.ComponentProperty == MobileComponentProperty.FilterItemOp))
                        {
                            var docTypeId = props.First(p => p.ComponentProperty == MobileComponentProperty.FilterItemOp).Value;
                            long parsed = 0;

                            // A non-numeric doctype skips to the next component, and the search
                            // ends at the class fallback.
                            if(!long.TryParse(docTypeId, out parsed))
                                continue;

                            // Update default doctype for this filter
                            return new DocumentModel(parsed);
                        }
                        else
                        {
                            return GetModelFromClass(session, wvClass);
                        }
                    }

                }
            }

            if (model == null)
            {
                // Every path without a valid component doctype ends in the class lookup, which may
                // return null.
                return GetModelFromClass(session, wvClass);
            }

            return model;
        }

        /// <summary>
        /// Gets a document model that contains a doctype for upload
        /// </summary>
        /// <param name="session">The session to user</param>
        /// <param name="wvClass">The WV class</param>
        /// <returns>A document model with the doctype to upload with, or null if none is available</returns>
        internal static DocumentModel GetModelFromClass(Meldanix.Core.Session session, Meldanix.WorkView.IClass wvClass)
        {
            // We attempt to get a default configured doctype for the class or fall back on a standard doctype
            DocumentModel model = null;

            // Order of preference: the user's upload types for the class, then class doctype
            // associations, then the system default. The first entry is taken at each level.
            var uploadTypes = wvClass.GetUploadDocumentTypesForUser(session);

            if (uploadTypes != null && uploadTypes.Any())
            {
                // Update default doctype for this filter
                model = new DocumentModel(uploadTypes.First().DocTypeID);
            }
            else
            {
                // Determine if standard class doctypes exist
                var docTypes = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDocTypeAssociationProvider>().GetDocTypeAssociationsForClass(session.DataSourceName, wvClass.ID);

                if (docTypes != null && Meldanix.EnumerableUtils.HasItems(docTypes))
                {
                    model = new DocumentModel(docTypes[0].DocTypeID);
                }
                else
                {
                    // Determine if a standard system default doctype exists
                    var defaultDocType = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.ISystemPropertyProvider>().GetDefaultDocType(session.DataSourceName);
                    // The system default is used only if it parses, the doctype exists, and the
                    // user has Add privilege on it. Otherwise the result stays null.
                    long docTypeId = 0;

                    // Verify that the doctype exists, and that the user has privileges
                    if (Meldanix.StringUtils.IsNotNullOrEmpty(defaultDocType)  &&
                    long.TryParse(defaultDocType, out docTypeId) &&
                    Meldanix.Core.DocumentType.FromID(session, docTypeId) != null &&
                    Meldanix.Core.User.GetDocumentTypePrivileges(session, Meldanix.DocumentPrivilege.Add, docTypeId))
                    {
                        model = new DocumentModel(docTypeId);
                    }

                }
            }

            return model;
        }

        /// <summary>
        /// Gets a path for a document
        /// </summary>
        /// <param name="docHandle">The document handle</param>
        /// <param name="filterImageSize">The image size for a filter if applicable</param>
        /// <param name="pageIndex">The index of the page</param>
        /// <returns>A string path for a document or image</returns>
        internal static string GetPathForDocument(string docHandle, long filterImageSize, string pageIndex = "0")
        {
            // Example: handle "123", size 50, page "0" gives "document/handle/123/50/0".
            return string.Format("document/handle/{0}/{1}/{2}", docHandle, filterImageSize, pageIndex);
        }
    }
}
