/*
 * Looks up SAP document IDs for a numeric handle typed into a text box. Page_Load renders an empty
 * panel and, on postback, HTML-encodes every text box. After that, btnSearch_Click parses the
 * handle and queries DataAccess with the "dmsDataSource" setting. It collects each component's
 * parent SAP document ID and renders the results as rows in dataPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class ArchiveQuery : ArchiveLinkUIPage
    {
        /// <summary>
        /// Shown as the only result row when the lookup returns no components.
        /// </summary>
        private const String NO_DOCUMENT_FOUND = "No Document Found.";
        /// <summary>
        /// Shown as the only result row when the lookup fails for any reason other than a
        /// non-numeric handle.
        /// </summary>
        private const String EXCEPTION_OCCURED = "An error occured while querying the SAP DocID. Please check the Diagnostics Console.";

        protected HtmlForm form1;
        protected TextBox txtHandle;
        protected Button btnSearch;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Panel dataPanel;
        protected RequiredFieldValidator RequiredFieldValidator1;

        #region Page

        protected void Page_Load(object sender, EventArgs e)
        {
            // An empty array makes RenderControl add nothing, so the panel starts blank.
            string[] sapDocIds = new string[0];

            RenderControl(sapDocIds);

            // Page_Load runs before postback event handlers, so btnSearch_Click reads the already
            // HTML-encoded text.
            if (this.Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
        }

        /// <summary>
        /// Builds a one-column table with one row per ID and appends it to dataPanel. An empty
        /// array adds no table at all.
        /// </summary>
        private void RenderControl(string[] sapDocumentIDs)
        {
            if (sapDocumentIDs.Length > 0)
            {
                var aTable = new Table();
                aTable.BorderWidth = 0;
                aTable.CellSpacing = 2;
                aTable.CellPadding = 2;
                aTable.CssClass = "bgwhite";
                
                //initialize table
                for (int i = 0; i < sapDocumentIDs.Length; i++)
                {
                    var r = new TableRow();

                    var colOBDocID = new TableCell();
                    colOBDocID.Text = sapDocumentIDs[i];
                    colOBDocID.Width = 160;
                    r.Cells.Add(colOBDocID);

                    // Rows alternate by index: 0 gets "bgdark", 1 gets "bgwhite", 2 gets "bgdark"
                    // again.
                    if (i%2 == 0)
                    {
                       r.CssClass = "bgdark"; 
                    }
                    else
                    {
                       r.CssClass = "bgwhite";
                    }
                    
                    aTable.Rows.Add(r);
                }

                aTable.GridLines = GridLines.Both;

                dataPanel.Controls.Add(aTable);
            }                                             
        }

        #endregion

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            var handle = txtHandle.Text;
            // Stays 0 when the box is empty, so the lookup then runs with handle 0.
            var searchItem = (long)0;

            var resultsString = new List<string>();            
                    
            try
            {
                if (handle.Length > 0)
                {
                    // Non-numeric text throws FormatException. A number outside the long range
                    // throws OverflowException, which lands in the general catch.
                    searchItem = Convert.ToInt64(handle);
                }

                // Instantiate the Data Access Object
                var dbAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                // Returns the component entries stored for the handle. Each entry may or may not
                // have a parent SAP document.
                DocumentComponentInfoList docComponentInfoList = dbAccess.GetDocComponentsForOnBaseId(searchItem);

                if (docComponentInfoList.Count == 0)
                {
                    resultsString.Add(NO_DOCUMENT_FOUND);
                }
                else
                {
                    foreach (DocumentComponentInfo info in docComponentInfoList.GetDocumentComponentInfoList())
                    {
                       SAPDocumentInfo parentDoc = info.GetParentDocument();
                       // Components without a parent are skipped, so a non-empty list can still
                       // produce no rows.
                       if (parentDoc != null)
                       {
                           resultsString.Add(parentDoc.SAPDocID);
                       }
                    }
                }
            }
            catch (FormatException)
            {
                dataPanel.Controls.Clear();
                RenderControl(resultsString.ToArray());                    
            }
            catch
            {
                // Any failure other than FormatException drops partial results and leaves one
                // error row.
                resultsString.Clear();
                resultsString.Add(EXCEPTION_OCCURED);
            }

            // Runs on every path and replaces the panel with the current list: IDs, the not-found
            // message, the error message, or nothing when the handle wasn't a number.
            dataPanel.Controls.Clear();
            RenderControl(resultsString.ToArray());
        }
    }
}
