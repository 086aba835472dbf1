/*
 * Fetches one page of a document's latest revision as a PNG image and returns it either as content
 * or as a preview. Both public methods share getImageContent, which resolves the document,
 * revision and default rendition, then renders the requested page and counts the pages. Lookup
 * failures and missing renditions yield a null result, while a page render failure raises
 * InvalidContentPartException. The work runs synchronously on the caller's thread and is wrapped
 * in a completed Task.
 */
using Meldanix.Core;
using Meldanix.IO;
using Meldanix.Logging;
using Meldanix.ResponsiveApps.Services.Exceptions;
using Meldanix.ResponsiveApps.Services.Models;
using Meldanix.ResponsiveApps.Services.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;


namespace Meldanix.ResponsiveApps.Services.Core.Services
{
    internal class ContentService : IContentService
    {
        private static readonly ContextualTraceLogWriter Logger = new ContextualTraceLogWriter(category: "AppServerOwinPipeline", context: nameof(ContentService));
        
        private readonly IImageContentService _imageContentService;
        private readonly Meldanix.IDocumentService _docService;
        
        
        /// <summary>
        /// Both dependencies are required; a null one throws ArgumentNullException at construction.
        /// </summary>
        public ContentService(IImageContentService imageContentService, Meldanix.IDocumentService docService)
        {
            if (imageContentService == null) throw new ArgumentNullException(nameof(imageContentService));
            if (docService == null) throw new ArgumentNullException(nameof(docService));

            _imageContentService = imageContentService;
            _docService = docService;
        }

        /// <summary>
        /// Carries the rendered page stream and the rendition's total page count from
        /// getImageContent to the public methods.
        /// </summary>
        private class Content
        {
            public ImageContentStream ImageContent { get; set; }
            public long PageCount { get; set; }
        }
        
        /// <summary>
        /// The returned model holds the open page stream, so the caller owns it and must dispose
        /// it; MediaType matches the PNG format requested when rendering.
        /// </summary>
        public Task<ContentModel> GetContentAsync(string documentId, IEnumerable<string> acceptTypes, long? part)
        {
            Logger.WriteInfo("Getting content " + documentId);
            var content = getImageContent(documentId, acceptTypes, part);
            if (content == null)
            {
                return Task.FromResult<ContentModel>(null);
            }

            return Task.FromResult(new ContentModel()
            {
                Stream = content.ImageContent,
                MediaType = "image/png",
                Parts = content.PageCount
            });
        }

        public Task<ContentPreviewModel> GetContentPreviewAsync(string documentId, IEnumerable<string> acceptTypes, long? part)
        {
            Logger.WriteInfo("Getting content preview " + documentId);
            var content = getImageContent(documentId, acceptTypes, part);
            if (content == null)
            {
                return Task.FromResult<ContentPreviewModel>(null);
            }

            var contentModel = new ContentPreviewModel()
            {
                MediaType = "image/png",
                Parts = content.PageCount
            };
            // Length is read only when the stream reports it can seek; otherwise ContentLength
            // stays unset.
            if (content?.ImageContent?.CanSeek == true)
            {
                contentModel.ContentLength = content.ImageContent.Length;
            }
            // A preview reports only size and page count, so the stream is disposed here rather
            // than returned.
            content.ImageContent?.Dispose();

            return Task.FromResult(contentModel);
        }
        
        private Content getImageContent(string documentId, IEnumerable<string> acceptTypes, long? part)
        {
            Logger.WriteInfo("Getting content " + documentId);
            IRendition rendition = null;
            Meldanix.IO.ImageContentStream imageContentStream = null;
            long pageCount = 0;
            
            try
            {
                // An id that is not numeric or is out of range throws here and, like any lookup
                // failure, is logged and turned into a null result.
                var docId = long.Parse(documentId);
                var doc = _docService.GetDocument(docId);
                // Only the latest revision's default rendition is used.
                rendition = _docService.GetRevision(docId, doc.LatestRevisionID).DefaultRendition;
            }
            catch (Exception ex)
            {
                Logger.WriteError("Error getting content " + documentId + ": " + ex.Message);
                return null;
            }
            
            if (rendition == null)
            {
                Logger.WriteDebug("No content " + documentId);
                return null;
            }
            
            // A missing, zero or negative page number falls back to the first page: part 0 or -2
            // becomes 1, while part 3 stays 3.
            if (!part.HasValue || part <= 0)
            {
                part = 1;
            }
            
            if (part > 0)
            {
                Logger.WriteInfo($"Getting content page {part.Value} for {documentId}");
                try
                {
                    // A page image that the browser shows.
                    imageContentStream = _imageContentService.GetImageContent(rendition, part.Value, ConversionFormat.PNG);
                    // The page count comes from the rendition, not from the page requested, so the
                    // client learns how many parts it can ask for.
                    pageCount = _imageContentService.GetPageCount(rendition);
                }
                catch (Exception ex)
                {
                    // Unlike lookup failures, render failures are not swallowed. They are thrown
                    // directly by the public call, not stored in a returned task, and carry the
                    // page and document id.
                    throw new InvalidContentPartException($"Could not get page {part.Value} of document {documentId}", ex);
                }
            }
            
            Logger.WriteDebug("Found content " + documentId);
            return new Content()
            {
                ImageContent = imageContentStream,
                PageCount = pageCount
            };
        }
    }
}
