/*
 * Builds the fixed set of columns for a list of scanned batches, each column named by the matching
 * IndexingColumnType value so that names and enum values convert into each other. The constructor
 * fills the collection from the readonly fields and gives the numeric and date columns a backing
 * type. ColumnTypeFromString maps a column name back to its enum value. Visible columns get
 * localized text and hidden ones carry their plain name.
 */
using System;

using Meldanix.Applications.Web;
using Meldanix.Controls;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class IndexingColumnCollection : ColumnCollection
    {
        /// <summary>
        /// Only the icon column uses the longer overload, which fixes a left alignment and a width
        /// of 15 pixels; the other columns use the shorter overloads and their defaults.
        /// </summary>
        private readonly Column Icon = new Column(IndexingColumnType.Icon.ToString(), false, ColumnVisibility.VisibleOnClient,
                                                    true, string.Empty, ColumnType.Default,
                                                    string.Empty, System.Web.UI.WebControls.HorizontalAlign.Left, 0, System.Web.UI.WebControls.Unit.Pixel(15));

        private readonly Column QueueName = new Column(IndexingColumnType.QueueName.ToString(), false, ColumnVisibility.VisibleOnClient,
                                                    Localize("STR_RC_SCANQUEUE"));

        /// <summary>
        /// Columns marked HiddenOnClient pass their plain name where visible columns pass a
        /// Localize result.
        /// </summary>
        private readonly Column QueueID = new Column(IndexingColumnType.QueueID.ToString(), false, ColumnVisibility.HiddenOnClient, "QueueID");

        private readonly Column BatchID = new Column(IndexingColumnType.BatchID.ToString(), false, ColumnVisibility.VisibleOnClient,
                                                    Localize("STR_RC_BATCHNUMBER"));

        private readonly Column BatchName = new Column(IndexingColumnType.BatchName.ToString(), false, ColumnVisibility.VisibleOnClient,
                                                    Localize("STR_RC_BATCHNAME"));

        private readonly Column StartDate = new Column(IndexingColumnType.StartDate.ToString(), false, ColumnVisibility.VisibleOnClient,
													Localize("STR_RC_SCANDATETIME"));

        private readonly Column TotalDocs = new Column(IndexingColumnType.TotalDocs.ToString(), false, ColumnVisibility.VisibleOnClient,
                                                    Localize("STR_RC_TOTALDOCUMENTS"));

        private readonly Column NumToBeIndexed = new Column(IndexingColumnType.NumToBeIndexed.ToString(), false, ColumnVisibility.VisibleOnClient,
                                                    Localize("STR_RC_NUMBERTOBEINDEXED"));

        private readonly Column IsLocked = new Column(IndexingColumnType.IsLocked.ToString(), false, ColumnVisibility.HiddenOnClient, "IsLocked");

        private readonly Column DefaultDocType = new Column(IndexingColumnType.DefaultDocType.ToString(), false, ColumnVisibility.HiddenOnClient, "DefaultDocType");

       
        /// <summary>
        /// The seven RawScanFlags columns are all hidden and differ only in the enum value that
        /// names them.
        /// </summary>
        private readonly Column RawScanFlags = new Column(IndexingColumnType.RawScanFlags.ToString(), false, ColumnVisibility.HiddenOnClient, "RawScanFlags");
        private readonly Column RawScanFlags2 = new Column(IndexingColumnType.RawScanFlags2.ToString(), false, ColumnVisibility.HiddenOnClient, "RawScanFlags2");
        private readonly Column RawScanFlags3 = new Column(IndexingColumnType.RawScanFlags3.ToString(), false, ColumnVisibility.HiddenOnClient, "RawScanFlags3");
        private readonly Column RawScanFlags4 = new Column(IndexingColumnType.RawScanFlags4.ToString(), false, ColumnVisibility.HiddenOnClient, "RawScanFlags4");
        private readonly Column RawScanFlags5 = new Column(IndexingColumnType.RawScanFlags5.ToString(), false, ColumnVisibility.HiddenOnClient, "RawScanFlags5");
        private readonly Column RawScanFlags6 = new Column(IndexingColumnType.RawScanFlags6.ToString(), false, ColumnVisibility.HiddenOnClient, "RawScanFlags6");
        private readonly Column RawScanFlags7 = new Column(IndexingColumnType.RawScanFlags7.ToString(), false, ColumnVisibility.HiddenOnClient, "RawScanFlags7");
        
        /// <summary>
        /// Columns are added in the order of these calls, which fixes their order within the
        /// collection: Icon comes first and RawScanFlags7 last.
        /// </summary>
        public IndexingColumnCollection()
        {
            this.Add(Icon);
            this.Add(QueueName);
            this.Add(QueueID);
            // BackedType is set only on BatchID, StartDate, TotalDocs and NumToBeIndexed, each
            // just before its Add; the other columns keep whatever type Column gives them by
            // default.
            this.BatchID.BackedType = typeof(Int64);
            this.Add(BatchID);
            this.Add(BatchName);
            this.StartDate.BackedType = typeof(DateTime);
            this.Add(StartDate);
            this.TotalDocs.BackedType = typeof(Int64);
            this.Add(TotalDocs);
            this.NumToBeIndexed.BackedType = typeof(Int64);
            this.Add(NumToBeIndexed);
            this.Add(IsLocked);
            this.Add(DefaultDocType);
  

            this.Add(RawScanFlags);
            this.Add(RawScanFlags2);
            this.Add(RawScanFlags3);
            this.Add(RawScanFlags4);
            this.Add(RawScanFlags5);
            this.Add(RawScanFlags6);
            this.Add(RawScanFlags7);
        }

        /// <summary>
        /// Parsing ignores case, so "batchid" and "BATCHID" both give IndexingColumnType.BatchID. A
        /// name that is not an enum member makes Enum.Parse throw ArgumentException, and null
        /// throws ArgumentNullException.
        /// </summary>
        public static IndexingColumnType ColumnTypeFromString(string str)
		{
			return (IndexingColumnType)Enum.Parse(typeof(IndexingColumnType), str, true);
		}
	}
}
