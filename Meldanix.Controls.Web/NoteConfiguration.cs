/*
 * Holds the settings for a notes view, exposed through lowercase public properties: document,
 * revision and page ids, read-only and stapling switches, scale, rotation, offsets and page sizes,
 * plus resource strings. The handler and dialog URLs are built lazily from virtualRoot on first
 * read and cached afterwards. For that reason virtualRoot must be set before any of those URLs is
 * first read. Rotation turns the numeric currentRotation into a Rotated value and is excluded from
 * JavaScriptSerializer output by ScriptIgnore.
 */
using System.Web.Script.Serialization;

namespace Meldanix.Controls.Web
{
    public class NoteConfiguration
    {
        /// <summary>
        /// A fixed value of 250 with no setter.
        /// </summary>
        public long maxLength { get { return 250; } }

        private long _docID = 0;
        public long docID { get { return _docID; } set { _docID = value; } }

        /// <summary>
        /// Defaults to -1 rather than 0, unlike the other ids here.
        /// </summary>
        private long _revisionID = -1;
        public long revisionID { get { return _revisionID; } set { _revisionID = value; } }

        private long _pageID = 0;
        public long pageID { get { return _pageID; } set { _pageID = value; } }

        private bool _notesReadOnly = false;
        public bool notesReadOnly { get { return _notesReadOnly; } set { _notesReadOnly = value; } }

        private bool _enableStapling = true;
        public bool enableStapling { get { return _enableStapling; } set { _enableStapling = value; } }

        public bool IsPrintFormat { get; set; } = false;

        private bool _isXmlDocument = false;
        public bool isXmlDocument { get { return _isXmlDocument; } set { _isXmlDocument = value; } }

        private bool _isEForm = false;
        public bool isEForm { get { return _isEForm; } set { _isEForm = value; } }

        private string _frameElement = string.Empty;
        public string frameElement { get { return _frameElement; } set { _frameElement = value; } }

        private string _divContainer = string.Empty;
        public string divContainer { get { return _divContainer; } set { _divContainer = value; } }

        public string contextMenuID { get; set; }

        public bool overlay { get; set; }

        private double _scalePercent = 1.0;
        public double scalePercent { get { return _scalePercent; } set { _scalePercent = value; } }

        private long _currentRotation = 0;
        public long currentRotation { get { return _currentRotation; } set { _currentRotation = value; } }

        private int _xOffset = 0;
        public int xOffset { get { return _xOffset; } set { _xOffset = value; } }

        private int _yOffset = 0;
        public int yOffset { get { return _yOffset; } set { _yOffset = value; } }

        private long _currentDocWidth = 0;
        public long currentDocWidth { get { return _currentDocWidth; } set { _currentDocWidth = value; } }

        private long _currentDocHeight = 0;
        public long currentDocHeight { get { return _currentDocHeight; } set { _currentDocHeight = value; } }

        private int _originalDocWidth = 0; 
        public int originalDocWidth { get { return _originalDocWidth; } set { _originalDocWidth = value; } }

        private int _originalDocHeight = 0;
        public int originalDocHeight { get { return _originalDocHeight; } set { _originalDocHeight = value; } }

        /// <summary>
        /// Read from the shared application path on every access rather than stored in this object.
        /// </summary>
        public string styleDir { get { return Meldanix.Applications.Web.WebPath.StyleDir; } }

        private string _syleSheetUrl = string.Empty;
        public string styleSheetUrl { get { return _syleSheetUrl; } set { _syleSheetUrl = value; } }

        public bool appendBaseStylesOnServer { get; set; }

        private string _handlerUrl = string.Empty;
        /// <summary>
        /// Built once from virtualRoot; later changes to virtualRoot do not affect a value already
        /// cached. If virtualRoot is null, the concatenation yields "/NoteHandler.ashx".
        /// </summary>
        public string handlerUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_handlerUrl))
                {
                    _handlerUrl = virtualRoot + "/NoteHandler.ashx";
                }
                return _handlerUrl;
            }
        }

        private string _viewDialogUrl = string.Empty;
        /// <summary>
        /// Cached on first read in the same way as handlerUrl, as virtualRoot plus
        /// "/EmbeddedPage/NotesContainer.aspx".
        /// </summary>
        public string viewDialogUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_viewDialogUrl))
                {
                    _viewDialogUrl = virtualRoot + "/EmbeddedPage/NotesContainer.aspx";
                }
                return _viewDialogUrl;
            }
        }

        private string _addDialogUrl = string.Empty;
        /// <summary>
        /// Cached on first read in the same way, as virtualRoot plus
        /// "/EmbeddedPage/AddNoteToForm.aspx".
        /// </summary>
        public string addDialogUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_addDialogUrl))
                {
                    _addDialogUrl = virtualRoot + "/EmbeddedPage/AddNoteToForm.aspx";
                }
                return _addDialogUrl;
            }
        }

        private string _virtualRoot = string.Empty;
        /// <summary>
        /// Falls back to the "dmsVirtualRoot" app setting only while the field is exactly "". If
        /// that setting is absent the field becomes null, and the lookup is not repeated on later
        /// reads.
        /// </summary>
        public string virtualRoot
        {
            get
            {
                if (_virtualRoot == "")
                {
                    _virtualRoot = System.Configuration.ConfigurationManager.AppSettings["dmsVirtualRoot"];
                }
                return _virtualRoot;
            }

            set
            {
                _virtualRoot = value;
            }
        }

        // use to keep the strings here.
        public string strRcConfirmNoteDelete = string.Empty;
        /// <summary>
        /// Public fields rather than properties, left empty unless the caller fills them.
        /// </summary>
        public string strRcDeleteNote = string.Empty;
        public string strRcViewStapleDocument = string.Empty;
        public string strRcChangeNoteType = string.Empty;
        public string strRcOverLimitNote = string.Empty;

        public bool isRTL { get { return Meldanix.Applications.Web.Utilities.Locale.IsRTL; } }

        /// <summary>
        /// Get Notes Rotation
        /// </summary>
        [ScriptIgnore]
        public Rotated Rotation
        {
            // Only exact multiples of 90 from 0 to 360 map to a turned value. Any other number,
            // such as 45 or -90, falls to UpRight, as does 0.
            get
            {
                Rotated rtVal = Rotated.UpRight;
                switch (currentRotation)
                {
                    case 0:
                        rtVal = Rotated.UpRight;
                        break;

                    case 90:
                        rtVal = Rotated.Rotate90Right;
                        break;

                    case 180:
                        rtVal = Rotated.Rotate180Right;
                        break;

                    case 270:
                        rtVal = Rotated.Rotate270Right;
                        break;

                    case 360:
                        rtVal = Rotated.Rotate360Right;
                        break;

                    default:
                        rtVal = Rotated.UpRight;
                        break;
                }

                return rtVal;
            }
        }
    }
}
