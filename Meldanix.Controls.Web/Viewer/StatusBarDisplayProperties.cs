/*
 * Holds the settings for which status bar indicators are shown: the notes and collaboration thread
 * indicators take a DisplayMode, the others are on/off flags. Each property is a plain get and set
 * with no checks, so any value is kept as given. A new instance shows everything, while None turns
 * everything off.
 */
namespace Meldanix.Controls.Web.Viewer
{
	/// <summary>Class used to hold the status bar display properties</summary>
	public class StatusBarDisplayProperties
	{
		public DisplayMode NotesIndicatorMode 
		{
			get
			{
				return _notesMode;
			}
			set
			{
				_notesMode = value;
			}
		}

		/// <summary>
		/// Like NotesIndicatorMode, it starts as Interactive and is set to Hidden only by None.
		/// </summary>
		public DisplayMode CollaborationThreadsIndicatorMode
		{
			get
			{
				return _collaborationMode;
			}
			set
			{
				_collaborationMode = value;
			}
		}

		public bool PageCountIndicatorEnabled
		{
			get
			{
				return _pageCountEnabled;
			}
			set
			{
				_pageCountEnabled = value;
			}
		}

		public bool TextSearchHitCountEnabled
		{
			get
			{
				return _textHitsEnabled;
			}
			set
			{
				_textHitsEnabled = value;
			}
		}

		public bool RevisionInfoEnabled
		{
			get
			{
				return _revisionEnabled;
			}
			set
			{
				_revisionEnabled = value;
			}
		}

		public bool ImageQualityIndicatorEnabled
		{
			get
			{
				return _imageQualityEnabled;
			}
			set
			{
				_imageQualityEnabled = value;
			}
		}

		/// <summary>
		/// True by default like the other flags; None is the only place in this class that sets it
		/// false.
		/// </summary>
		public bool StapleDragDropAreaEnabled
		{
			get
			{
				return _stapleDragDropAreaEnabled;
			}
			set
			{
				_stapleDragDropAreaEnabled = value;
			}
		}

		/// <summary>A status bar with every indicator hidden or turned off.</summary>
		public static StatusBarDisplayProperties None
		{
			get
			{
				// Each read builds a fresh instance, so a caller may change the result without
				// altering what later reads of None return.
				return new StatusBarDisplayProperties
				{
					NotesIndicatorMode = DisplayMode.Hidden,
					CollaborationThreadsIndicatorMode = DisplayMode.Hidden,
					PageCountIndicatorEnabled = false,
					TextSearchHitCountEnabled = false,
					RevisionInfoEnabled = false,
					ImageQualityIndicatorEnabled = false,
					StapleDragDropAreaEnabled = false
				};
			}
		}

		/// <summary>
		/// Every indicator is shown and interactive unless the caller turns it off.
		/// </summary>
		private DisplayMode _notesMode = DisplayMode.Interactive;
		private DisplayMode _collaborationMode = DisplayMode.Interactive;
		private bool _pageCountEnabled = true;
		private bool _textHitsEnabled = true;
		private bool _revisionEnabled = true;
		private bool _imageQualityEnabled = true;
		private bool _stapleDragDropAreaEnabled = true;
	}
}
