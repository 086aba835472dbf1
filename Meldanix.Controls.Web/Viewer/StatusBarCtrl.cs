/*
 * Renders the viewer's status bar as a one-row, 24-pixel HTML table. The constructors store the
 * revision numbers, discussion thread count and display settings, and the seven-argument one also
 * narrows those settings by licensing and staple rights. CreateChildControls then builds the
 * table. Each cell is added only when its display setting allows it, and some cells also need a
 * value to be present. The page position text is built from the attached ViewerCtrl on first use
 * and then reused.
 */
using Meldanix.Applications.Web;
using Meldanix.Common;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.Viewer
{
	/// <summary>Class used to display a status bar.</summary>
	public class StatusBarCtrl : MeldanixWebControl
	{
		#region Variables ...

		private long _currentRevisionID = -1;
		/// <summary>
		/// Both revision fields are zero-based; -1 means no revision info, and then the revision
		/// cell is left out.
		/// </summary>
		private long _maxRevisionID = -1;
		private bool _viewerCtrlLoaded = false;
		private long _threadCount = 0;
		private static string STAPLE_IMAGE_FILENAME = "StaplerRed_28x20.png";
		private ViewerCtrl m_viewer = null;
		/// <summary>
		/// A negative count hides the hit-count cell, because CreateTable shows it only when the
		/// value is zero or more.
		/// </summary>
		private long _idolHitCount = -1;
		private string m_pagePosition = null;
		private long _noteCount = 0;

		public ViewerCtrl Viewer
		{
			get
			{
				return m_viewer;
			}
			set
			{
				m_viewer = value;
			}
		}

		public long IDOLHitCount
		{
			get
			{
				return _idolHitCount;
			}
			set
			{
				_idolHitCount = value;
			}
		}

		private string PagePosition
		{
			get
			{
				// Computed once and cached in m_pagePosition, so later changes to the Viewer are
				// not reflected; with no Viewer this returns null. PageId is zero-based and shown
				// plus one, and a page count of zero or less shows as "?": PageId 2 with PageCount
				// 10 gives "3" and "10".
				if ((Viewer != null) && (m_pagePosition == null))
				{
					long nPageCount = (long)Viewer.PageCount;
					string sPageId = System.Convert.ToString(Viewer.PageId + 1);
					string sPageCount = nPageCount > 0 ? nPageCount.ToString() : "?";

					m_pagePosition = Localize("STR_RC_PAGEXOFN", EscapeType.None, sPageId, sPageCount);
				}
				return m_pagePosition;
			}
		}

		public long NoteCount
		{
			get
			{
				return _noteCount;
			}
			set
			{
				_noteCount = value;
			}
		}

		private StatusBarDisplayProperties _displaySettings = null;
		private StatusBarDisplayProperties DisplaySettings
		{
			get
			{
				// Falls back to default settings when a constructor was given null, so CreateTable
				// can always read DisplaySettings.
				if (_displaySettings == null)
				{
					_displaySettings = new StatusBarDisplayProperties();
				}
				return _displaySettings;
			}
			set
			{
				_displaySettings = value;
			}
		}
		#endregion Varaibles ...

		#region Constructor

		/// <summary>Initialize the status bar with the current, max revision .</summary>
		public StatusBarCtrl(long currentRevisionID, long maxRevisionID, bool htmlViewerLoaded, long threadCount, StatusBarDisplayProperties displaySettings)
		{
			_currentRevisionID = currentRevisionID;
			_maxRevisionID = maxRevisionID;
			_viewerCtrlLoaded = htmlViewerLoaded;
			_threadCount = threadCount;
			_displaySettings = displaySettings;
		}

		/// <summary>Initializes the status bar with the current, max revision.</summary>
		public StatusBarCtrl(long currentRevisionID, long maxRevisionID, bool htmlViewerLoaded, bool collaborationLicensed, long threadCount, bool UserCanCreateStaple, StatusBarDisplayProperties displaySettings)
		{
			_currentRevisionID = currentRevisionID;
			_maxRevisionID = maxRevisionID;
			_viewerCtrlLoaded = htmlViewerLoaded;
			_threadCount = threadCount;

			// Disable collaboration indicator if collaboration is not licensed.
			if (collaborationLicensed == false)
			{
				// This writes to the caller's settings object, so any other holder of that object
				// sees the change; displaySettings must not be null here.
				displaySettings.CollaborationThreadsIndicatorMode = DisplayMode.Hidden;
			}

			// Disable Stapling if user doesn't have the right to create staples 
			if (displaySettings.StapleDragDropAreaEnabled)
			{
				// This can only switch the staple area off: an enabled area takes the user's
				// right, while a disabled one stays disabled even if the user may staple.
				displaySettings.StapleDragDropAreaEnabled = UserCanCreateStaple;
			}

			_displaySettings = displaySettings;

			// Only this constructor sets the fixed control ID and the minimum height style.
			ID = "StatusBarCtrl";

			Attributes.Add("style", "min-height:24px;");
		}

		#endregion Constructor
	
		#region Base Overrides ...
		
		protected override void CreateChildControls()
		{
			// The CSS class is added here rather than in a constructor, so it applies whichever
			// constructor was used.
			Attributes.Add("class", "StatusBar");

			CreateTable();

			base.CreateChildControls();
		}

		#endregion
	  
		#region Protected, Private and Internal Fucntions
		private void CreateTable()
		{
			Table table = new Table();

			table.Height = Unit.Pixel(24);
			table.Width = Unit.Percentage(100);
			table.Style[HtmlTextWriterStyle.BorderCollapse] = "separate";
			table.Style[HtmlTextWriterStyle.PaddingLeft] = "2px";
			table.CellPadding = 0;
			table.CellSpacing = 0;


			TableRow tRow = new TableRow();

			// Cells are appended in a fixed left-to-right order and each one is optional, so the
			// row may end up with no cells.
			if (DisplaySettings.PageCountIndicatorEnabled)
			{
				TableCell tPagesCell = new TableCell();
				tPagesCell.Style.Add("vertical-align", "bottom");
				tPagesCell.ID = "pagesCell";
				tPagesCell.Text = DateTimeFormatUtility.PerformDigitSubstitution(PagePosition);
				tRow.Cells.Add(tPagesCell);
			}

			if (this.IDOLHitCount >= 0 && DisplaySettings.TextSearchHitCountEnabled)
			{
				TableCell tHitCell = new TableCell();

				tHitCell.Style.Add("vertical-align", "bottom");
				tHitCell.ID = "idolHitCountCell";
				tHitCell.Text = DateTimeFormatUtility.PerformDigitSubstitution(Localize("STR_RC_TOTALPAGESWITHHITS", EscapeType.None, this.IDOLHitCount));
				tRow.Cells.Add(tHitCell);
			}

			// Both numbers are shown one-based: current 0 and max 2 display as 1 and 3.
			if (_maxRevisionID > -1 && DisplaySettings.RevisionInfoEnabled)
			{
				TableCell tRevisionCell = new TableCell();

				tRevisionCell.Style.Add("vertical-align", "bottom");
				tRevisionCell.ID = "revisionCell";
				tRevisionCell.Text = DateTimeFormatUtility.PerformDigitSubstitution(Localize("STR_RC_REVISIONNUMBEROFMAXREVISION", EscapeType.None, _currentRevisionID + 1, _maxRevisionID + 1));
				tRow.Cells.Add(tRevisionCell);
			}

			if (DisplaySettings.NotesIndicatorMode != DisplayMode.Hidden)
			{
				TableCell tNoteCell = new TableCell();

				tNoteCell.Style.Add("vertical-align", "bottom");
				tNoteCell.ID = "notesCountCell";
				// A static client ID keeps the rendered id exactly "notesCountCell" instead of
				// prefixing it with the naming container. The threads cell does not do this.
				tNoteCell.ClientIDMode = ClientIDMode.Static;

				if (DisplaySettings.NotesIndicatorMode == DisplayMode.Interactive)
				{
					tNoteCell.Style.Add(HtmlTextWriterStyle.Cursor, "pointer");
					tNoteCell.Attributes.Add("onclick", "StatusbarViewNotes();");
				}
				tNoteCell.Text = DateTimeFormatUtility.PerformDigitSubstitution(Localize("STR_RC_OFFICEADDIN_NOTES", EscapeType.None, NoteCount));

				tRow.Cells.Add(tNoteCell);
			}

			if (DisplaySettings.CollaborationThreadsIndicatorMode != DisplayMode.Hidden)
			{
				TableCell tThreadsCell = new TableCell();

				tThreadsCell.Style.Add("vertical-align", "bottom");
				tThreadsCell.ID = "threadsCountCell";

				if (DisplaySettings.CollaborationThreadsIndicatorMode == DisplayMode.Interactive)
				{
					tThreadsCell.Style.Add(HtmlTextWriterStyle.Cursor, "pointer");
					tThreadsCell.Attributes.Add("onclick", "StatusbarViewThreads();");

				}
				tThreadsCell.Text = DateTimeFormatUtility.PerformDigitSubstitution(Localize("STR_RC_DISCUSSION_COUNT", EscapeType.None, _threadCount));

				tRow.Cells.Add(tThreadsCell);
			}

			// Needs an attached Viewer that reports reduced quality; without a Viewer the cell is
			// skipped.
			if ((this.Viewer != null) && this.Viewer.QualityReduced && DisplaySettings.ImageQualityIndicatorEnabled)
			{
				TableCell tQualityCell = new TableCell();

				tQualityCell.Style.Add("vertical-align", "bottom");
				tQualityCell.ID = "imageQuality";

				tQualityCell.Attributes.Add("align", "right");
				tQualityCell.Style.Add("text-align", "right");

				tQualityCell.Text = Localize("STR_RC_IMAGE_QUALITY_REDUCED");
				tRow.Cells.Add(tQualityCell);
			}

			if (DisplaySettings.StapleDragDropAreaEnabled)
			{
				TableCell tStapleArea = new TableCell();
				tStapleArea.Style.Add("vertical-align", "bottom");
				tStapleArea.ID = "stapleArea";

				Image img = new Image();
				img.ID = "staplerIcon";
				img.ClientIDMode = ClientIDMode.Static;
				img.ImageUrl = GetImageURL(STAPLE_IMAGE_FILENAME);
				img.Style.Add(HtmlTextWriterStyle.Display, "block");
				img.Attributes.Add("ondragover", "return false;");
				img.Attributes.Add("ondragenter", "return false;");
				// The drop and drag-start handlers get a fixed object whose position, size and
				// rotation are all zero.
				img.Attributes.Add("ondrop", "GenericViewer.stapleDropEvent(event, { x: 0, y: 0, viewerHeight: 0, viewerWidth: 0, rotation: 0 });");
				img.Attributes.Add("ondragstart", "GenericViewer.startStapleDrag(event, { x: 0, y: 0, viewerHeight: 0, viewerWidth: 0, rotation: 0 });");
				img.Attributes.Add("ondragend", "GenericViewer.stapleDragEnd(event);");

				tStapleArea.Controls.Add(img);

				tRow.Cells.Add(tStapleArea);
			}

			table.Rows.Add(tRow);

			Controls.Add(table);
		}

		private string GetImageURL(string imageFileName)
		{
			// The embedded resource name combines the ToolbarImages path, the base class's
			// IconLocationPathSuffix and the file name. It must match a resource compiled into the
			// assembly of GetType().
			string resourceName = string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.{1}", IconLocationPathSuffix, imageFileName);
			// This uses Page, so it only works once the control has been added to a page, which
			// holds when it is called from CreateChildControls.
			return Page.ClientScript.GetWebResourceUrl(GetType(), resourceName);
		}
		#endregion Peivate Functions ...
	}
}
