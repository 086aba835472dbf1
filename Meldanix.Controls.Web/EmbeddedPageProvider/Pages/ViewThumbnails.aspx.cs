using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Types;
using Meldanix.Controls.Web.ImageCacher;
using Meldanix.Controls.Web.Thumbnails;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Logging;
using System.Collections;
using Meldanix.Common;
using Meldanix.Applications.Web;
using IParameterized = Meldanix.Public.IParameterized;
using IRequest = Meldanix.Public.IRequest;
using IResponse = Meldanix.Public.IResponse;
using IElement = Meldanix.Public.IElement;
using IElementList = Meldanix.Public.IElementList;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
	public class ViewThumbnails : WebClientBase
    {
        protected const string DOCUMENT_IDS_KEY = "documentIDs";
        
        // This is used to ensure that each Image has a unique ID that can be accessed when
        // the image cacher updates the images.
        private readonly string _thumbnailIdPrefix = null;
        private ThumbnailHitListSettings _settings = null;
        
        private long _nextThumbnailId = 1;
        private string _documentIdsCsv = null;

        /// <summary>
        /// True if the user has the privilege to print the document.
        /// </summary>
        protected bool printPrivilege = false;
        
		protected string strRcThumbnailViewer = String.Empty;
		protected string strRcThumbnailOptions = String.Empty;
		protected string strRcWaitMessage = String.Empty;
        
		protected HtmlForm ReloadForm;
		protected Table ThumbnailList;

        /// <summary>
        /// Constructor
        /// </summary>
        protected ViewThumbnails()
        {
            // The prefix is the name of the Thumbnail enum member. Client-side script finds the
            // images through it.
            _thumbnailIdPrefix = DisplaySize.Thumbnail.ToString();
        }

        /// <summary>
        /// Handles the page load, ties together all the pieces of the page
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We do not want to expose any exception message in case of failure")]
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                LocalizeStrings();

                // Check if this is a request to log print history. If not, perform the normal thumbnail viewer flow.
                if (String.IsNullOrEmpty(Request.QueryString["PrintLog"]))
                {
                    this.EmbedScriptResource(ResourceType.Jquery);
                    
                    _settings = new ThumbnailHitListSettings(Request);

                    // We should only save the settings, when the UserConfigurable Boolean is set to true.
                    if (UserConfigurable)
                    {
                        // This must run before the images are fetched, because the new sizes and
                        // caching flag decide how they are built.
                        SaveSettingsOnPostBack();
                    }
                    else
                    {
                        // Without user configuration the form for reloading settings is hidden.
                        ReloadForm.Visible = false;
                    }

                    _documentIdsCsv = Request.Form[DOCUMENT_IDS_KEY];
                    // With no posted IDs, the page renders with an empty table.
                    if (!String.IsNullOrEmpty(_documentIdsCsv))
                    {
                        var documentsInfo = GetDocumentsInformation(_documentIdsCsv);
                        if (UseCache)
                        {
                            CheckAndCacheImages(documentsInfo, _settings);
                        }
                        else
                        {
                            CheckImageRendering(documentsInfo);
                        }

                        BuildDisplay(documentsInfo);
                    }
                }
                else
                {
                    // The print-log path loads settings as well but builds no page content.
                    _settings = new ThumbnailHitListSettings(Request);
                    LogPrintHistory();

                    // Jump out of the request life cycle, so that nothing else gets loaded.
                    HttpContext.Current.ApplicationInstance.CompleteRequest();
                }
            }
            // Catch all errors and log them, if errors are not caught here, then
            // they won't get to the log and cause an ASP.NET error to be returned.
            catch (Exception ex)
            {
                // The exception is logged instead of rethrown, so the user gets the page without
                // an ASP.NET error page.
                ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
		/// Helper method to log the print history by calling LogThumbnailPrint in the PublicDocuments component.
		/// </summary>
		protected void LogPrintHistory()
		{
			// Call LogThumbnailPrint request with the doc ids
			IRequest req = Soa.CreateRequest("OnBase\\Client", "DocumentSelect\\LogThumbnailPrint");
			// The IDs for print logging come from the query string, whereas the thumbnail view
			// reads them from the posted form.
			req.AddParameter(DOCUMENT_IDS_KEY, Request.QueryString["docIDs"]);

			Soa.ExecuteRequest(req);
		}

		void LocalizeStrings()
		{
			strRcThumbnailViewer = base.Localize( "STR_RC_THUMBNAIL_VIEWER" );
			strRcThumbnailOptions = base.Localize( "STR_RC_THUMBNAIL_OPTIONS" );
			strRcWaitMessage = base.Localize( "STR_RC_RELOADING_WAIT" );
		}

        private void SaveSettingsOnPostBack()
        {
            // UserConfigurable is checked again here because the method can be called on its own.
            // A first GET never saves anything.
            if (IsPostBack && UserConfigurable)
            {
                foreach (ThumbnailHitListSettings.Setting settingName in Enum.GetValues(typeof(ThumbnailHitListSettings.Setting)))
                {
                    if (_settings.IsSettable(settingName))
                    {
                        string newValue = Request.Form[settingName.ToString()];
                        // An empty or missing form field leaves the current value of that setting
                        // unchanged.
                        if(!String.IsNullOrEmpty(newValue))
                        {
                            _settings.TrySaveSetting(settingName, newValue);
                        }
                    }
                }
                
                // When the image settings changed, we should clear out the cached images, so that
                // it doesn't keep the old images around
                if (_settings.ImageSettingsChanged)
                {
                    ThumbnailCacher.Clear(Session);
                }
            }
        }

        /// <summary>
        /// Converts the DocumentIDs CSV into the DocumentInfo object
        /// </summary>
        /// <param name="documentIDsStr">Comma separated document IDs</param>
        private IEnumerable<DocumentInfo> GetDocumentsInformation(string documentIDsStr)
        {
            // Request to GetDocumentsInfo
            IRequest req = Soa.CreateRequest("OnBase\\Client", "DocumentSelect\\GetDocumentsInfo");
            req.AddParameter(DOCUMENT_IDS_KEY, documentIDsStr);
            
            IResponse resp = Soa.ExecuteRequest(req);
            // Get the document list out of the response object.
            IElementList documentsMetaData = resp.Parameters.AccessList("documentInfo");
            List<DocumentInfo> infoList = new List<DocumentInfo>(documentsMetaData.Count);
            // We use the documentIDs requested, then get the info based off of that, so that
            // we get the documents in order.
			string[] documentIDs = documentIDsStr.Split( ',' );

			foreach (string strDocumentID in documentIDs)
            {
                // Find the document info for that ID
                IElementList docInfo = documentsMetaData.FindByProperty("id", strDocumentID);
                // Most of the time, we should be able to find a documentID, if we can't there
                // may be a permission issue.
                if (docInfo != null && docInfo.Count > 0)
                {
                    IElement docElement = docInfo[0];
                    long documentID = Convert.ToInt64(docElement.Properties["id"]);
                    string name = Convert.ToString(docElement.Properties["name"]);
                    WebControl nameControl = GetDocumentNameControl(name);
                    DocumentInfo threadInfo = null;
                    // A revision is stored only when the response carries one. Documents without
                    // it are skipped by both image paths and show the no-image text.
                    if(docElement.Properties.Contains("revision"))
                    {
                        long revision = Convert.ToInt64(docElement.Properties["revision"]);
                        threadInfo = new DocumentInfo(nameControl, documentID, name, revision);
                    }
                    else
                    {
                        threadInfo = new DocumentInfo(nameControl, documentID, name);
                    }
                    
                    infoList.Add(threadInfo);
                }
            }
            return infoList;
        }

        private WebControl GetDocumentNameControl(string docName)
        {
			Label label = new Label();
	        // The name is HTML-encoded after digit substitution and before the RTL markers are
	        // added. This way the markers are not encoded as text.
	        label.Text = DateTimeFormatUtility.AddRTLUnicodeMarkers( Server.HtmlEncode( DateTimeFormatUtility.PerformDigitSubstitution( docName ) ), true );
            return label;
        }

        /// <summary>
        /// Uses the image cacher to first see if the thumbnails already exist, in which case
        /// they are used.  But we will get the revision ID for the document from the
        /// thumbnail.  If they don't already exist, then they are fetched using the
        /// normal method.
        /// </summary>
        private void CheckAndCacheImages(IEnumerable<DocumentInfo> docsInfo, ThumbnailHitListSettings thumbnailHitListSettings)
        {
            // Used when there are documents that don't already exist in the cache, and we
            // need to go fetch the thumbnails and save them to disk.
            List<string> cachingSet = new List<string>();
            // This maps each document ID to every DocumentInfo that requested it, so that one
            // fetched image can be applied to all duplicates.
            Dictionary<long, List<DocumentInfo>> docIDsToDocInfo = new Dictionary<long, List<DocumentInfo>>();

            using (ThumbnailCacher cacher = new ThumbnailCacher(Session))
            {
                // Only check for the thumbnail cached file, because
                // there will never be revisions to preview images.
                // Check each document to see if we have already cached thumbnail
                foreach (var docInfo in docsInfo)
                {
                    // We need to get the latest revision number, because it gets
                    // embedded in the thumbnail url.  And the browser should only check
                    // the server again when the url changes.
                    if (docInfo.HasRevision)
                    {
                        long dID = docInfo.DocID;
                        // Only the thumbnail size is looked up. A cache hit means the image is not
                        // requested again, and the document is left out of the id map.
                        if (cacher.Contains(dID, docInfo.Revision, DisplaySize.Thumbnail))
                        {
                            // Since it is already cached, we can just go ahead
                            // and build the url for the thumbnail.
                            docInfo.ImageControl = GetThumbnailImageControl(dID, thumbnailHitListSettings);
                            docInfo.ImageControl.ImageUrl += "&revision=" + docInfo.Revision;
                        }
                        else
                        {
                            cachingSet.Add(Convert.ToString(dID));
                            if (docIDsToDocInfo.ContainsKey(dID))
                            {
                                docIDsToDocInfo[dID].Add(docInfo);
                            }
                            else
                            {
                                List<DocumentInfo> thisDocList = new List<DocumentInfo>();
                                thisDocList.Add(docInfo);
                                docIDsToDocInfo.Add(dID, thisDocList);
                            }
                        }
                    }
                }

                // Get images for any documents that are not already cached

                // Request to GetDocumentImages
                IRequest req = Soa.CreateRequest("OnBase\\Client", "DocumentSelect\\GetDocumentImages");
                // When every thumbnail is cached, this list is empty and an empty ID string is
                // still sent.
                req.AddParameter(DOCUMENT_IDS_KEY, String.Join(",", cachingSet.ToArray()));
                req.AddParameter("renderImages", true);
                req.AddParameter("thumbnailMaxWidth", ThumbnailMaxWidth);
                req.AddParameter("thumbnailMaxHeight", ThumbnailMaxHeight);
				// Preview sizes are sent only when previews are shown. The preview property is
				// read back further down under the same condition.
				if (ShowPreviews)
				{
					req.AddParameter("previewMaxWidth", PreviewMaxWidth);
					req.AddParameter("previewMaxHeight", PreviewMaxHeight);
				}

				// Execute the request
				IResponse resp = Soa.ExecuteRequest(req);

				// Grab the printPrivilege, and store it on the class for access when build the hit list.
				printPrivilege = Convert.ToBoolean(resp.Parameters.Values["printPrivilege"]);

				// Pull the array of images out of the response
				IElementList images = resp.Parameters.AccessList("images");
				foreach (IElement image in images)
				{
					long docID = Convert.ToInt64(image.Properties["id"]);
					long revision = Convert.ToInt64(image.Properties["revision"]);

					// Store the images to the cache
					byte[] thumbnailArray = Convert.FromBase64String(image.Properties["thumbnail"].ToString());
					cacher.CreateCachedImage(docID, revision, DisplaySize.Thumbnail, thumbnailArray);

					// The preview is cached under the same document and revision as the thumbnail.
					if (ShowPreviews)
					{
						byte[] previewArray = Convert.FromBase64String(image.Properties["preview"].ToString());
						cacher.CreateCachedImage(docID, revision, DisplaySize.Preview, previewArray);
					}

                    // Now that we have the cached files, we can create the image control
                    // and set it on all the doc infos.
                    foreach (var docInfo in docIDsToDocInfo[docID])
                    {
                        docInfo.ImageControl = GetThumbnailImageControl(docID, _settings);
                        // The revision from the response replaces the one from GetDocumentsInfo.
                        // This keeps the document info in step with the revision the thumbnail was
                        // just cached under.
                        docInfo.Revision = revision;
                        docInfo.ImageControl.ImageUrl += "&revision=" + revision;
                    }
				}
            }
        }

        private void CheckImageRendering(IEnumerable<DocumentInfo> docsInfo)
        {
            List<string> cachingSet = new List<string>();
            Dictionary<long, List<DocumentInfo>> docIDsToDocInfo = new Dictionary<long, List<DocumentInfo>>();

            foreach (var docInfo in docsInfo)
            {
                if (docInfo.HasRevision)
                {
                    long dID = docInfo.DocID;
                    {
                        cachingSet.Add(Convert.ToString(dID));
                        if (docIDsToDocInfo.ContainsKey(dID))
                        {
                            docIDsToDocInfo[dID].Add(docInfo);
                        }
                        else
                        {
                            List<DocumentInfo> thisDocList = new List<DocumentInfo>();
                            thisDocList.Add(docInfo);
                            docIDsToDocInfo.Add(dID, thisDocList);
                        }
                    }
                }
            }

            // Request to GetDocumentImages
            IRequest req = Soa.CreateRequest("OnBase\\Client", "DocumentSelect\\GetDocumentImages");
            req.AddParameter(DOCUMENT_IDS_KEY, String.Join(",", cachingSet.ToArray()));
            // No images are rendered on this path. The response is used only for the privilege
            // flag and for the list of IDs that get an image control.
            req.AddParameter("renderImages", false);

            // Execute the request
            IResponse resp = Soa.ExecuteRequest(req);

            // Grab the printPrivilege, and store it on the class for access when build the hit list.
            printPrivilege = Convert.ToBoolean(resp.Parameters.Values["printPrivilege"]);

            // Pull the array of images out of the response
            IElementList images = resp.Parameters.AccessList("images");
            foreach (IElement image in images)
            {
                long docID = Convert.ToInt64(image.Properties["id"]);
                // Create the image control and set it on all the doc infos.
                foreach (var docInfo in docIDsToDocInfo[docID])
                {
                    docInfo.ImageControl = GetThumbnailImageControl(docID, _settings);
                    docInfo.ImageControl.ImageUrl += "&revision=" + docInfo.Revision;
                }
            }
        }

        /// <summary>
        /// Builds the image control that displays the thumbnail of a document
        /// </summary>
        private Image GetThumbnailImageControl(long docID, ThumbnailHitListSettings thumbnailHitListSettings)
        {
            Image control = new Image();
            // Set the thumbnail control ID, which can later be used by the ResetThumbnail
            // javascript function
            control.ID = ThumbnailIdPrefix + _nextThumbnailId.ToString();
            _nextThumbnailId++;

            // The thumbnail size settings are sent as JSON in the query string. A change of size
            // therefore changes the URL, and the browser requests the image again instead of using
            // its own cache.
            control.ImageUrl = String.Format("{0}/ThumbnailHandler.ashx?id={1}&type={2}&OBToken={3}&ThumbnailHitList={4}",
                WebConfiguration.VirtualRoot,
                docID,
                DisplaySize.Thumbnail,
                OBTokenUrlEncoded,
                GetThumbnailSettingsJsonString(thumbnailHitListSettings));
            return control;
        }

        private void BuildDisplay(IEnumerable<DocumentInfo> docsInfo)
        {
            foreach (var docInfo in docsInfo)
            {
                // Grab the row that we are currently working on.
                TableRow currentRow = GetCurrentRow();

                // Create the cell for the current document
                TableCell documentCell = CreateDocumentCell();
			    currentRow.Cells.Add(documentCell);

                // Setup the panel that will hold the thumbnail
                Panel thumbnailPanel = GetThumbnailPanel(docInfo.Name, docInfo.DocID);
				thumbnailPanel.Controls.Add(GetNameControl(docInfo.NameControl));
                thumbnailPanel.Controls.Add(GetImageControl(docInfo.ImageControl));

			    documentCell.Controls.Add(thumbnailPanel);
			}
        }

        /// <summary>
        /// Gets the row that we should be adding the document cell to.
        /// </summary>
        private TableRow GetCurrentRow()
        {
            // No rows, so We need to create one, for the first cell
            if (ThumbnailList.Rows.Count == 0)
            {
                // The first call creates the first row, so the lookup of the last row below always
                // finds one.
                ThumbnailList.Rows.Add(new TableRow());
            }

            // Select the last row in the table
            int rowIndex = ThumbnailList.Rows.Count - 1;
            TableRow currentRow = ThumbnailList.Rows[rowIndex];

            // The current row is actually full, so we need to create a
            // new one.
            if (currentRow.Cells.Count == ColumnCount)
            {
                currentRow = new TableRow();
                ThumbnailList.Rows.Add(currentRow);
            }

            return currentRow;
        }

        private TableCell CreateDocumentCell()
        {
            // create the cell to put the document into
			TableCell documentCell = new TableCell();

            documentCell.CssClass = "outerCell";
            return documentCell;
        }
        private Panel GetThumbnailPanel(string docName, long docID)
        {
            // Setup the panel that will hold the thumbnail
            Panel thumbnailPanel = new Panel();

            thumbnailPanel.CssClass = "panel";
			
			// Backslashes are doubled before quotes are escaped, so the name stays inside the
			// single-quoted JavaScript literal. Reversing the order would double the backslash
			// added for each quote. For example, O'Brien\x becomes O\'Brien\\x.
			var trimmedDocName = docName.Replace("\\", "\\\\").Replace("'", "\\'");
			
            thumbnailPanel.Attributes["onclick"] =
                String.Format("DisplayDocument({0}, '{1}');", docID, trimmedDocName);
            return thumbnailPanel;
        }

        private Panel GetImageControl(Image imageControl)
        {
            Panel thumbnailPanel = new Panel();
            // The class is appended with += to an empty CssClass, which gives just
            // "thumbnailImage".
            thumbnailPanel.CssClass += "thumbnailImage";

            // A null control means no image was assigned, for example a document without a
            // revision. The localized no-image text is shown instead.
            if (imageControl != null)
            {
                imageControl.CssClass = "thumbnail";
                imageControl.BorderWidth = new Unit(1);

                thumbnailPanel.Controls.Add(imageControl);
            }
            else
            {
                Label noImageText = new Label();
                noImageText.Text = Localize( "STR_RC_NO_IMAGE_AVAILABLE" );
                noImageText.CssClass = "noThumbnail";

                thumbnailPanel.Controls.Add(noImageText);
            }

            return thumbnailPanel;
        }

        private Label GetNameControl(WebControl NameControl)
        {
            // The cast succeeds only because GetDocumentNameControl always builds a Label.
            Label Name = (Label)NameControl;
            Name.CssClass = "thumbnailText u-textUnselectable u-textTruncate panelTitle";
            return Name;
        }


        /// <summary>
        /// Returns the Thumbnail Hit List Settings in JSON string for making request to ThumbnailHit Handler.
        /// </summary>
        private string GetThumbnailSettingsJsonString(ThumbnailHitListSettings thumbnailHitListSettings)
        {
            var jsonObject = new { 
                thMW = thumbnailHitListSettings.ThumbnailMaxWidth, 
                thMH = thumbnailHitListSettings.ThumbnailMaxHeight
            };
            return Newtonsoft.Json.JsonConvert.SerializeObject(jsonObject);
        }
        private long ColumnCount
        {
            get { return _settings.Columns; }
        }
        private bool UseCache
        {
            get { return _settings.AllowCaching; }
        }
        private long ThumbnailMaxWidth
        {
            get { return _settings.ThumbnailMaxWidth; }
        }
        private long ThumbnailMaxHeight
        {
            get { return _settings.ThumbnailMaxHeight; }
        }

        // Although this is just a math operation, I would have loved to set this in
        // the code behind for cleanliness.  But the string is being output with a '+'
        // sign already in the string:
        // ThumbnailPanelHeight = "<%=ThumbnailMaxHeight + 60 %>" will output a
        // javascript integer with a + sign included.
        protected long ThumbnailPanelHeight
        {
            // The extra 60 is added to the thumbnail height to give the panel height. For example,
            // a thumbnail height of 100 gives 160.
            get { return ThumbnailMaxHeight + 60; }
        }

		protected long PreviewMaxWidth
		{
			get { return _settings.PreviewMaxWidth; }
		}

		protected long PreviewMaxHeight
		{
			get { return _settings.PreviewMaxHeight; }
		}
        
        protected string ThumbnailIdPrefix
        {
            get { return _thumbnailIdPrefix; }
        }

        /// <summary>
        /// If UserConfigurable = false, then the ThumbnailHitListSettings should be set
        /// to defaults, for that means that the class is not initialized, which can
        /// be checked in this property.
        /// </summary>
        protected bool UserConfigurable 
        {
            get 
            {
                if (_settings != null) 
                {
                    return _settings.UserConfigurable;
                }
                else 
                {
                    return false;
                }
            }
        }

        protected bool ShowPreviews
        {
            get
            {
                if(_settings != null) 
                {
                    return _settings.ShowPreviews;
                }
                else 
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the _documentIdsCsv, encoded for an HTML attribute
        /// </summary>
        protected string DocumentIdsCsv
        {
            // This encodes for an HTML attribute. A null value yields null.
            get { return HttpUtility.HtmlAttributeEncode(_documentIdsCsv); }
        }

        /// <summary>
        /// Gets the _documentIdsCsv, encoded for a URL
        /// </summary>
        protected string DocumentIdsCsvUrl
        {
            // HttpUtility.UrlEncode returns a utf-8 encoded url
            get { return HttpUtility.UrlEncode(_documentIdsCsv); }
        }

        protected override void OnInit(EventArgs e)
        {
            // Page_Load is attached here before base.OnInit runs, so it fires on the Load event.
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// A small, private class for holding document info while a variety of tasks are performed.
        /// </summary>
        private class DocumentInfo
        {
            internal DocumentInfo(WebControl nameControl, long docID, string name, long revision)
            {
                _nameControl = nameControl;
                _docID = docID;
                _name = name;
                _revision = revision;
                _imageControl = null;
            }
            internal DocumentInfo(WebControl nameControl, long docID, string name)
            {
                _nameControl = nameControl;
                _docID = docID;
                _name = name;
                _revision = null;
                _imageControl = null;
            }

            private readonly WebControl _nameControl;
            private readonly long _docID;
            private readonly string _name;
            /// <summary>
            /// A null revision marks a document the server returned without a revision.
            /// </summary>
            private long? _revision;
            private Image _imageControl;

            internal Image ImageControl
            {
                get
                {
                    return _imageControl;
                }
                set
                {
                    // The image can be assigned only once, and a second assignment throws. Each
                    // DocumentInfo must therefore be reached by at most one image path.
                    if (_imageControl == null)
                    {
                        _imageControl = value;
                    }
                    else
                    {
                        throw new InvalidOperationException("the image should not be set more than once");
                    }
                }
            }
            internal WebControl NameControl
            {
                get { return _nameControl; }
            }
            internal long DocID
            {
                get { return _docID; }
            }
            internal string Name
            {
                get { return _name; }
            }
            internal bool HasRevision
            {
                get { return _revision != null; }
            }
            internal long Revision
            {
                // The cast throws when there is no revision, so check HasRevision first.
                get { return (long)_revision; }
                set { _revision = value; }
            }
        }
    }
}
