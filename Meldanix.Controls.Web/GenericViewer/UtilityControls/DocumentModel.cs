/*
 * Plain data models describing a document shown in the viewer: its identifiers, types, page count,
 * display settings, revisions, keywords and collaboration counts. The current page is tracked
 * through a MonitoredProperty, so callers can tell whether it was explicitly set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldanix.Common.Core.Model;
using Meldanix.Controls.Web.GenericViewer.UtilityControls;

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls
{
    public class PageModel
    {
        public long id { get; set; }
        public long rotation { get; set; }
        public bool isOverlaid { get; set; }
        public bool isBlank { get; set; }
    }

    public class DocumentModel
    {
        public string documentToken { get; set; }

        //identifiers
        public long id { get; set; }
        public long revisionId { get; set; }
        public long maxRevisionId { get; set; }
        //type
        public long fileType { get; set; }
        public long displayType { get; set; }
        public long docTypeId { get; set; }
        public long encoding { get; set; }
        //Page Navigation
        public long numPages { get; set; }
        /// <summary>
        /// The only way to change the current page is CurrentPage.Set, which also marks it
        /// modified. The two public properties below only read this field.
        /// </summary>
        internal ImageViewer.MonitoredProperty<long> CurrentPage = new ImageViewer.MonitoredProperty<long>();

        //Viewer Display settings
        public long currentPage { get { return CurrentPage.Value; } }
        /// <summary>
        /// Lets a consumer tell an explicitly chosen page apart from the untouched default of 0.
        /// </summary>
        public bool currentPageModified { get { return CurrentPage.modified; } }

        public decimal zoomPercent { get; set; }

        public bool isOverlaid { get; set; }
        public bool lockOverlay { get; set; }
        public bool isOverlayConfigured { get; set; }

        public bool scaleToGray { get; set; }
        public ImageViewer.DocumentViewMode viewMode { get; set; }
        public List<long> blankPageIds { get; set; }

        public List<ImageViewer.RevisionRenditionModel> revisionRenditions { get; set; }
        public List<ImageViewer.AutoDisplayKeywordModel> autoDisplayKeywords { get; set; }
        public AutoDisplayKeywordLocation autoDisplayKeywordsLocation { get; set; }
        public bool collabLicensed { get; set; }
        public long threadCount { get; set; }
        public long noteCount { get; set; }

        public ImageViewer.TextSearchConfig externalSearchConfig { get; set; }
        public ImageViewer.ZoomRectangle zoomRect { get; set; }

        public string documentName { get; set; }
        public string displayName { get; set; }
        public bool revisionable { get; set; }
        public bool renditionable { get; set; }

        public bool assumeRevision { get; set; }
        public bool inverted { get; set; }

        public bool isRedactionSupportedByDocType { get; set; }
        /// <summary>
        /// The defaults are empty lists, 100% zoom, an empty zoom rectangle and search config,
        /// FitWidth view and grayscale scaling on. autoDisplayKeywords is not created here and
        /// stays null until assigned.
        /// </summary>
        public DocumentModel()
        {
            this.blankPageIds = new List<long>();
            this.revisionRenditions = new List<ImageViewer.RevisionRenditionModel>();
            this.externalSearchConfig = new ImageViewer.TextSearchConfig();
            zoomPercent = 100M;
            zoomRect = new ImageViewer.ZoomRectangle();
            viewMode = ImageViewer.DocumentViewMode.FitWidth;
            scaleToGray = true;
        }
    }
}
