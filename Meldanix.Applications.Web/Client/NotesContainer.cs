#region Using Directives

using Meldanix.Applications.Web.Client.NoteSorting;
using Meldanix.Public;
using Meldanix.Controls.Web;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web.Locking;
using Meldanix.Types;

#endregion

namespace Meldanix.Applications.Web.Client
{
    /// <summary>
    /// This class builds the Document notes container page.
    /// </summary>
    public class NotesContainer : WebClientBase
    {
        #region Protected Fields

        protected bool AddNoteButtonEnabled = true;
        protected bool _userHasLock = false;
        protected bool refreshViewer = false;
        protected string _lockMessage = string.Empty;

        protected string strRcNotes = string.Empty;
        protected string strRcNoteText = string.Empty;
        protected string strRcDisallowView = string.Empty;
        protected string strRcDisallowUpdate = string.Empty;
        protected string strRcDisallowDelete = string.Empty;
        protected string strRcNewNote = string.Empty;
        protected string strRcCurrentDocument = string.Empty;
        protected string strRcPreviewNotAvailable = string.Empty;
        protected string strRcShowDocument = string.Empty;
        protected string strRcHideDocument = string.Empty;
        protected string strRcClose = string.Empty;

        private bool? _readOnlyNotes;
        private bool? _isPartiallyBlocked;
        #endregion

        #region IsLockedByDocLock Property

        /// <summary>
        /// Gets or sets whether the document is locked by a Document Lock
        /// </summary>
        protected bool IsLockedByDocLock { get; set; }

        #endregion

        #region Constants

        /// <classification>
        ///     Protected
        /// </classification>
        /// <summary>
        /// Property to hold the maximum length of all notes
        /// </summary>
        /// <value>Size of a note (in Characters)</value>
        /// <remarks>
        ///     <para>
        ///         Do <b>NOT</b> rename/remove or change
        ///         constant (if viewer was changed you will have to change the viewer code to look at a newly named constant)
        ///     </para>
        /// </remarks>
        protected const long MAX_NOTE_LENGTH = 250;

        #endregion

        #region Nonpublic Properties

        /// <summary>
        /// Property to access the privacy constant bit that allows users without note view privacy to be prevented from
        /// viewing notes with the note view priviacy flag set
        /// </summary>
        public long PrivacyNoViewBit
        {
            get { return Convert.ToInt64(NoteDisplayFlags.PrivateNoView); }
        }

        /// <summary>
        /// Property to access the privacy constant bit that allows users without note update privacy to be prevented from
        /// updating notes with the update privacy flag set
        /// </summary>
        public long PrivacyNoUpdateBit
        {
            get { return Convert.ToInt64(NoteDisplayFlags.PrivateNoUpdate); }
        }

        /// <summary>
        /// Property to access the privacy constant bit that allows users without note delete privacy to be prevented from
        /// deleting notes with the delete privacy flag set
        /// </summary>
        public long PrivacyNoDeleteBit
        {
            get { return Convert.ToInt64(NoteDisplayFlags.PrivateNoDelete); }
        }

        ///<summary>
        /// Property used to access the current document ID
        ///</summary>
        protected long? DocID
        {
            get
            {
                // Int64.TryParse writes 0 to the out value when parsing fails, so a missing or
                // non-numeric docId yields 0, not -1. The value is never null, so DocID.Value
                // below does not throw.
                long docId = -1;
                Int64.TryParse(Request.QueryString["docId"], out docId);
                return docId;
            }
        }

        ///<summary>
        /// Holds the file type ID of the current document
        ///</summary>
        long _fileTypeId = 0;

        ///<summary>
        /// Property used to access the current document revision ID
        ///</summary>
        protected long? RevisionID
        {
            get
            {
                long revisionId;
                // Unlike DocID and NoteID, a failed parse is reset to -1 here, so a missing
                // revisionId reads as -1 rather than 0.
                if (!Int64.TryParse(Request.QueryString["revisionId"], out revisionId))
                    revisionId = -1;
                return revisionId;
            }
        }

        ///<summary>
        /// Property used to access the current Note ID
        ///</summary>
        protected long? NoteID
        {
            get
            {
                // A failed parse overwrites the -1 with 0, so a missing noteId reads as 0.
                long noteId = -1;
                Int64.TryParse(Request.QueryString["noteId"], out noteId);
                return noteId;
            }
        }

        ///<summary>
        /// Property used to access the current Page ID
        ///</summary>
        private long? PageID
        {
            get
            {
                long pageId;
                // Returns null instead of a sentinel when pageId is absent or not numeric.
                if (Int64.TryParse(Request.QueryString["pageId"], out pageId))
                    return pageId;
                else
                    return null;
            }
        }

        ///<summary>
        ///Decides if the notes window should be read-only (i.e no editing at all, not just notes add/delete)
        ///</summary>
        protected bool ReadOnlyNotes
        {
            get
            {
                // The query string is parsed once per request and cached in the nullable field.
                if( _readOnlyNotes == null )
                {
                    // Convert.ToBoolean returns false for a null (missing) value but throws
                    // FormatException for any text other than "true" or "false"
                    // (case-insensitive).
                    _readOnlyNotes = Convert.ToBoolean( Request.QueryString[ "readonlynotes" ] );
                }
                return _readOnlyNotes.Value;
            }
        }

        protected bool IsPartiallyBlocked
        {
            get
            {
                if( _isPartiallyBlocked == null )
                {
                    // The same parsing rule applies to "partiallyBlock": a missing value is false
                    // and an unrecognized value throws.
                    _isPartiallyBlocked = Convert.ToBoolean( Request.QueryString[ "partiallyBlock" ] );
                }
                return _isPartiallyBlocked.Value;
            }
        }

        #endregion

        #region Event Handling Methods

        ///<summary>
        /// Handles the load event
        ///</summary>
        ///<param name="sender">sender</param>
        ///<param name="e">EventArgs</param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the PreRender event
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Scripts and page variables are registered after base.OnPreRender and before the page
            // renders, so the markup can rely on them.
            AddJQueryUI();
            EmbedScriptResource(ResourceType.NotesEditJquery);
            WebControlsScripts.AddOBSelectList(EmbeddedResourceManager, Page);
            AddPageVariable("EnableRowColoring", WebConfiguration.EnableRowColoring);

            //fill localized strings
            strRcNotes = Localize("STR_RC_NOTES");
            strRcNoteText = Localize("STR_RC_NOTETEXT");
            strRcDisallowView = Localize("STR_RC_DISALLOWVIEW");
            strRcDisallowUpdate = Localize("STR_RC_DISALLOWUPDATE");
            strRcDisallowDelete = Localize("STR_RC_DISALLOWDELETE");
            strRcNewNote = Localize("STR_RC_NEW_NOTE");
            strRcCurrentDocument = Localize("STR_RC_CURRENT_DOCUMENT");
            strRcPreviewNotAvailable = Localize("STR_UC_PREVIEWFILENOTAVAILABLE");
            strRcShowDocument = Localize("STR_RC_SHOWDOCUMENT");
            strRcHideDocument = Localize("STR_RC_HIDEDOCUMENT");
            strRcClose = Localize("STR_RC_CLOSE");

            // Note types are fetched only when notes are editable. For read-only notes the list
            // stays as designed and the add button keeps its default state.
            if (!ReadOnlyNotes)
            {
                List<NoteType> noteTypes = GetNoteTypes();
                Note_Types_List.Items.Clear();
                // With no note type available, nothing can be added, so the add button is turned
                // off.
                if (noteTypes.Count == 0)
                {
                    AddNoteButtonEnabled = false;
                }
                else
                {
                    foreach (NoteType type in noteTypes)
                    {
                        // The item value is the type ID. The icon and default text ride along as
                        // attributes for client script to read when a type is chosen.
                        ListItem noteItem = new ListItem(type.Name, type.ID.ToString());
                        noteItem.Attributes.Add("IconId", type.IconId.ToString());
                        noteItem.Attributes.Add("DefaultText", type.DefaultText);
                        noteItem.Attributes.Add("title", type.Name);
                        Note_Types_List.Items.Add(noteItem);
                    }
                }
            }

            // The file type request and the lock request go out in one batch. Responses are read
            // back by position, so the order of the Add calls must match the indexes used below.
            IRequestList requestList = Soa.CreateRequestList();
            IRequest fileTypeRequest = Soa.CreateRequest(@"OnBase\Client", @"DocumentData\GetFileType", Convert.ToString(Context.Session["sessionId"]));
            fileTypeRequest.AddParameter("documentId", DocID.Value);
            IRequest lockRequest = Locking.SOA.CreateLockRequest(Soa, DocID.Value);
            requestList.Add(fileTypeRequest);
            requestList.Add(lockRequest);
            IResponseList responses = Soa.ExecuteRequestList(requestList);

            IResponse fileTypeResponse = responses[0];
            IResponse lockResponse = responses[1];

            // _fileTypeId must be set before setRefreshBool, which reads it.
            _fileTypeId = Convert.ToInt64(fileTypeResponse.Parameters.Values["result"]);
            setRefreshBool();

            var lockInfo = Locking.SOA.ParseLockResponse(lockResponse, DocID.Value);
            _userHasLock = lockInfo.IsLockGranted;
            IsLockedByDocLock = lockInfo.IsLockedByDocLock;
            _lockMessage = lockInfo.ConstructLockMessage("STR_RC_LOCKED_BY_SYSTEM_EDIT_NOTES", "STR_RC_NOTES_READ_ONLY_ANOTHER_USER");

            // A document lock makes the page read-only in style even when the query string did not
            // ask for read-only notes.
            if (ReadOnlyNotes || IsLockedByDocLock)
            {
                // set read only styles.
                PageBody.Attributes.Add("class", "readOnly");
            }
            // Disabling runs after the list is filled, so it overrides an enabled button set
            // earlier.
            if (IsLockedByDocLock)
            {
                AddNoteButtonEnabled = false;
                Note_Types_List.Attributes.Add("disabled", "disabled");
            }
        }
        #endregion

        #region NonPublicMethods

        /// <summary>
        /// Each element of the "noteTypes" list in the response becomes one NoteType. An empty
        /// response list yields an empty result.
        /// </summary>
        private List<NoteType> GetNoteTypes()
        {
            List<NoteType> noteTypes = new List<NoteType>();
            IRequest request = Soa.CreateRequest(@"ONBASE\Client", @"Notes\Create");
            IResponse response = Soa.ExecuteRequest(request);
            IElementList noteTypeElements = response.Parameters.AccessList("noteTypes");
            foreach (Meldanix.Types.Element o in noteTypeElements)
            {
                noteTypes.Add(new NoteType(o));
            }
            return noteTypes;
        }

        /// <summary>
        /// refreshViewer becomes true when the file type is none of ElectronicForm, Html,
        /// HtmlUnicode, Image or Text, or when it is VirtualEForm. Otherwise it keeps its prior
        /// value and is never reset to false here.
        /// </summary>
        private void setRefreshBool()
        {
            //If we aren't looking at an InfoEditor document, we don't need to refresh.
            if (
                !((_fileTypeId != Convert.ToInt64(Meldanix.Controls.Web.GenericViewer.FileTypes.ElectronicForm)) &&
                (_fileTypeId != Convert.ToInt64(Meldanix.Controls.Web.GenericViewer.FileTypes.Html)) &&
                (_fileTypeId != Convert.ToInt64(Meldanix.Controls.Web.GenericViewer.FileTypes.HtmlUnicode)) &&
                (_fileTypeId != Convert.ToInt64(Meldanix.Controls.Web.GenericViewer.FileTypes.Image)) &&
                (_fileTypeId != Convert.ToInt64(Meldanix.Controls.Web.GenericViewer.FileTypes.Text))) ||
                (_fileTypeId == Convert.ToInt64(Meldanix.Controls.Web.GenericViewer.FileTypes.VirtualEForm)))
                refreshViewer = true;
        }

        #endregion

        #region Localized Strings at Code Behind


        private string _STR_RC_NOTETYPE;

        public string Strings_NoteType
        {
            get
            {
                // The localized text is cached after first use. An empty localization result is
                // fetched again on each read.
                if (StringUtils.IsNullOrEmpty(_STR_RC_NOTETYPE))
                    _STR_RC_NOTETYPE = Localize("STR_RC_NOTETYPE", EscapeType.None);
                return _STR_RC_NOTETYPE;
            }
        }


        private string _STR_RC_NOTEDELETE;

        public string Strings_DeleteNote
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_NOTEDELETE))
                    _STR_RC_NOTEDELETE = Localize("STR_RC_NOTEDELETE");
                return _STR_RC_NOTEDELETE;
            }
        }

        private string _STR_RC_SAVE;

        public string Strings_Save
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_SAVE))
                    _STR_RC_SAVE = Localize("STR_RC_SAVE");
                return _STR_RC_SAVE;
            }
        }

        private string _STR_RC_SAVEANDCLOSE;

        public string Strings_SaveAndClose
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_SAVEANDCLOSE))
                    _STR_RC_SAVEANDCLOSE = Localize("STR_RC_SAVEANDCLOSE");
                return _STR_RC_SAVEANDCLOSE;
            }
        }
        private string _STR_RC_CONFIRM_FIX_INVALID;

        public string Strings_ConfirmFixInvalid
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_CONFIRM_FIX_INVALID))
                    _STR_RC_CONFIRM_FIX_INVALID = Localize("STR_RC_CONFIRM_FIX_INVALID", EscapeType.JavaScript);
                return _STR_RC_CONFIRM_FIX_INVALID;
            }
        }

        private string _STR_RC_CONFIRMNOTEDELETE;
        public string Strings_ConfirmDelete
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_CONFIRMNOTEDELETE))
                    _STR_RC_CONFIRMNOTEDELETE = Localize("STR_RC_CONFIRMNOTEDELETE", EscapeType.JavaScript);
                return _STR_RC_CONFIRMNOTEDELETE;
            }
        }

        private string _STR_RC_CONFIRMSAVENOTE;

        public string Strings_ConfirmSave
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_CONFIRMSAVENOTE))
                    _STR_RC_CONFIRMSAVENOTE = Localize("STR_RC_CONFIRMSAVENOTE", EscapeType.JavaScript);
                return _STR_RC_CONFIRMSAVENOTE;
            }
        }

        private string _STR_RC_VIEWSTAPLE;
        public string Strings_ViewStaple
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_VIEWSTAPLE))
                    _STR_RC_VIEWSTAPLE = Localize("STR_RC_VIEWSTAPLE");
                return _STR_RC_VIEWSTAPLE;
            }
        }

        private string _STR_RC_NOTESAVESUCCESSFUL;

        public string Strings_NoteSaved
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_NOTESAVESUCCESSFUL))
                    _STR_RC_NOTESAVESUCCESSFUL = Localize("STR_RC_NOTESAVESUCCESSFUL", EscapeType.JavaScript);
                return _STR_RC_NOTESAVESUCCESSFUL;
            }
        }

        private string _STR_RC_NOTEDELETESUCCESSFUL;

        public string Strings_NoteDeleted
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_STR_RC_NOTEDELETESUCCESSFUL))
                    _STR_RC_NOTEDELETESUCCESSFUL = Localize("STR_RC_NOTEDELETESUCCESSFUL", EscapeType.JavaScript);
                return _STR_RC_NOTEDELETESUCCESSFUL;
            }
        }


        private string _STR_RC_NOTE_ADDFAILED;

        /// <summary>
        /// Gets the localized string for when a note save fails.
        /// </summary>
        public string Strings_NoteAddFailed
        {
            get
            {
                // The null check here caches an empty result too, unlike the IsNullOrEmpty checks
                // above.
                if (_STR_RC_NOTE_ADDFAILED is null)
                    _STR_RC_NOTE_ADDFAILED = Localize("STR_RC_NOTE_ADDFAILED", EscapeType.JavaScript);
                return _STR_RC_NOTE_ADDFAILED;
            }
        }

        #endregion

        #region Web Form Designer generated code

        ///<summary>
        /// Raises Init
        ///</summary>
        ///<param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        protected HtmlGenericControl PageBody;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
        protected DropDownList Note_Types_List;
        #endregion
    }
}
