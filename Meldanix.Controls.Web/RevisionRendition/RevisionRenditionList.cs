/*
 * Shows one document's revisions and renditions in a single-select grid with paging and sorting
 * turned off. OnPreRender decides which columns reach the client: it first drops every visible
 * column, then re-enables a set chosen by the VersionsOnly query value and the AllowVersioning and
 * AllowRevisioning flags. The context menu is built from flags returned by a SOA request for the
 * current document. Rows whose revision and rendition match an IDOLHitDetails entry get a
 * highlight class and a tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Infragistics.Web.UI.GridControls;
using Meldanix.Public;

namespace Meldanix.Controls.Web.RevisionRendition
{
    /// <summary>
    /// Represents a list of a document's revisions and renditions
    /// </summary>
    public class RevisionRenditionList : UniversalListControl<RevisionRenditionDataSource, RevisionRenditionColumnCollection, ContextMenu.ContextMenu>
    {
        /// <summary>
        /// Performs the initialization handling.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            Paging.Enabled = false;
            Sorting.Enabled = false;
            RowSelection = Meldanix.Controls.Web.UniversalListControl.Configuration.RowSelection.Single;
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            ColumnResizing = true;
            CssClass = "border-light";
        }

        /// <summary>
        /// Sends the document ID and versions-only mode in a SOA request. View Keywords is always
        /// added, and each other item is added only when its flag in the response converts to true.
        /// </summary>
        protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
        {
            var request = Soa.CreateRequest("ONBASE\\CLIENT", "ContextMenuActions\\RevisionRenditionContextMenu", HttpContext.Current.Session["sessionID"].ToString());
            request.AddParameter("documentID", DocumentID);
            request.AddParameter("versionsOnly", VersionsOnly);
            IResponse response = Soa.ExecuteRequest(request);

            List<ContextMenuItem> menuItems = new List<ContextMenuItem>();
            menuItems.Add(new ContextMenuItem() { name = "ViewKeywords", text = Localize("STR_RC_KEYWORDS"), command = "doShowKeywords();" });
            if (Convert.ToBoolean(response.Parameters.Values["includeRevisionInfo"]))
            {
                menuItems.Add(new ContextMenuItem() { name = "RevisionInfo", text = Localize("STR_RC_REVISIONRENDITION"), command = "doShowRevisionInformation();" });
            }
            if (Convert.ToBoolean(response.Parameters.Values["includeStampVersion"]))
            {
                menuItems.Add(new ContextMenuItem() { name = "StampVersion", text = Localize("STR_RC_STAMPVERSION"), command = "doStampVersion();" });
            }
            if (Convert.ToBoolean(response.Parameters.Values["includeVersionInfo"]))
            {
                menuItems.Add(new ContextMenuItem() { name = "VersionInfo", text = Localize("STR_RC_VERSIONINFORMATION"), command = "doShowVersionInformation();" });
            }
            if (Convert.ToBoolean(response.Parameters.Values["includeProperties"]))
            {
                menuItems.Add(new ContextMenuItem() { name = "Properties", text = Localize("STR_RC_PROPERTIES"), command = "doShowProperties();" });
            }
            if (Convert.ToBoolean(response.Parameters.Values["copyToClipboard"]))
            {
                // The copyToClipboard flag adds a Send To parent with an empty command; its single
                // child item runs doSendToFile().
                ContextMenuItem cmi = new ContextMenuItem() { name = "SendTo", text = Localize("STR_RC_SENDTO"), command = "" };
                ContextMenuItem cmsi = new ContextMenuItem() { name = "File", text = Localize("STR_RC_FILE"), command = "doSendToFile();" };
                cmi.items.Add(cmsi);
                menuItems.Add(cmi);
            }

            return menuItems;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // This runs after base pre-rendering, so every VisibleOnClient column becomes
            // DoNotSendToClient, while HiddenOnClient columns keep their setting.
            foreach(ColumnBase col in Columns)
            {
                if(col.Visibility == ColumnVisibility.VisibleOnClient)
                {
                    col.Visibility = ColumnVisibility.DoNotSendToClient;
                }
            }

            // Versions-only mode shows the release columns and hides documentRevisionID.
            // Otherwise, with AllowVersioning false and AllowRevisioning true, for example,
            // versionNum is not re-enabled, documentRevisionID becomes visible, and the file type,
            // date, note and user columns are shown.
            if(VersionsOnly)
            {
                Columns["documentRevisionID"].Visibility = ColumnVisibility.HiddenOnClient;
                Columns["releaseDate"].Visibility = ColumnVisibility.VisibleOnClient;
                Columns["releaseName"].Visibility = ColumnVisibility.VisibleOnClient;
                Columns["releaseUserName"].Visibility = ColumnVisibility.VisibleOnClient;
            }
            else
            {
                if (AllowVersioning)
                {
                    Columns["versionNum"].Visibility = ColumnVisibility.VisibleOnClient;
                }
                if (AllowRevisioning)
                {
                    Columns["documentRevisionID"].Visibility = ColumnVisibility.VisibleOnClient;
                }
                else
                {
                    Columns["documentRevisionID"].Visibility = ColumnVisibility.HiddenOnClient;
                }
                Columns["fileTypeName"].Visibility = ColumnVisibility.VisibleOnClient;
                Columns["date"].Visibility = ColumnVisibility.VisibleOnClient;
                Columns["noteText"].Visibility = ColumnVisibility.VisibleOnClient;
                Columns["userName"].Visibility = ColumnVisibility.VisibleOnClient;
            }

            HighlightRenditionsWithHits();
        }

        private void HighlightRenditionsWithHits()
        {
            // IDOLHitDetails holds entries separated by '|'. Select is deferred, so the entries
            // are parsed again for each grid row searched. A null or empty string leaves the rows
            // unchanged.
            if (StringUtils.IsNotNullOrEmpty(IDOLHitDetails))
            {
                IEnumerable<IDOLHitInfo> highlightedIDs = IDOLHitDetails.Split('|').Select(id => new IDOLHitInfo(id));
                foreach (GridRecord row in __Grid.Rows)
                {
                    DataRow revisionRendition = ((DataRowView)row.DataItem).Row;
                    // The row's revision number is reduced by one before it is compared. Example:
                    // the hit "10,2,5,1,4" has RevisionID 2 and RenditionID 5, so it matches a row
                    // with documentRevisionID 3 and fileTypeID 5, and that row's Tag becomes
                    // "1,4".
                    long revId = Convert.ToInt64(revisionRendition["documentRevisionID"]) - 1;
                    long rendId = Convert.ToInt64(revisionRendition["fileTypeID"]);
                    var highlightID = highlightedIDs.FirstOrDefault(highlightID => (highlightID.RenditionID == rendId) && (highlightID.RevisionID == revId));
                    if (null != highlightID)
                    {
                        // Trim removes the leading space left when the row had no CSS class, which
                        // leaves just "revisionWithIdolHit".
                        row.CssClass = string.Join(" ", new string[] { row.CssClass, "revisionWithIdolHit" }).Trim();
                        row.Tag = string.Format("{0},{1}", highlightID.IDOLDisplayType, highlightID.IDOLFlags);
                    }
                }
            }
        }

        private long DocumentID
        {
            get
            {
                // Read again on every access from DocID in the query string or form; unlike
                // VersionsOnly, it is not cached.
                return Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Context.Request, "DocID"));
            }
        }

        private bool VersionsOnly
        {
            get
            {
                // The query value is read once and cached in _versionsOnly. A missing value means
                // false, and Convert.ToBoolean accepts "true" or "false" in any letter case but
                // throws FormatException for other text.
                if (!_versionsOnly.HasValue)
                {
                    if (Context.Request.QueryString["VersionsOnly"] != null)
                    {
                        _versionsOnly = Convert.ToBoolean(Context.Request.QueryString["VersionsOnly"]);
                    }
                    else
                    {
                        _versionsOnly = false;
                    }
                }

                return _versionsOnly.Value;
            }
        }

        /// <summary>
        /// AllowVersioning and AllowRevisioning default to false and are read only in OnPreRender,
        /// so they must be set before that stage to affect the columns.
        /// </summary>
        public bool AllowVersioning
        {
            get
            {
                return _allowVersioning;
            }
            set
            {
                _allowVersioning = value;
            }
        }

        public bool AllowRevisioning
        {
            get
            {
                return _allowRevisioning;
            }
            set
            {
                _allowRevisioning = value;
            }
        }

        private bool? _versionsOnly = null;
        private bool _allowVersioning = false;
        private bool _allowRevisioning = false;

        /// <summary>
        /// Specifies whether or not Document Hit Highlighting is enabled
        /// </summary>
        public bool EnableDocumentHitHighlighting { get; set; }

        /// <summary>
        /// Specifies the hit details which is used on the client side for styling the document hits
        /// </summary>
        public string IDOLHitDetails { get; set; }

        /// <summary>
        /// Called for each row's column when a client sends a request for a page of rows. The string returned will be visible on the client and will use the client's
        /// Culture Info, so the DateTime values need to be converted before being returned from this method
        /// </summary>
        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            // The value is HTML-encoded first, so every later step and the returned string work on
            // the encoded text.
            string cellValue = HttpUtility.HtmlEncode(Convert.ToString(rowView[columnKey]));

            if (columnKey.Equals("documentRevisionID") || columnKey.Equals("fileTypeID"))
            {
                // Each ID's encoded value is copied into its _Unadjusted column before digit
                // substitution, so the row keeps the unsubstituted digits next to the displayed
                // value.
                if (columnKey.Equals("documentRevisionID"))
                {
                    rowView["documentRevisionID_Unadjusted"] = cellValue;
                }
                else if (columnKey.Equals("fileTypeID"))
                {
                    rowView["fileTypeID_Unadjusted"] = cellValue;
                }
                cellValue = DateTimeFormatUtility.PerformDigitSubstitution(cellValue);
            }
            else if (columnKey.Equals("date"))
            {
                // Dates go to the RTL display formatter as encoded strings; all other columns are
                // returned encoded and otherwise unchanged.
                cellValue = Common.DateTimeFormatUtility.GetRTLDateTimeDisplayString(cellValue);
            }
            return cellValue;
        }

        private class IDOLHitInfo
        {
            public long DocHandle { get { return _docHandle; } }
            private readonly long _docHandle;
            public long RevisionID { get { return _revisionID; } }
            private readonly long _revisionID;
            public long RenditionID { get { return _renditionId; } }
            private readonly long _renditionId;
            public long IDOLDisplayType { get { return _idolDisplayType; } }
            private readonly long _idolDisplayType;
            public long IDOLFlags { get { return _idolFlags; } }
            private readonly long _idolFlags;

            /// <summary>
            /// Expects exactly five comma-separated numbers: doc handle, revision, rendition,
            /// display type and flags. A field that fails to parse becomes -1, and any other field
            /// count sets all five to -1; for example, "10,2,x,1,4" gives RenditionID -1.
            /// </summary>
            public IDOLHitInfo(string autonomyId)
            {
                string[] parts = autonomyId.Split(',');
                if (parts.Length == 5)
                {
                    _docHandle = long.TryParse(parts[0], out long val) ? val : -1;
                    _revisionID = long.TryParse(parts[1], out val) ? val : -1;
                    _renditionId = long.TryParse(parts[2], out val) ? val : -1;
                    _idolDisplayType = long.TryParse(parts[3], out val) ? val : -1;
                    _idolFlags = long.TryParse(parts[4], out val) ? val : -1;
                }
                else
                {
                    _docHandle = -1;
                    _revisionID = -1;
                    _renditionId = -1;
                    _idolDisplayType = -1;
                    _idolFlags = -1;
                }
            }
        }
    }
}
