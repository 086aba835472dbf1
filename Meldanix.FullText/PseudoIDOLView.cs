/*
 * Serves highlighting and hit-page lookups for a single document, identified by an ID string built
 * once in the constructor. The constructor also picks, once, whether calls go to a remote router
 * or to a local engine and module. Highlight and GetPagesWithHits build the same request from the
 * caller's parameters and the stored identifier, then send it down that chosen path. Page
 * rendering is served only through Highlight.
 */
using Meldanix.Common.Core.IDOL;
using Meldanix.Core;
using Meldanix.Core.IDOL;
using Meldanix.Drawing;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace Meldanix.FullText
{
    /// <summary>
    /// Adapts the legacy document view to full-text highlighting, running locally or through the
    /// remote router chosen by configuration.
    /// </summary>
    public class PseudoIDOLView : ICompatibilityView
    {
        #region Private Members

        private Session _session;
        private Stopwatch _watch;

        /// <summary>
        /// Set once in the constructor; its ID backs DocumentID and its string form becomes
        /// FullTextUID in every request.
        /// </summary>
        private ContentIndexIdentifier _identifier;

        /// <summary>
        /// Only one of _serverList and _module is created, as picked by _useRemoteFullTextServer;
        /// the other stays null, so the flag must be checked before either is used.
        /// </summary>
        private FullTextRouter _serverList = null;

        private FullTextModule _module;

        private bool _useRemoteFullTextServer = false;
        #endregion
        #region Indexer

        public PseudoIDOLView(Session session, string autID, IntegrationFlags flags)
        {
            _session = session;

            // Only the first comma-separated part of autID is parsed as the document ID; the full
            // autID is embedded in the identifier.
            Document document = Document.FromID(session, Convert.ToInt64(autID.Split(new char[] { ',' })[0]));
            // Convert.ToInt64 throws if the first comma-separated part of autID is not numeric,
            // before any identifier is built.
            if (flags.HasFlag(IntegrationFlags.Thumbnail))
            {
                // The identifier reads type-documentTypeID:autID,0; the thumbnail flag picks
                // ImageFolder, otherwise Document.
                _identifier = string.Concat((int)ContentIndexIdentifier.ContentIndexIdentifierType.ImageFolder, "-", document.DocumentTypeID, ":", autID, ",0").ToIdentifier();
            }
            else
            {
                _identifier = string.Concat((int)ContentIndexIdentifier.ContentIndexIdentifierType.Document, "-", document.DocumentTypeID, ":", autID, ",0").ToIdentifier();
            }
            // Only the key's presence is tested, so any value, even "false" or empty, selects the
            // remote router.
            _useRemoteFullTextServer = (ConfigurationManager.AppSettings["useRemoteFTServer"] != null);
            if (_useRemoteFullTextServer)
            {
                this._serverList = new FullTextRouter(_session.DataSourceName);
            }
            else
            {
                var dataAccessProvider = new DataAccessProvider(session.DataSourceName);
                // One engine instance is shared by the repository and the module, and it writes
                // temporary files under the common temp directory.
                var fullTextEngine = new dtSearchEngine(dataAccessProvider, Meldanix.Common.TempFileStorage.TempDirectory);
                _module = new FullTextModule(new FullTextRepository(fullTextEngine, dataAccessProvider), fullTextEngine);
            }
            _watch = new Stopwatch();
        }

        public long DocumentID
        {
            // Read from the parsed identifier, not from the Document loaded in the constructor.
            get { return _identifier.ID; }
        }

        public Meldanix.Common.Core.IDOL.HighlightResult Highlight(HighlightParameters parameters)
        {
            // Built the same way as in GetPagesWithHits; a change to one request should be matched
            // in the other.
            Models.CompatibilityHighlightRequest request = new Models.CompatibilityHighlightRequest();
            request.FullTextSearchString = parameters.ViewText;
            request.FullTextUID = _identifier.ToString();
            request.CurrentPage = parameters.RequestedPage;
            request.Navigation = parameters.Navigation;
            if (_useRemoteFullTextServer)
            {
                // The remote router also gets the identifier object, while the local module gets
                // only the request.
                return this._serverList.ExecuteHighlight(_session, request, _identifier);
            }
            // Local highlighting runs under impersonation; the remote path does not.
            using (Meldanix.Impersonation.WindowsIdentityImpersonationHelper.Create().Impersonate())
            {
                var result = _module.HitHighlight(_session, request);
                // Bounded-box results are rendered as jpg images; every other display type as
                // html.
                string renditionType = result.DisplayType == Meldanix.DisplayType.BoundBoxAutn ? "jpg" : "html";
                return new Meldanix.Common.Core.IDOL.HighlightResult
                {
                    Display = result.DisplayType,
                    FirstPageWithHit = result.FirstPageWithHit,
                    LastPageWithHit = result.LastPageWithHit,
                    TotalPages = result.TotalPages,
                    TotalPagesWithHits = result.TotalPagesWithHits,
                    ResultingPage = result.RenderedPage,
                    PageData = Core.PageData.CreatePageDataOnBytes(result.RenderedFile, renditionType),
                };
            }
        }

        public Meldanix.Common.Core.IDOL.StreamedResponse GetHighlightedPage(Rendition rend, long page, List<IImageModification> highlights)
        {
            // Highlight already returns the rendered page data, so this entry point throws on
            // every call.
            throw new NotImplementedException("Call Highlight");
        }

        public List<int> GetPagesWithHits(HighlightParameters parameters)
        {
            Models.CompatibilityHighlightRequest request = new Models.CompatibilityHighlightRequest();
            request.FullTextSearchString = parameters.ViewText;
            request.FullTextUID = _identifier.ToString();
            request.CurrentPage = parameters.RequestedPage;
            request.Navigation = parameters.Navigation;
            if (_useRemoteFullTextServer)
            {
                return this._serverList.ExecuteGetPagesWithHits(_session, request, _identifier);
            }
            using (Meldanix.Impersonation.WindowsIdentityImpersonationHelper.Create().Impersonate())
            {
                // Only the page list of the module's result reaches the caller.
                return _module.GetPagesWithHits(_session, request).Pages;
            }
        }

        #endregion
    }
}
