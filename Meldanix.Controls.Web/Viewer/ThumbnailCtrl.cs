/*
 * Renders a vertical strip of up to five page thumbnails for one document, framed by Previous and
 * Next buttons, and keeps the strip's starting page, the page count and the document id in control
 * state across postbacks. CreateChildControls reads those values from the shared hashtable and
 * builds a table with one row per thumbnail image. Each image URL's query string carries the
 * document, page, revision, overlay, invert, width and size values. The values are written back in
 * a finally block, and OnInit registers the control so the hashtable travels as the second half of
 * a Pair.
 */
namespace Meldanix.Controls.Web.Viewer
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Meldanix.Applications.Web;
	using Meldanix.Logging;
	using Microsoft.Extensions.Logging;

	public class ThumbnailCtrl : MeldanixWebControl, INamingContainer, IPostBackDataHandler
	{
		private const string DOCID = "docid";

		public long DocumentId
		{
			get { return m_nDocumentId; }
			set { m_nDocumentId = value; }
		}

		public long SelectedPageId
		{
			get { return m_nSelectedPageId; }
			set { m_nSelectedPageId = value; }
		}

		public int RevisionId
		{
			get { return m_nRevisionId; }
			set { m_nRevisionId = value; }
		}

		public int MaxPixelWidth
		{
			get { return m_nMaxPixelWidth; }
			set { m_nMaxPixelWidth = value; }
		}

		public bool Overlay
		{
			get { return m_bOverlay; }
			set { m_bOverlay = value; }
		}

		public long PageCount
		{
			get { return m_nPageCount; }
			set { m_nPageCount = value; }
		}

		public bool Display
		{
			get { return m_bDisplay; }
			set
			{
				m_bDisplay = value;
				if (m_bDisplay)
				{
					// True writes an empty display value and false writes display:none, so this
					// setter shows or hides the rendered element through CSS.
					Style.Add("display", "");
				}
				else
				{
					Style.Add("display", "none");
				}
			}
		}

		#region Public Render
		protected override void Render(HtmlTextWriter output)
		{
			try
			{
				EnsureChildControls();
				// Returning false from oncontextmenu suppresses the browser's context menu over
				// the control.
				Attributes.Add("oncontextmenu", "return false");
				base.Render(output);
			}
			catch (Exception e)
			{
				// A failure while rendering writes the exception message into the page instead of
				// propagating.
				output.WriteLine(e.Message);
			}
		}
		#endregion

		#region Create Control
		protected override void CreateChildControls()
		{
			try
			{

				// On the first request the key is absent, and Convert.ToInt64 of null gives 0, so
				// the strip starts at page 0.
				m_nLastPageId = Convert.ToInt64(controlStateInfo[THUMBLASTPAGEID]);
				// The cast to int truncates start values larger than int's range.
				m_nPageId = (int)m_nLastPageId;

				long nPageCount = Convert.ToInt64(controlStateInfo[PAGECOUNT]);

				// Stored values override the properties only when positive, so values set by page
				// code survive an empty or zero state.
				if (nPageCount > 0)
				{
					m_nPageCount = nPageCount;
				}

				long nDocId = Convert.ToInt64(controlStateInfo[DOCID]);

				if (nDocId > 0)
				{
					m_nDocumentId = nDocId;
				}

				// A MaxPixelWidth of 0 means unset and falls back to 150.
				if (m_nMaxPixelWidth == 0)
				{
					m_nMaxPixelWidth = 150;
				}
				int k = 5;
				Table oTable = new Table();
				TableCell oCell = new TableCell();


				oCell.VerticalAlign = VerticalAlign.Top;
				oCell.HorizontalAlign = HorizontalAlign.Center;

				Button oPreviousButton = new Button();
				oPreviousButton.Text = "Previous";

				oPreviousButton.Click += new EventHandler(OnPrevious_Click);

				oCell.Controls.Add(oPreviousButton);

				TableRow oRow = new TableRow();

				oRow.Cells.Add(oCell);

				oTable.Rows.Add(oRow);

				oCell.Dispose();
				oRow.Dispose();


				// With a start of 10 and PageCount 12, pages 10 and 11 get rows, then the loop
				// breaks with m_nPageId at 12.
				for (int i = 0; i < k; i++)
				{

					if (m_nPageId < m_nPageCount)
					{
						oCell = new TableCell();


						oCell.VerticalAlign = VerticalAlign.Top;
						oCell.HorizontalAlign = HorizontalAlign.Center;


						// Only the thumbnail of the selected page gets invert=True in its URL,
						// because CreateImageSrc reads m_bInvert.
						if (m_nPageId == m_nSelectedPageId)
						{
							m_bInvert = true;
						}
						else
						{
							m_bInvert = false;
						}

						oCell.Controls.Add(CreateImageSrc());

						oRow = new TableRow();
						oRow.Cells.Add(oCell);
						oTable.Rows.Add(oRow);

						oCell.Dispose();
						oRow.Dispose();
					}
					else
					{
						break;
					}


					m_nPageId++;
				}

				oTable.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
				oTable.Width = System.Web.UI.WebControls.Unit.Percentage(100);
				oTable.Height = System.Web.UI.WebControls.Unit.Percentage(100);

				oCell = new TableCell();


				oCell.VerticalAlign = VerticalAlign.Top;
				oCell.HorizontalAlign = HorizontalAlign.Center;

				Button oNextButton = new Button();
				oNextButton.Text = "Next";

				oNextButton.Click += new EventHandler(OnNext_Click);

				oCell.Controls.Add(oNextButton);

				oRow = new TableRow();

				oRow.Cells.Add(oCell);

				oTable.Rows.Add(oRow);


				Controls.Add(oTable);
			}
			catch (Exception exc)
			{
				ErrorViewerWriter.Write(exc, true, null, LogLevel.Error);
			}
			finally
			{
				// Runs even after an exception. The start key receives the page after the last
				// rendered one, e.g. 15 after rendering 10 to 14.
				controlStateInfo[THUMBLASTPAGEID] = m_nPageId;
				controlStateInfo[PAGECOUNT] = m_nPageCount;
				controlStateInfo[DOCID] = m_nDocumentId;
			}
		}
		#endregion

		#region Page Image
		private Image CreateImageSrc()
		{
			Image oImage = null;
			try
			{
				oImage = new Image();

				string sPathToFile = "";
				// The URL has an empty path, so the browser resolves this query string against the
				// current page address. bool.ToString yields "True" or "False".
				string sPathArgument = "?docid=" +
														m_nDocumentId.ToString() +
														"&pageid=" +
														m_nPageId.ToString() +
														"&revid=" +
														m_nRevisionId.ToString() +
														"&overlay=" +
														m_bOverlay.ToString() +
														"&invert=" +
														m_bInvert.ToString() +
														"&maxwidth=" +
														m_nMaxPixelWidth.ToString() +
														"&height=" +
														Height.Value.ToString() +
														"&width=" +
														Width.Value.ToString();

				oImage.ImageUrl = sPathToFile + sPathArgument;

			}
			catch (Exception e)
			{
				ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
			}

			return oImage;
		}
		#endregion

		#region Events

		#region Previous Click
		private void OnPrevious_Click(Object sender, EventArgs e)
		{
			// Uses the strip start captured in CreateChildControls and floors it at zero, so a
			// start of 3 moves to 0 rather than -2.
			controlStateInfo[THUMBLASTPAGEID] = Math.Max(0L, m_nLastPageId - 5);
		}
		#endregion

		#region Next Click
		private void OnNext_Click(Object sender, EventArgs e)
		{

		}
		#endregion

		#region Test Click
		private void OnTest_Click(Object sender, ImageClickEventArgs e)
		{
			controlStateInfo["test"] = Convert.ToInt64(controlStateInfo["test"]) + 1;

			Context.Response.Write(controlStateInfo["test"]);

			ImageButton oImg = (ImageButton)sender;

			if (Convert.ToString(controlStateInfo["test_borderstyle"]) == "outset")
			{
				controlStateInfo["test_borderstyle"] = "inset";
				oImg.BorderStyle = BorderStyle.Inset;
			}
			else
			{
				controlStateInfo["test_borderstyle"] = "outset";
				oImg.BorderStyle = BorderStyle.Outset;
			}
		}
		#endregion
		#endregion

		#region Page Load Events
		protected override void OnInit(EventArgs e)
		{
			// Without this registration ASP.NET would not call LoadControlState or
			// SaveControlState for this control.
			Page.RegisterRequiresControlState(this);
			base.OnInit(e);
		}

		#endregion

		#region ViewState
		protected override void LoadControlState(Object savedState)
		{
			// Expects the Pair built by SaveControlState: base state first, then the hashtable.
			Pair oSavedState = savedState as Pair;

			//Load the base's state
			base.LoadControlState(oSavedState.First);

			//Load our state
			controlStateInfo = oSavedState.Second as Hashtable;
		}

		protected override Object SaveControlState()
		{
			//save the base's current state
			object baseState = base.SaveControlState();

			//Merge and return the states 
			return (new Pair(baseState, controlStateInfo));
		}
		#endregion

		#region Post back data / Post back events
		public void RaisePostDataChangedEvent() { }
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Returning false means ASP.NET never calls RaisePostDataChangedEvent for this
			// control.
			return false;
		}
		#endregion

		#region Control Data
		/// <summary>
		/// m_nLastPageId holds the strip's first page for this request, while m_nPageId advances as
		/// rows are added. m_bInvert is set per thumbnail just before its URL is built.
		/// </summary>
		private long m_nLastPageId = 0;
		private int m_nPageId = 0;
		private bool m_bInvert = false;
		#endregion

		#region Control state information
		/// <summary>
		/// Holds every value that survives postbacks, keyed by the constants below and replaced
		/// wholesale by LoadControlState.
		/// </summary>
		Hashtable controlStateInfo = new Hashtable();
		#endregion

		#region ViewState Constants
		const string THUMBLASTPAGEID = "thumblastpageid";
		const string PAGECOUNT = "pagecount";
		#endregion

		#region Variables for ThumbNails
		private long m_nDocumentId = 0;
		private long m_nSelectedPageId = 0;
		private int m_nRevisionId = 0;
		private int m_nMaxPixelWidth = 0;
		private bool m_bOverlay = false;
		private long m_nPageCount = 0;
		private bool m_bDisplay = true;
		#endregion
	}
}
