using Meldanix.Controls.Web.DataSources;
using System;
using System.Web.UI;
using System.Web;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.RevisionRendition
{
    /// <summary>
    /// Represents a specialized DataSource class to request a list of available Document Revisions / Renditions
    /// </summary>
    public class RevisionRenditionDataSource : SoaDataSource
    {                                           
                
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RevisionRenditionDataSource()
        {
            // Provider and method name the service call; results are read from the
            // "revisionRenditionList" element of the response.
            Provider = "ONBASE\\CLIENT";
            Method = "ContextMenuActions\\GetRevisionRenditionList";

            EnsureView();

            // EnsureView may leave the view unset, so the result parameter is only assigned when
            // one exists.
            if (base.__View != null)
            {
                __View.ResultsXmlParameterName = "revisionRenditionList";
            }            
        }
       
        /// <summary>
        /// The OnLoad event is raised when the Load event is raised. Use the OnLoad event method to perform steps common to all requests, such as setting up a database query.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A docID in query string or form overrides the value kept in control state; otherwise
            // the stored one is reused.
            if (MeldanixWebUtility.QueryStringOrForm(Context.Request, "docID") != null)
            {
                DocumentID = MeldanixWebUtility.QueryStringOrForm(Context.Request, "docID");
            }

            Parameters.Add("documentID", DocumentID);
            // VersionsOnly comes only from the query string and defaults to "False" when absent.
            Parameters.Add("versionsOnly", Context.Request.QueryString["VersionsOnly"] ?? "False");
        }

        /// <summary>
        /// Gets/Sets DocumentID property
        /// </summary>
        public string DocumentID
        {
            get
            {
                // Returns null when nothing was stored or the stored value is not a string.
                return ControlState["documentId"] as string;
            }
            set
            {
                ControlState["documentId"] = value;
            }
        }        
    }
}
