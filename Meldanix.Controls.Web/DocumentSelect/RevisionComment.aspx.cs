using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Meldanix.Applications.Web;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.DocumentSelect
{
    /// <summary>
    /// Pops up a window prompting the user for a revision comment when reindexing
    /// </summary>
    public class RevisionComment : WebClientBase
    {
        #region Controls

        protected    HtmlForm     frmComment;
        protected    HtmlButton   btnOK;
        protected    HtmlButton   btnNoComment;

        #endregion

        #region Private Member Variables
        
        protected    string   strRcRevisionComment = string.Empty;
        protected    string   strRcEnterComment    = string.Empty;
        protected    string   strRcCommentRequired = string.Empty;
        protected    string   strRcCommentLengthOverLimit = string.Empty;
        protected    string   strRcOK              = string.Empty;
        protected    string   strRcNoComment       = string.Empty;
        /// <summary>
        /// Set from the query string in Page_Load. The page markup reads it to decide whether an
        /// empty comment is rejected.
        /// </summary>
        protected    bool     forceComment         = false;
        
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs when the page is loaded
        /// </summary>
        protected void Page_Load( object sender, EventArgs e )
        {
            GetCommentSettings();
            LocalizeStrings();
        }

        /// <summary>
        /// Runs before the page is rendered
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender( EventArgs e )
        {
            base.OnPreRender( e );

            // Standard script resources
            EmbedScriptResource( Meldanix.Applications.Web.ResourceType.Common );
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Gets the comment settings from the URL
        /// </summary>
        private void GetCommentSettings()
        {
	        // A missing parameter converts to false. Any value other than "true" or "false" throws
	        // FormatException.
	        forceComment = Convert.ToBoolean( Request.QueryString[ "forceComment" ] );
            if( forceComment )
            {
                // When a comment is required, the no-comment button is disabled so the dialog can
                // only close with a comment.
                btnNoComment.Disabled = true;
            }
        }

        /// <summary>
        /// Translates all of the page strings from STR codes to their localized values
        /// </summary>
        private void LocalizeStrings()
        {
            strRcRevisionComment = Localize( "STR_RC_REVISIONCOMMENT" );
            strRcEnterComment    = Localize( "STR_RC_PLEASE_ENTER_COMMENT" );
            // These two messages are shown from script, so they are escaped for single-quoted
            // JavaScript strings. The others are written as plain markup.
            strRcCommentRequired = Localize( "STR_RC_MUSTENTERCOMMENT", EscapeType.ForSingleQuoteJavascript );
            strRcCommentLengthOverLimit = Localize( "STR_RC_COMMENT_LENGTH_OVER_LIMIT", EscapeType.ForSingleQuoteJavascript );
            strRcOK              = Localize( "STR_RC_OK" );
            strRcNoComment       = Localize( "STR_RC_NOCOMMENT" );
        }

        #endregion
        
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler( this.Page_Load );
        }
        #endregion
    }
}
