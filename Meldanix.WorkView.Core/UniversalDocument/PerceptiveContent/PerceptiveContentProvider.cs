using System;
using System.Linq;
using System.Text;
using Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent.DataContracts;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Meldanix.WorkView.Fake;

namespace Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent
{
    /// <summary>
    /// Perceptive Content Server Provider
    /// </summary>
    public class PerceptiveContentProvider
    {
        /// <summary>
        /// A thin wrapper over the Perceptive Content REST endpoints. Each call is one HTTP request
        /// through pcRequests.
        /// </summary>
        private PerceptiveAPIRequest pcRequests;
        string _serverURL = "";
        string _username = "";
        string _password = "";
        public PerceptiveContentProvider(string serverURL, string user, string password)
        {
            APIUrl = serverURL;
            _serverURL = serverURL;
            _username = user;
            _password = password;
            pcRequests = new PerceptiveAPIRequest(_serverURL, _username, _password);
        }
        /// <summary>
        /// Server URL the provider was created with
        /// </summary>
        public String APIUrl { get; private set; }

        /// <summary>
        /// Nothing in this class sets DefaultViewID, so it stays null.
        /// </summary>
        public string DefaultViewID { get; private set;  }
        public DrawerList GetDrawers()
        {
            return pcRequests.RequestData<DrawerList>("/v2/drawer");
        }

        /// <summary>
        /// matchOnF2Value is ignored. This returns the same data as the single-argument overload.
        /// </summary>
        public DocumentList GetDocumentsInDrawer(string drawerId, string matchOnF2Value)
        {
            return pcRequests.RequestData<DocumentList>("/v2/drawer/"+ drawerId + "/content");
        }

        /// <summary>
        /// Gets all views for DOCUMENT type drawers
        /// </summary>
        /// <returns></returns>
        public ViewList GetDocumentViews()
        {
            return pcRequests.RequestData<ViewList>("/v1/view?category=DOCUMENT");
        }

        /// <summary>
        /// Gets all the bare details of a view by ID.
        /// </summary>
        /// <returns></returns>
        public View GetDocumentView(string ID)
        {
            return pcRequests.RequestData<View>("/v1/view/" + ID + "?category=DOCUMENT");
        }



        /// <summary>
        /// Gets a sensible default set of document items in a drawer.
        /// </summary>
        /// <param name="drawerId">String: ID of PC drawer to query</param>
        /// <returns>DocumentListDataContract : Dataset of documents</returns>
        public DocumentList GetDocumentsInDrawer(string drawerId)
        {
            return pcRequests.RequestData<DocumentList>("/v2/drawer/" + drawerId + "/content");
        }


        /// <summary>
        /// Gets a specific set of columns perview. 
        /// NOTE: The view must cover all column and field columns
        /// </summary>
        /// <param name="viewId">View to Query</param>
        /// <param name="vslText">Constraint</param>
        /// <returns></returns>
        public DocumentQueryResults GetViewDocuments(string viewId, string vslText = null)
        {
            // A null constraint is sent as the JSON literal null. Any other value is wrapped in
            // quotes without escaping, so a quote inside vslText breaks the body.
            vslText = (vslText == null) ? "null" : '"' + vslText + '"';
            string url = "/v4/view/" + viewId + "/result?category=DOCUMENT";

            string[] wvRequestedPCColumns = new string[] { //Perceptive Content column IDs requested for each document
                    ColumnConstants.DOCUMENTID_COLUMNID,
                    ColumnConstants.DOCUMENTNAME_COLUMNID,
                    ColumnConstants.CREATEDATE_COLUMNID,
                    ColumnConstants.CREATEDBY_COLUMNID,
                    ColumnConstants.MODIFIEDBY_COLUMNID,
                    ColumnConstants.MODIFIEDDATE_COLUMNID,
                    ColumnConstants.FIELD1_COLUMNID,
                    ColumnConstants.FIELD2_COLUMNID,
                    ColumnConstants.FIELD3_COLUMNID,
                    ColumnConstants.FIELD4_COLUMNID,
                    ColumnConstants.FIELD5_COLUMNID,
                    ColumnConstants.DRAWER_COLUMNID,
                    ColumnConstants.DOCTYPE_COLUMNID
            };

            // The initial capacity of 1000 only pre-sizes the buffer. The builder still grows if
            // the body gets longer.
            StringBuilder body = new StringBuilder("{\n\"vslText\": " + vslText + ", \n\"includeCPColFoundInVsl\": true,\n\"columnSelectors\": [\n", 1000);
            foreach (string column in wvRequestedPCColumns)
            {
                // Every selector is given sortOrder 0, ascending, and ends with ",\n".
                body.Append(createColumnSelectorJSON(column, sortOrder: 0, sortAscending : true));

            }
            // Removes the ",\n" after the last selector. This relies on the column array never
            // being empty.
            body.Length -= 2;
            body.Append("\n]}\n");

            var ret = pcRequests.RequestData<DocumentQueryResults>(url, body.ToString());
            // Normalize is called on every result before it is returned.
            ret.Normalize();
            return ret;
        }

        private string createColumnSelectorJSON(string pcColumnName, string endLineWith = ",\n", long sortOrder = 0, bool sortAscending = true)
        {
            // The doubled braces are literal braces in String.Format. For example, ("8", 0, true)
            // gives {"id": "8", "sortOrder": 0, "sortDirection": "ASCENDING"},\n.
            return String.Format("{{\"id\": \"{0}\", \"sortOrder\": {1}, \"sortDirection\": \"{2}\"}}{3}",
                    pcColumnName, 
                    sortOrder, 
                    sortAscending ? "ASCENDING" : "DESCENDING",
                    endLineWith);
        }

        /// <summary>
        /// Get Document with DocID
        /// </summary>
        /// <param name="docId"></param>
        /// <returns></returns>
        public Document GetDocument(string docId)
        {
            //deprecated: v6
            return pcRequests.RequestData<Document>("/v7/document/" + docId);
        }

        /// <summary>
        /// Get Document Legacy information with DocID
        /// </summary>
        /// <param name="docId"></param>
        /// <returns></returns>
        public DocumentInfo GetDocumentInfo(string docId)
        {
            //deprecated: v6
            return pcRequests.RequestData<DocumentInfo>("/v7/document/" + docId);
        }
    }
}
