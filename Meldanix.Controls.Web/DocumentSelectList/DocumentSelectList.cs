/*
 * Drives a document-results grid built on a generic list control. At init it sets up paging,
 * multi-row selection and single-column sorting. Before results are shown it checks the result
 * count against two thresholds from app settings. When a check fails it registers a client alert
 * or confirm prompt, and the prompt posts back a confirmedCountWarning field that both count
 * methods read. It also builds a right-click menu from session, config and license data. After
 * binding it can add a document count to one column caption, and it renders name cells differently
 * from all other cells.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.ConfigSections;
using Utilities = Meldanix.Applications.Web.Utilities;
using Meldanix.Common;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.DocumentSelect;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using SortingMode = Infragistics.Web.UI.GridControls.SortingMode;
using Element = Meldanix.Types.Element;
using Request = Meldanix.Types.Request;
using ServiceObject = Meldanix.Public.ServiceObject;
using E = Meldanix.Controls.Web.DocumentSelect.MenuItem;

//This component inherits from the UniversalListControl, and defines customizations for the DocumentSelect.
namespace Meldanix.Controls.Web.DocumentSelectList
{
    public class DocumentSelectList :
        Meldanix.Controls.Web.UniversalListControl.UniversalListControl<DocumentSelectDataSource, DocumentSelectColumnCollection, ContextMenu.ContextMenu>, IDocumentList
    {
        /// <summary>
        /// Construction throws ArgumentException when the session has no sessionID entry;
        /// GenerateContextMenuData reads the same entry again later.
        /// </summary>
        public DocumentSelectList()
        {
            if (HttpContext.Current.Session["sessionID"] == null)
            {
                throw new ArgumentException("Required property: SessionID is unavailable.");
            }
        }

        /// <summary>
        /// Read from app settings on every access. Above this count the user must confirm; a
        /// missing setting converts to 0, so then any positive count needs confirmation.
        /// </summary>
        public long WarningThreshold
        {
            get { return Convert.ToInt64(ConfigurationManager.AppSettings["sv_nDocLowerQueryLimit"]); }
        }

        /// <summary>
        /// Hard limit: a count above it is refused even when the warning was confirmed.
        /// </summary>
        public long ErrorThreshold
        {
            get { return Convert.ToInt64(ConfigurationManager.AppSettings["sv_nDocQueryLimit"]); }
        }

        /// <summary>
        /// Delegates to the data source, so the value must be set before the data source runs its
        /// query.
        /// </summary>
        public string QueryXml
        {
            get { return DataSource.QueryXml; }
            set { DataSource.QueryXml = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            // Paging stays on unless the page is an envelope page or the querytype is
            // CrossReference (matched without regard to case). A missing envelopePage value
            // converts to false.
            bool pagingEnabled = true;

            if (Convert.ToBoolean(HttpContext.Current.Request.QueryString["envelopePage"]) ||
                String.Compare(HttpContext.Current.Request.QueryString["querytype"], "CrossReference", true,
                               CultureInfo.InvariantCulture) == 0)
            {
                pagingEnabled = false;
            }

            Paging.Enabled = pagingEnabled;

            if (pagingEnabled)
            {
                Paging.Interface = PagingInterface.NextPrevious;
                Paging.NextCaption = Localize("STR_RC_NEXT");
                Paging.PageSize = 50;
                Paging.PreviousCaption = Localize("STR_RC_PREVIOUS");
                // The localized page label sits between the prev token and the current page index,
                // padded with non-breaking spaces; it is HTML-escaped because the pattern is
                // rendered as markup.
                Paging.Pattern = String.Format("[prev]&nbsp;&nbsp;&nbsp;{0}&nbsp;[currentpageindex]&nbsp;&nbsp;&nbsp;[next]&nbsp;&nbsp;",
                                               Localize("STR_RC_PAGE", EscapeType.Html));
                // Names a client-side function that the grid calls when the page index changes.
                __Grid.Behaviors.Paging.PagingClientEvents.PageIndexChanged = "PageIndexChanged";
            }

            Height = Unit.Percentage(100.0);
            Width = Unit.Percentage(100.0);

            RowSelection = Meldanix.Controls.Web.UniversalListControl.Configuration.RowSelection.Multiple;

            Sorting.Mode = SortingMode.Single;

            // Base initialization runs last, so the paging, size, selection and sorting settings
            // above are already in place when it runs.
            base.OnInit(e);
        }
        /// <summary>
        /// Picks the client message for a failed count check. With a warning threshold of 500 and
        /// an error threshold of 1000: a count of 1200 registers the hard-limit alert; 700
        /// registers the confirm prompt unless the user has already confirmed; 300 registers
        /// neither. The base implementation runs in every case.
        /// </summary>
        protected override void DisplayResultCountConstraintFailureInterface(long count)
        {
            bool confirmedCountWarning = Convert.ToBoolean(Context.Request.Form["confirmedCountWarning"]);

            if (count > ErrorThreshold)
            {
                ExceedsMax();
            }
            else if (count > WarningThreshold && !confirmedCountWarning)
            {
                ExceedsWarn();
            }

            base.DisplayResultCountConstraintFailureInterface(count);
        }

        protected override void DisplayInvalidQueryFailureInterface()
        {
            string invalidQueryWarning = Localize("STR_RC_INVALIDQUERY", EscapeType.JavaScript);
            // The message is JavaScript-escaped because it is placed inside a single-quoted script
            // literal.
            Page.ClientScript.RegisterStartupScript(GetType(), "__invalidQueryScript",
                                                    $"$OB.notification.alert( '{invalidQueryWarning}' );",
                                                    true);
            base.DisplayInvalidQueryFailureInterface();
        }

        protected override bool EnsureResultCountConstraints(long count)
        {
            // Example with thresholds 500 and 1000 and a count of 700: warningPass is false and
            // errorPass is true, so the result depends on the posted confirmation and the base
            // check.
            bool warningPass = count <= WarningThreshold;
            bool errorPass = count <= ErrorThreshold;

            // This form field is set by the confirm script in ExceedsWarn. When it is absent it
            // converts to false.
            bool confirmedCountWarning = Convert.ToBoolean(Context.Request.Form["confirmedCountWarning"]);
            // The base check always runs, even when the local thresholds already fail.
            bool baseCountPass = base.EnsureResultCountConstraints(count);

            // A confirmed warning can only lift the lower threshold. A count of 1200 still fails
            // against an error threshold of 1000.
            return (warningPass || confirmedCountWarning) && errorPass && baseCountPass;
        }

        private void ExceedsMax()
        {
            string queryError = Localize("STR_RC_QUERYERRORUPPERLIMIT", EscapeType.JavaScript);
            // Each script key is distinct, so the alert and the prompt registrations don't replace
            // one another for the same type.
            Page.ClientScript.RegisterStartupScript(GetType(), "__queryErrorScript",
                                                    $"$OB.notification.alert( '{queryError}' );",
                                                    true);
        }

        private void ExceedsWarn()
        {
            string queryWarning = Localize("STR_RC_QUERYERRORLOWERLIMIT", EscapeType.JavaScript);
            // When the user accepts, the script sets the confirmedCountWarning element to true and
            // posts the page back. On that next request EnsureResultCountConstraints lets through
            // counts above the warning threshold.
            Page.ClientScript.RegisterStartupScript(GetType(), "__queryWarningScript",
                $@"$OB.notification.confirm(' {queryWarning} ', function(result)
                {{
                    if(result)
                    {{
                        $get( 'confirmedCountWarning' ).value = true;
						__doPostBack('', '');
                    }}
                }});",
                true);
        }

        /// <summary>
        /// Sets flags on the provider from the session, app settings, the query string and a
        /// license/security service call, then adds items in display order. Only Notes,
        /// ComposeDocument and RetrieveTransaction depend on a check here.
        /// </summary>
        protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
        {
            if (HttpContext.Current.Session["sessionID"] == null)
            {
                throw new ArgumentException("Required property: SessionID is unavailable.");
            }

            ContextMenuXmlProvider cmp = new ContextMenuXmlProvider(
                                                HttpContext.Current.Session["sessionID"].ToString(),
                                                menuID);

            // Compared without regard to case. A missing WebClientType converts to an empty
            // string, so the flag is false.
            cmp.IsHTMLOnlyClient = String.Compare(Convert.ToString(HttpContext.Current.Session["WebClientType"]), "html",
                                 true, CultureInfo.InvariantCulture) == 0;

            cmp.PersistentCheckOut = true;
            cmp.IsWorkflowSystemTasksAvailable = true;
            DocPopConfigSection docPopSettings = DocPopConfigSection.GetDocPopSettings();
            // DocPop counts as configured only when the settings section exists and its data
            // source value is non-empty.
            cmp.IsDocPopConfigured = docPopSettings != null && !string.IsNullOrEmpty(docPopSettings.DataSource.Value);

            // A single service call returns an element whose properties hold the DataMineLicensed,
            // NoteRights and DocCompositionRights flags read below.
            IRequest request = Soa.CreateRequest("ONBASE\\CLIENT", "DocumentSelect\\LicenseAndSecurityCheck", HttpContext.Current.Session["sessionID"].ToString());
            IResponse response = Soa.ExecuteRequest(request);
            Element licenseAndSecurityElement = new Element();
            licenseAndSecurityElement.ReadXml(response.Parameters.Values["licenseAndSecurityElement"]);
            bool isDataMineLicensed = Convert.ToBoolean(licenseAndSecurityElement.Properties["DataMineLicensed"]);
            // Data mining needs both the license flag and the enableDataMine setting.
            cmp.IsDataMineEnabled = isDataMineLicensed && Convert.ToBoolean(ConfigurationManager.AppSettings["enableDataMine"]);

            cmp.IsEnvelope = Convert.ToBoolean(HttpContext.Current.Request.QueryString["envelopePage"]);
            cmp.IsRetrieveTransactionEnabled = Convert.ToBoolean(ConfigurationManager.AppSettings["RetrieveTransaction"]);

            cmp.AddMenuItem(E.Keywords);
            cmp.AddMenuItem(E.RevisionRendition);
            cmp.AddMenuItem(E.History);
            // Separators are added without checking for neighbours; CleanUpExtraSeparators is
            // called once before the items are returned.
            cmp.AddMenuItem(E.Separator);

            cmp.AddMenuItem(E.RemoveFromEnvelope);
            cmp.AddMenuItem(E.Separator);

            bool hasNoteRights = Convert.ToBoolean(licenseAndSecurityElement.Properties["NoteRights"]);
            if (hasNoteRights)
                cmp.AddMenuItem(E.Notes);

            cmp.AddMenuItem(E.Reindex);
            cmp.AddMenuItem(E.Print);
            cmp.AddMenuItem(E.SendTo);
            // Sub items are attached to a parent item that has already been added.
            cmp.AddMenuSubItem(E.SendTo, E.File);
            cmp.AddMenuSubItem(E.SendTo, E.CreateNewDocument);
            cmp.AddMenuSubItem(E.SendTo, E.ServerPrintQueue);
            cmp.AddMenuSubItem(E.SendTo, E.InternalUser);
            cmp.AddMenuSubItem(E.SendTo, E.Envelope);
            cmp.AddMenuSubItem(E.SendTo, E.Folder);
            cmp.AddMenuSubItem(E.SendTo, E.CreateDocPopLink);
            cmp.AddMenuSubItem(E.SendTo, E.CopyDocPopLink);
            cmp.AddMenuSubItem(E.SendTo, E.Map);
            cmp.AddMenuItem(E.Delete);
            cmp.AddMenuItem(E.Separator);
            cmp.AddMenuItem(E.OpenInNewWindow);
            cmp.AddMenuItem(E.ViewThumbnails);
            cmp.AddMenuItem(E.CreateListReport);
            cmp.AddMenuItem(E.GenerateCSV);
            cmp.AddMenuItem(E.CreateKeywordList);

            // check if user has DocCompositionRights
            bool hasDocCompositionRights = Convert.ToBoolean(licenseAndSecurityElement.Properties["DocCompositionRights"]);
            // Document composition is offered only to users with the right who are not on the
            // HTML-only client.
            if (hasDocCompositionRights && !cmp.IsHTMLOnlyClient)
                cmp.AddMenuItem(E.ComposeDocument);

            cmp.AddMenuItem(E.Separator);

            cmp.AddMenuItem(E.Workflow);
            cmp.AddMenuSubItem(E.Workflow, E.ExecuteWorkflow);
            cmp.AddMenuSubItem(E.Workflow, E.ShowWorkflowLocations);
            cmp.AddMenuSubItem(E.Workflow, E.OpenWorkflow);
            cmp.AddMenuSubItem(E.Workflow, E.WorkflowSystemTasks);

            cmp.AddMenuItem(E.Collaboration);
            cmp.AddMenuSubItem(E.Collaboration, E.CreateNewThread);
            cmp.AddMenuSubItem(E.Collaboration, E.ViewThreads);
            cmp.AddMenuSubItem(E.Collaboration, E.AddToWorkspace);

            cmp.AddMenuItem(E.DocumentRetention);
            cmp.AddMenuSubItem(E.DocumentRetention, E.ExcludeFromDocRetention);
            cmp.AddMenuSubItem(E.DocumentRetention, E.RemoveExclusionFromDocRetention);
            cmp.AddMenuSubItem(E.DocumentRetention, E.DocRetentionReindex);
            cmp.AddMenuSubItem(E.DocumentRetention, E.DocRetentionDelete);

            cmp.AddMenuItem(E.DataMine);

            cmp.AddMenuItem(E.KnowledgeTransfer);
            cmp.AddMenuSubItem(E.KnowledgeTransfer, E.AddToReadingGroup);

            cmp.AddMenuItem(E.Separator);

            cmp.AddMenuItem(E.DisplayDispositionStatus);

            cmp.AddMenuItem(E.Properties);

            if (cmp.IsRetrieveTransactionEnabled)
            {
                cmp.AddMenuItem(E.RetrieveTransaction);
            }

            cmp.CleanUpExtraSeparators();

            return cmp.Items;
        }

        protected override void NoResults()
        {
            // Uses ScriptManager registration, so the script is also emitted during asynchronous
            // partial-page postbacks.
            ScriptManager.RegisterStartupScript(this, GetType(), "__queryNoDocumentsScript", GetNoDocumentScript(), true);
        }

        private string GetNoDocumentScript()
        {
            // The script calls noDocumentsFound before defining it, which works because JavaScript
            // hoists function declarations. It appends a div with the localized message to form1
            // and adds the rtl class for right-to-left locales.
            return $@"noDocumentsFound();
            function noDocumentsFound()
	        {{
                var message = ""{Localize("STR_RC_NODOCUMENTSFOUND", EscapeType.JavaScript)}"";
	            var div = document.createElement(""div"");
	            $OB(div).text(message);
	            $OB(div).addClass(""ULC_NoDocsFound {(Utilities.Locale.IsRTL ? "rtl" : "")}"");
                document.form1.appendChild(div);
	        }}";
        }

        protected override void Grid_DataBound(object sender, EventArgs e)
        {
            // Sorting is allowed only when the view defines its own columns.
            if (DataSource.View.Columns == null)
            {
                Sorting.Enabled = false;
            }
            else
            {
                Sorting.Enabled = true;
            }
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);

            Paging.HasNextPage = DataSource.HasNextPage;

            if (Convert.ToBoolean(ConfigurationManager.AppSettings["showDocumentCount"]))
            {
                bool moreDocs = DataSource.HasNextPage;
                // Example with a page size of 50 on page index 2 and a further page available:
                // count = (2 + 1) * 50 = 150, shown as "150+". On the last page the exact total
                // from ResultsCount is shown. A count of 0 or less leaves the caption unchanged.
                long count = (moreDocs) ? (Paging.CurrentPageIndex + 1) * Paging.PageSize : DataSource.ResultsCount();

                if (count > 0)
                {
                    // The count goes on the Name column by default, or on the first view column
                    // when the view defines columns.
                    ColumnBase docCol = Columns["Name"];
                    if (DataSource.View.Columns != null)
                    {
                        docCol = DataSource.View.Columns[0];
                    }

                    // The plain caption is kept in ColumnName the first time. Later binds then
                    // rebuild the caption from ColumnName, so counts don't pile up as "Name (50+)
                    // (100+)".
                    if (String.IsNullOrEmpty(docCol.ColumnName))
                    {
                        docCol.ColumnName = docCol.Caption;
                    }
                    docCol.Caption = $"{docCol.ColumnName} ({count}{(moreDocs ? "+" : "")})";
                }
            }

            base.Grid_DataBound(sender, e);
        }

        /// <summary>
        /// Produces cell markup. Columns that may be missing from the table give null instead of
        /// throwing. The document-name cell has its decorated name expanded, gets the latest EDM
        /// revision version prepended, then gets digit substitution and RTL markers. Every other
        /// cell is HTML-encoded.
        /// </summary>
        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            DataColumnCollection collection = rowView.DataView.Table.Columns;
            var decoratedNameValue = collection.Contains(nameof(BaseColumns.DecoratedName))
                ? Convert.ToString(rowView[nameof(BaseColumns.DecoratedName)])
                : null;
            string text = Convert.ToString(rowView[columnKey]);
            if (IsDocumentNameColumn(columnKey, text, decoratedNameValue, nameof(BaseColumns.Name), nameof(BaseColumns.DecoratedName)))
            {
                //green icon column we need to applied version modifier
                text = ExpandAndEncodeDecoratedName(text, decoratedNameValue);

                string edmOptionsValue = collection.Contains("DocumentTypeEDMOptions") ? Convert.ToString(rowView["DocumentTypeEDMOptions"]) : null;
                string maxVersion = collection.Contains("maxDocumentVersion") ? Convert.ToString(rowView["maxDocumentVersion"]) : null;
                string maxRevId = collection.Contains("maxDocumentRevisionID") ? Convert.ToString(rowView["maxDocumentRevisionID"]) : null;

                string textWithVersion = PrependMaxEDMRevisionVersion(text, edmOptionsValue, maxVersion, maxRevId);

                return DateTimeFormatUtility.AddRTLUnicodeMarkers(
                    DateTimeFormatUtility.PerformDigitSubstitution(textWithVersion),
                    true);
            }

            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// For the document-name cell the tooltip is the plain Name value, if that column exists,
        /// instead of the decorated form. Any other column returns its raw text.
        /// </summary>
        protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
        {
            DataColumnCollection collection = rowView.DataView.Table.Columns;
            string decoratedNameValue = collection.Contains(nameof(BaseColumns.DecoratedName)) ? Convert.ToString(rowView[nameof(BaseColumns.DecoratedName)]) : null;
            string attributeValue = Convert.ToString(rowView[columnKey]);

            if (IsDocumentNameColumn(columnKey, attributeValue, decoratedNameValue, nameof(BaseColumns.Name), nameof(BaseColumns.DecoratedName)))
            {
                if (collection.Contains(nameof(BaseColumns.Name)))
                {
                    return Convert.ToString(rowView[nameof(BaseColumns.Name)]);
                }
            }

            return Convert.ToString(rowView[columnKey]);
        }
    }
}
