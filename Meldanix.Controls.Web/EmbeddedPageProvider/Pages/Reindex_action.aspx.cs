/*
 * Runs one action chosen by the posted "action" field: reindex the document, save its keywords, or
 * release its lock. Each action sends a single server request built from posted form values.
 * Reindex records ReindexSuccess and FileTypeChanged. On failure it writes a localized error to
 * the response, and after an unexpected exception it ends the response. Keyword saving always ends
 * the response once it returns. An invalid app-server session exception raised inside an action is
 * swallowed in Page_Load.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Locking.Extensions;
using Meldanix.Applications.Web.SOA;
using Meldanix.Logging;
using System;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    using Public;

    /// <summary>
    /// Handles reindexing, keyword modification and unlocking requests for a document.
    /// </summary>
    public class Reindex_action : WebClientBase
    {
        #region Private Member Variables
        /// <summary>
        /// The sentinel -1 means "not yet read from the form". The setters replace these values
        /// after a successful reindex.
        /// </summary>
        private   long _FileTypeID         = -1;
        private   long _OriginalFileTypeID = -1;
        #endregion

        #region Event Handlers
        protected  void  Page_Load( object sender, EventArgs e )
        {
            try
            {
                // Action is lowercased and is empty when the field is missing, so an unknown or
                // absent action falls to the default branch and does nothing.
                switch ( Action )
                {
                    case "reindex":
                        Reindex();
                        break;

                    case "modifykeywords":
                        ModifyKeywords();
                        // Ends the response, so the page's normal output is not rendered for this
                        // action. The error text that ModifyKeywords may have written is then the
                        // whole body.
                        Response.End();
                        break;

                    case "unlockdocument":
                        UnlockDocument();
                        break;

                    default:
                        break;
                }
            }
            catch ( InvalidAppServerSessionException )
            {
                // If the server session is invalid, the AppServerSession class will automatically handle it
            }
        }
        #endregion

        #region Helper Methods
        private  void  Reindex()
        {
            try
            {
                IRequest request = Soa.CreateRequest( "OnBase\\Reindexing", "Reindexing\\Reindex");

                // Include Parameters used for reindexing
                request.AddParameter( "documentId", DocumentID );
                request.AddParameter( "revisionId", RevisionID );
                request.AddParameter( "fileTypeId", FileTypeID );
                request.AddParameter( "originalFileTypeId", OriginalFileTypeID );
                request.AddParameter( "documentTypeId", DocumentTypeID );
                request.AddParameter( "documentDate", DocumentDate );
                request.AddParameter( "AddDocumentToWorkflow", AddDocumentToWorkflow );
                request.AddParameter( "keywordXml", KeywordXML );
                request.AddParameter( "uuid", Uuid );
                // ParentDocumentID is -1 when "parentDocID" is absent.
                request.AddParameter( "saveMode", SaveMode );
                request.AddParameter( "parentDocId", ParentDocumentID );
                request.AddParameter( "comment", RevisionComment );

                IResponse response = MeldanixBasePage.Soa.ExecuteRequest( request );

                // Only the "success" flag is read; the failure branch then checks
                // "invalidFileType".
                ReindexSuccess = Convert.ToBoolean( response.Parameters.Values[ "success" ] );
                if ( ReindexSuccess )
                {
                    // The comparison must happen before the overwrite on the next line. For
                    // example, original 5 and new 7 set FileTypeChanged to true, and then the
                    // original becomes 7.
                    FileTypeChanged = !( OriginalFileTypeID == FileTypeID );
                    OriginalFileTypeID = FileTypeID;
                }
                else
                {
                    // A failure without the invalid-file-type flag writes nothing to the response.
                    var InvalidFileType = Convert.ToBoolean( response.Parameters.Values["invalidFileType"] );
                    if ( InvalidFileType )
                    {
                        // Invalid File Type for the Document Type have been provided, display an error message
                        Response.Write( Localize( "STR_RC_ERRORREINDEXINGDOCUMENT" ) );
                        // Logs the two ids involved so the rejected pairing can be traced.
                        ErrorViewerWriter.WriteMessage( "File Type ID: {0} is not white listed for Document Type ID: {1}", FileTypeID, DocumentTypeID );
                    }
                }
            }
            catch ( Exception ex ) when ( !( ex is InvalidAppServerSessionException ) )
            {
                // The filter lets InvalidAppServerSessionException pass up to Page_Load, which
                // swallows it. Every other exception is logged and reported here.
                ErrorViewerWriter.Write( ex );
                Response.Write( Localize( "STR_RC_ERRORREINDEXINGDOCUMENT" ) );
                // Stops the page right after the error text, so nothing else is rendered.
                Response.End();
                // NOTE: This exception could actually be an InvalidAppServerSessionException wrapped in an AppServerInvocationException
            }
        }

        /// <summary>
        /// Sends the document date, keyword XML and uuid to the save-keywords service. Nothing in
        /// the response is read.
        /// </summary>
        private  void  ModifyKeywords()
        {
            try
            {
                IRequest request = Soa.CreateRequest( "OnBase\\Client", "ViewKeywordsDlg\\SaveKeywords" );

                request.AddParameter( "documentId", DocumentID );
                request.AddParameter( "documentDate", DocumentDate );
                request.AddParameter( "keywordXml", KeywordXML );
                request.AddParameter( "uuid", Uuid );

                IResponse response = MeldanixBasePage.Soa.ExecuteRequest( request );

            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                // Escaped for a single-quoted JavaScript string.
                Response.Write(Localize("STR_RC_ERRORREQUESTEDACTION", EscapeType.ForSingleQuoteJavascript));
                // Flushing first sends the message before SuppressContent drops any remaining page
                // output.
                Response.Flush();
                Response.SuppressContent = true;
            }
        }

        /// <summary>
        /// Sends the unlock request for DocumentID. Failures are only logged and produce no
        /// response text.
        /// </summary>
        private  void  UnlockDocument()
        {
            try
            {
                // No matter if reqeust succeeds or fails try to unlock the document.
                // Any Exceptions are thrown in case the .Net ThreadPool Scheduler chooses to.
                // Setup So there is no way to tell if we had a lock to release this is up to the Unlock service.
                // This way we don't need round trips to the .Net Client
                Soa.ExecuteWithAddedUnlockRequest( DocumentID );
            }
            catch ( Exception ex )
            {
                ErrorViewerWriter.Write( ex );
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The cast to object matters. Convert.ToString of a null object returns an empty string,
        /// whereas the string overload returns null, and ToLowerInvariant would then throw.
        /// </summary>
        protected   string Action
        {
            get { return Convert.ToString( (object)Request.Form["action"] ).ToLowerInvariant(); }
        }

        /// <summary>
        /// A missing "dochandle" converts to 0, and non-numeric text throws FormatException.
        /// </summary>
        protected   long DocumentID
        {
            get { return Convert.ToInt64( Request.Form["dochandle"] ); }
        }

        private long DocumentTypeID
        {
            get { return Convert.ToInt64( Request.Form["doctype"] ); }
        }

        /// <summary>
        /// Read once from "fileTypeID" and cached unless the value is -1. Reindex assigns it
        /// through the setter.
        /// </summary>
        protected  long FileTypeID
        {
            get 
            {
                if ( _FileTypeID == -1 )
                {
                    _FileTypeID = Convert.ToInt64( Request.Form["fileTypeID"] );
                }

                return _FileTypeID; 
            }
            set { _FileTypeID = value; }
        }

        protected long OriginalFileTypeID
        {
            get
            {
                if ( _OriginalFileTypeID == -1 )
                {
                    _OriginalFileTypeID = Convert.ToInt64( Request.Form["originalFileTypeID"] );
                }

                return _OriginalFileTypeID;
            }
            set { _OriginalFileTypeID = value; }
        }

        /// <summary>
        /// False when "reindexPop" is missing or is not "true"/"false" text.
        /// </summary>
        protected  bool ReindexPop
        {
            get
            {
                if ( !( Boolean.TryParse( Request.Form["reindexPop"], out bool useReindexPop ) ) )
                {
                    useReindexPop = false;
                }

                return useReindexPop;
            }
        }

        protected   long RevisionID
        {
            get { return Convert.ToInt64( Request.Form[ "revisionID" ] ); }
        }

        /// <summary>
        /// Stays -1 only when the field is absent. A present but unparsable value becomes 0,
        /// because TryParse sets its output to 0 on failure.
        /// </summary>
        protected long ParentDocumentID
        {
            get
            {
                long parentDocumentId = -1;

                if ( Request.Form[ "parentDocID" ] != null )
                {
                    Int64.TryParse( Request.Form[ "parentDocID" ], out parentDocumentId );
                }

                return parentDocumentId;
            }

        }

        private string SaveMode { get => Convert.ToString( Request.Form[ "saveMode" ] ); }

        private string RevisionComment { get => Convert.ToString( Request.Form[ "comment" ] ); }

        /// <summary>
        /// False when "initiateWF" is absent. Present but non-boolean text throws FormatException.
        /// </summary>
        private bool AddDocumentToWorkflow
        {
            get
            {
                return Request.Form["initiateWF"] != null ? Convert.ToBoolean( Request.Form["initiateWF"] ) : false;
            }
        }

        /// <summary>
        /// A missing "docdate" makes the Contains call throw. The text is parsed with
        /// Convert.ToDateTime, which follows the current culture.
        /// </summary>
        private DateTime DocumentDate 
        {
            get 
            {
                string docDate = Request.Form[ "docdate" ];

                //replace / followed by a right-to-left mark (\u200F) with /
                if( docDate.Contains( ( "/\u200F" ) ) )
                {
                    // Removes any right-to-left mark that directly follows a slash, so the
                    // remaining text can be parsed as a date.
                    docDate = docDate.Replace( ( "/\u200F" ),( "/" ) );
                }
                

                return Convert.ToDateTime( docDate );
            }
        }

        private  string KeywordXML
        {
            get { return Convert.ToString( Request.Form[ "keyXML" ] ); }
        }
        
        private string Uuid
        {
            get { return Convert.ToString( Request.Form[ "uuid" ] ); }
        }

        /// <summary>
        /// Set only by Reindex, from the server's "success" flag.
        /// </summary>
        protected bool ReindexSuccess { get; set; }

        /// <summary>
        /// True only after a successful reindex where the posted file type differed from the
        /// original.
        /// </summary>
        protected bool FileTypeChanged { get; set; }

        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// Attaches Page_Load to the Load event before base initialization runs.
        /// </summary>
        override protected  void  OnInit( EventArgs e )
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit( e );
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private  void  InitializeComponent()
        {    
            this.Load += new System.EventHandler( this.Page_Load );
        }
        #endregion
    }
}
