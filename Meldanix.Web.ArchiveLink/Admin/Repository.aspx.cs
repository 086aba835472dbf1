/*
 * Manages which repository maps to which document type. On a first load it borrows a session from
 * the ArchiveLink pool and renders existing repositories three ways: as a server table, as
 * client-side HTML rows and as items in the remove drop-down. It then offers only document types
 * no repository uses yet, plus every configured destination. Adding validates the form, rejects a
 * document type that already has a repository and stores a new one under a generated key. Removing
 * deletes the repository found by the selected document type ID. Both handlers then clear the
 * panel and repeat the first-load rendering.
 */
using System;
using System.Collections;
using System.Text;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Security;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Configuration;
using Meldanix.Data.Legacy;
using Meldanix.Logging.Legacy;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Web.ArchiveLink.Authentication;
using Meldanix.Applications.Web.Utilities;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class Repository : ArchiveLinkUIPage
    {
        // these are used for data transfer between the code
        //  behind (server) and the javascript (client)
        protected StringBuilder strDocType = new StringBuilder();
        /// <summary>
        /// Collects one HTML row per destination during first-load rendering.
        /// </summary>
        protected StringBuilder strDestination = new StringBuilder();
        /// <summary>
        /// Collects one HTML row per repository, each row's id being that repository's document
        /// type ID.
        /// </summary>
        protected StringBuilder strRepository = new StringBuilder();

        // These are used to synchronize data across
        //  postbacks since they can be lost after
        //  the form is rendered
        protected ArrayList docTypes = new ArrayList();
        /// <summary>
        /// Set in RenderControl just before RenderRepositoriesTable runs, which needs it to name
        /// each repository's document type; on other paths it stays null.
        /// </summary>
        private DocumentTypeList documentTypes;

        protected HtmlForm Form1;
        protected DropDownList DropDownListRemove;
        protected Button btnRemove;
        protected Panel dataPanel;
        protected TextBox txtDocumentClass;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Button btnAdd;
        protected TextBox txtDescription;
        protected TextBox txtRepositoryName;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected DropDownList DropDownListDocList;
        protected DropDownList DropDownListDestination;
        protected RequiredFieldValidator RequiredFieldValidator6;
        /// <summary>
        /// Receives the document type ID of the first listed repository as the page's initial
        /// selection.
        /// </summary>
        protected HtmlInputHidden RepositoryID;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RequiredFieldValidator RequiredFieldValidator7;

        /// <summary>
        /// Rendering the Repository List table
        /// </summary>
        private void RenderRepositoriesTable(DataAccess da)
        {
            // Starts disabled and is enabled at the end only when at least one repository exists.
            btnRemove.Enabled = false;
            Table t = new Table();   
            t.BorderWidth = 0;
            t.CellSpacing = 2;
            t.CellPadding = 2;
            t.CssClass = "bgwhite";
            TableRow tr = new TableRow(); tr.CssClass = "bgmedium";

            // Rendering the header
            TableCell tc = new TableCell(); tc.Font.Bold = true; tc.Text = "Repository Name"; tc.Width = 150; tr.Cells.Add(tc);
            tc = new TableCell(); tc.Text = "Description"; tc.Font.Bold = true; tc.Width = 215; tr.Cells.Add(tc);
            tc = new TableCell(); tc.Font.Bold = true; tc.Text = "Document Type Name"; tc.Width = 195; tr.Cells.Add(tc);
            tc = new TableCell(); tc.Font.Bold = true; tc.Text = "Document Class"; tc.Width = 180; tr.Cells.Add(tc);
            tc = new TableCell(); tc.Font.Bold = true; tc.Text = "Destination"; tc.Width = 180; tr.Cells.Add(tc);

            t.Rows.Add(tr);
            
            // rendering the data
            RepositoryInfoList riList = da.GetRepositories();

            // Serves two purposes: it marks the first row and it drives the alternating row style.
            int count = 0;
            foreach (RepositoryInfo info in riList.getsapRepositoryInfoList())
            {
                TableCell tc1 = new TableCell();
                tc1.Text = HttpUtility.HtmlEncode(info.Name);
                tc1.Width = 160;

                TableCell tc2 = new TableCell();
                tc2.Text = HttpUtility.HtmlEncode(info.Description);
                tc2.Width = 215;

                // document type. this is not in repository info - so pull it out
                string dtName = documentTypes.Find( info.DocumentTypeId ).Name;
                TableCell tc3 = new TableCell();
                tc3.Text = HttpUtility.HtmlEncode(dtName);
                // Recording the name here is what lets RenderControl skip already-mapped types, so
                // the table must be rendered before the document type list.
                docTypes.Add(dtName);
                tc3.Width = 195;

                TableCell tc4 = new TableCell();
                tc4.Text = HttpUtility.HtmlEncode(info.DocumentClass);
                tc4.Width = 180;

                TableCell tc5 = new TableCell();
                tc5.Text = HttpUtility.HtmlEncode(info.Destination.Name);
                tc5.Width = 180;

                // this is the initial ID for the page.
                if (count == 0) { RepositoryID.Value = Convert.ToString(info.DocumentTypeId); }

                tr = new TableRow();
                // count++ tests the value before incrementing, so rows 0, 2, 4 keep the default
                // style and rows 1, 3, 5 get bglight.
                if (count++ % 2 != 0) tr.CssClass = "bglight";

                tr.Cells.Add(tc1);
                tr.Cells.Add(tc2);
                tr.Cells.Add(tc3);
                tr.Cells.Add(tc4);
                tr.Cells.Add(tc5);

                // The label joins repository and type names with " -- ", for example "Invoices --
                // AP Invoice", and is HTML-encoded for both the title and the cell text.
                strRepository.AppendFormat("<tr id=\"{0}\" class=\"default\" style=\"cursor:default;width:100%\" onmouseover=\"highlight()\" onclick=\"select()\"><td style=\"width:100%\" nowrap title=\"{1}\">{2}</td></tr>",
                    info.DocumentTypeId,
                    HttpUtility.HtmlEncode(info.Name + " -- " + dtName),
                    HttpUtility.HtmlEncode(info.Name + " -- " + dtName)
                    );

                // The item value is the document type ID, which btnRemove_Click parses back to a
                // long to find the repository.
                DropDownListRemove.Items.Add(new ListItem(info.Name + " -- " + dtName,
                    info.DocumentTypeId.ToString()
                    ));

                t.Rows.Add(tr);
            }
            t.GridLines = GridLines.Both;
            dataPanel.Controls.Add(t);

            t.GridLines = GridLines.Both;
            dataPanel.Controls.Add(t);
            // riList.Count decides whether removing is possible at all.
            if (riList.Count > 0)
            {
                btnRemove.Enabled = true;
            }
        }

        /// <summary>
        /// The parameter shadows Page.IsPostBack. Handlers pass false to force a full rebuild; on a
        /// plain postback only a pool session is acquired and released, and Add stays disabled.
        /// </summary>
        private void RenderControl(bool IsPostBack)
        {
            // initial state when loading the page is that the control will be disabled (Add Button)
            //   after everything loads - and certain criteria's are met - the control will be enabled
            btnAdd.Enabled = false;

            //
            // Main page rendering
            //

            Session session = null;
            // The pool comes from the shared configuration. The session taken from it is released
            // in the finally block, whether or not rendering throws.
            Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
            
            try
            {
                session = pool.Acquire();
                if (!IsPostBack)
                {
                    // Clearing first keeps a rebuild after add or remove from appending to items
                    // already restored from view state.
                    DropDownListDocList.Items.Clear();
                    DropDownListDestination.Items.Clear();
                    DropDownListRemove.Items.Clear();

                    DataAccess da = new DataAccess(session);
                    // Loaded before the table because RenderRepositoriesTable resolves each
                    // repository's type name from this list.
                    documentTypes = DocumentType.GetDocumentTypes(session);

                    this.RenderRepositoriesTable(da);


                    // rendering the document type drop down list

                    for (int x = 0; x < documentTypes.Count; x++)
                    {
                        // Types are compared by name, so a type is offered only if no listed
                        // repository carries that name.
                        if (!docTypes.Contains(documentTypes[x].Name))
                        {
                            strDocType.AppendFormat("<tr class=\"default\" style=\"cursor:default;width:100%\" onmouseover=\"highlight()\" onclick=\"select()\"><td style=\"width:100%\" nowrap title=\"{0}\">{1}</td></tr>"
                                , HttpUtility.HtmlEncode(documentTypes[x].FileType.MIMEType)
                                , HttpUtility.HtmlEncode(documentTypes[x].Name));
                            // The value is the type name; btnAdd_Click turns it back into an ID
                            // with Find(name).
                            DropDownListDocList.Items.Add(new ListItem(documentTypes[x].Name, documentTypes[x].Name));
                        }
                    }
                    // Index 0 is set only when a free type is listed, since setting it on an empty
                    // list throws once view state has loaded.
                    if (DropDownListDocList.Items.Count > 0) DropDownListDocList.SelectedIndex = 0;

                    //
                    // rendering the Destinations drop down list
                    // 

                    SAPDestinationList destinations = da.GetDestinations();
                    
                    foreach (SAPDestination temp_Destination in destinations.GetSAPDestinationList())
                    {
                        strDestination.AppendFormat("<tr class=\"default\" style=\"cursor:default;width:100%\" onmouseover=\"highlight()\" onclick=\"select()\"><td style=\"width:100%\" nowrap>{0}</td></tr>", HttpUtility.HtmlEncode(temp_Destination.Name));
                        // The value is the destination name, which btnAdd_Click passes to Find.
                        DropDownListDestination.Items.Add(new ListItem(temp_Destination.Name, temp_Destination.Name));
                    }
                    DropDownListDestination.SelectedIndex = 0;

                    // A repository needs a destination, so Add stays disabled when none is
                    // configured.
                    if (destinations.Count > 0)
                    {
                        btnAdd.Enabled = true;
                    }
                }
            }
            catch (Exception ic)
            {
                throw ic;
            }
            finally
            {
                if (session != null)
                {
                    // Only a session that was actually acquired is returned to the pool.
                    pool.Release(session);
                }
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Page.IsPostBack is passed so the lists are built only on the first request; on later
            // ones they come from view state.
            RenderControl(Page.IsPostBack);

            // sanitize text boxes
            // do not want to sanitize on page load after db insert. this triggers a false positive
            if (Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            //
            // Add button Logic. Adding the new Repository (Document Type)
            //
            Session session = null;
            Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
            
            try
            {
                // Unless all four values hold non-blank text, nothing is stored and the page only
                // re-renders.
                if (StringUtils.IsNotNullOrWhiteSpace(txtRepositoryName.Text) && 
                    StringUtils.IsNotNullOrWhiteSpace(DropDownListDestination.SelectedValue) &&
                    StringUtils.IsNotNullOrWhiteSpace(DropDownListDocList.SelectedValue) &&
                    StringUtils.IsNotNullOrWhiteSpace(txtDocumentClass.Text))
                {
                    // A pool session is taken only after the input checks pass, so a rejected
                    // request never touches the pool.
                    session = pool.Acquire();
                    DataAccess da = new DataAccess(session);

                    string description = txtDescription.Text;
                    string repositoryName = txtRepositoryName.Text;
                    string docTypeName = DropDownListDocList.SelectedValue;
                    string docClass = txtDocumentClass.Text;

                    
                    // The drop-down carries the type name, so the ID is resolved by name against a
                    // freshly loaded document type list.
                    long docTypeID = DocumentType.GetDocumentTypes(session).Find(docTypeName).ID;
                    // The destination is likewise resolved from its name in the drop-down.
                    SAPDestination destination = da.GetDestinations().Find(DropDownListDestination.SelectedValue);

                    RepositoryInfo ri = null;
                    // Any failure while looking up an existing repository is swallowed and leaves
                    // the result null, so the add proceeds.
                    try
                    {    
                        // check for existing repo with the doc type id
                        ri = da.GetRepositories().GetRepositoryByDoctypeID(docTypeID);
                    }
                    catch {}
                    // archivelink does not (as of 5/28/09) support multiple objects in multiple repositories
                    // thus you can't map repository -> doctype ID (1::1)
                    if (ri != null)
                    {
                        // Leaves the handler with only the finally block running: the session goes
                        // back to the pool and the page is not re-rendered.
                        throw new Exception("Repositories must map to a single document type ID. Duplicate document ID detected");
                    }

                    // The new record is disposed as soon as it has been stored.
                    using(RepositoryInfo repo = new RepositoryInfo())
                    {
                        repo.Description = description;
                        repo.DocumentClass = docClass;
                        repo.Name = repositoryName;
                        repo.DocumentTypeId = docTypeID;
                        repo.Flags = 0;
                        repo.DestinationID = destination.ID;
                        // The ID is drawn from the repositoryid key sequence right before the
                        // record is stored.
                        repo.ID = da.GenerateKey("repositoryid");
                        da.StoreRepository(repo);
                    }
                }
                
                // The old table is cleared so the rebuild, forced by passing false, shows only the
                // current repositories and refreshed lists.
                dataPanel.Controls.Clear();
                RenderControl(false);
            }
            finally
            {
                if (session != null)
                {
                    pool.Release(session);
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {

            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Deletes the repository for the document type ID carried in the command argument. It uses
        /// a DataAccess built from the dmsDataSource app setting instead of a pool session.
        /// </summary>
        public void remove_Command(Object o, CommandEventArgs args)
        {
            DataAccess da = new DataAccess(System.Configuration.
                ConfigurationManager.AppSettings["dmsDataSource"]);

            RepositoryInfo ri = da.GetRepositories().GetRepositoryByDoctypeID(Convert.ToInt64(args.CommandArgument));
            da.DeleteRepository(ri);
        }
        private void InitializeComponent()
        {
        }
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            // This handler also uses a DataAccess built from the dmsDataSource app setting rather
            // than a pool session.
            DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
            if (StringUtils.IsNotNullOrWhiteSpace(DropDownListRemove.SelectedValue))
            {
                // the dropdown remove value is the document type id
                long templID = Convert.ToInt64(DropDownListRemove.SelectedValue);
                RepositoryInfo ri = da.GetRepositories().GetRepositoryByDoctypeID(templID);
                da.DeleteRepository(ri);
            }
            // Clears and fully rebuilds the page as after an add, so the deleted repository's type
            // becomes available again.
            dataPanel.Controls.Clear();
            RenderControl(false);
        }
    }
}
