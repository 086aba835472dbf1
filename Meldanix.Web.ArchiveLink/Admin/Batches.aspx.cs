/*
 * Lists pending barcode batches, each with a Remove button. A button's client script writes its
 * batch number into a hidden field and asks for confirmation before the form posts back. On the
 * postback, Page_Load reads that field and removes the batch through BapiWorker. It then always
 * rebuilds the list. renderControl borrows a session from the pool, loads the batch list, writes a
 * heading and builds the table. It returns the session in its finally block.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class Batches : ArchiveLinkUIPage
    {
        protected HtmlForm Form1;
        protected Panel dataPanel;

        #region Page
        protected void Page_Load(object sender, EventArgs e)
        {
            // Holds the batch number written by a Remove button's script. It is null when the
            // request has no such form field.
            string action = Request.Form[this.UniqueID + "_buttonClicked"];
            if (action != null)
            {
                lock (this)
                {
                    remove(Convert.ToInt64(action));
                }
            }
            
            // Rendering comes after removal, so the rebuilt list no longer shows the removed
            // batch.
            renderControl(true);
        }

        private void renderControl(bool postback)
        {
            Meldanix.Core.Session aSession = null;
            // Pool obtained through the ArchiveLink service agent for the current SAP
            // configuration; the session taken from it must be released in the finally block.
            Pool<Meldanix.Core.Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
            try
            {
                // Assigned inside the try, so the finally releases it only when it was actually
                // acquired.
                aSession = pool.Acquire();
                BapiRequestBatchList iBatchList = new DataAccess(aSession).GetBAPIBatches();

                string title = "<DIV class='headingBlackBold' style=\"DISPLAY: inline; Z-INDEX: 108; LEFT: 8px; WIDTH: 304px; POSITION: absolute; TOP: 8px; HEIGHT: 40px\" ms_positioning=\"FlowLayout\"><P>Pending Barcode Batches:</P></DIV>";
                // Written straight to the response stream during load, so it comes before the
                // page's rendered markup.
                Response.Write(title);

                var aTable = new System.Web.UI.WebControls.Table();
                aTable.CssClass = "bgwhite";
                aTable.BorderWidth = 0;
                aTable.CellSpacing = 2;
                aTable.CellPadding = 2;

                // Header row with the two column titles; data rows follow in list order.
                var tr = new System.Web.UI.WebControls.TableRow();
                tr.CssClass = "bgmedium";

                System.Web.UI.WebControls.TableCell tc = new System.Web.UI.WebControls.TableCell();
                tc.Text = "Batch Name";
                tc.Font.Bold = true;
                tc.Width = 200;
                tr.Cells.Add(tc);

                tc = new System.Web.UI.WebControls.TableCell();
                tc.Text = "Action";
                tc.Font.Bold = true;
                tc.Width = 200;
                tr.Cells.Add(tc);

                aTable.Rows.Add(tr);

                // Registered on every render, so each Remove button's script has a field to write
                // into and the value posts back with the form.
                ClientScript.RegisterHiddenField(this.UniqueID + "_buttonClicked", "");
                int count = 0;
                foreach (BapiRequestBatch info in iBatchList.GetBapiRequestBatchList())
                {
                    var r = new System.Web.UI.WebControls.TableRow();
                    // count++ tests the old value: the first data row (0) keeps the table style,
                    // the second (1) gets "bglight", the third is plain again.
                    if (count++ % 2 != 0)
                    {
                        r.CssClass = "bglight";
                    }
                    // The batch number is resolved to its committed scan batch for display. When
                    // that gives null, batch?.Name is null and the name cell shows empty.
                    IBatch batch = CommittedBatchScan.FromID(aSession, info.BatchNum);

                    tc = new System.Web.UI.WebControls.TableCell();
                    // HTML-encoded because the batch name is stored data placed into markup.
                    tc.Text = HttpUtility.HtmlEncode(batch?.Name);
                    r.Cells.Add(tc);

                    tc = new System.Web.UI.WebControls.TableCell();
                    var mau = new System.Web.UI.WebControls.Button();
                    mau.Text = "Remove";
                    // Stores the batch number in the hidden field, then returns the confirm
                    // result. Cancel returns false and stops the button's submit; OK lets the
                    // postback go ahead.
                    mau.Attributes.Add("onClick", "document.forms[0]." + this.UniqueID +
                                                  "_buttonClicked.value='" +
                                                  info.BatchNum.ToString() + "';" +
                                                  "return confirm('Do you really want to remove this batch from barcode processing?');" +
                                                  "document.forms[0].submit();");
                    tc.Controls.Add(mau);

                    r.Cells.Add(tc);
                    aTable.Rows.Add(r);
                }
             
                aTable.GridLines = System.Web.UI.WebControls.GridLines.Both;
                    
                dataPanel.Controls.Add(aTable);
            }
            finally
            {
                // Only a session that was acquired goes back to the pool.
                if (aSession != null)
                {
                    pool.Release(aSession);
                }
            }
        }

        /// <summary>
        /// Removes the batch through BapiWorker and clears the panel, so the next renderControl
        /// starts fresh. A locked batch is logged and reported through a client alert instead.
        /// Other exceptions propagate to the page.
        /// </summary>
        public void remove(long iBatch)
        {
            try
            {
                BapiWorker.RemoveBatch(iBatch);
                dataPanel.Controls.Clear();
            }
            catch (BatchLockedException blEx)
            {
                ErrorViewerWriter.Write(blEx, null, Microsoft.Extensions.Logging.LogLevel.Error);
                string script = "alert('The selected batch is currently locked. If this batch is not being actively processed and you believe you have received this message in error, please unlock the batch using Process Lock Administration and try again.')";
                // The page type and the key " " identify the script block. Registering the same
                // pair again in one request adds nothing.
                Page.ClientScript.RegisterClientScriptBlock(GetType(), " ", script, true);
            }
        }

        #endregion Page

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }
        #endregion
    }
}
