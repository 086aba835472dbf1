using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using Meldanix.Applications.Web;
using System.Web.Script.Serialization;
using Meldanix.Types;
using Meldanix.Controls.Web.ContextMenu;
using System.Web.SessionState;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// This control emits one client script that builds a NoteControl from the serialized
    /// configuration. It either attaches the control and loads notes on window load, or only
    /// exposes a lazy factory.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:NoteCtrl runat=server></{0}:NoteCtrl>")]
    public class NoteCtrl : MeldanixWebControl, IRequiresSessionState
    {
        /// <summary>
        /// Used for notes that have been loaded from the Database, but not rendered.
        /// </summary>
        List<NoteInstance> _noteData;

        private bool _attachAndLoadNotes = true;

        /// <summary>
        /// Creates a note control that will attach itself to a known element (when loaded by the option parameters) 
        /// and will load all the notes from the database.
        /// </summary>
        public NoteCtrl()
        {
            _attachAndLoadNotes = true;
        }

        /// <summary>
        /// Creates a note control that can be configured to load information about the notes from the database
        /// without rendering the notes automatically.
        /// </summary>
        /// <param name="attachAndLoadNotes"></param>
        public NoteCtrl(bool attachAndLoadNotes = true)
        {
            _attachAndLoadNotes = attachAndLoadNotes;
        }

        /// <summary>
		/// Used to serialize objects into JSON.
		/// </summary>
        JavaScriptSerializer serializer = new JavaScriptSerializer();

        /// <summary>
        /// Handler for notes that have been retrieved from the database.
        /// </summary>
		public delegate void NoteDataLoaded(IEnumerable<NoteInstance> noteData);

        /// <summary>
		/// Event that will be fired when notes have been retrieved from the database.
		/// </summary>
		public event NoteDataLoaded OnNoteDataLoaded;

        /// <summary>
        /// Gets or sets the note configuration.
        /// </summary>
        public NoteConfiguration Configuration
        {
            get
            {
                return _config;
            }
            set
            {
                _config = value;
            }
        }

        private NoteConfiguration _config = new NoteConfiguration();

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            EmbeddedScripts.RegisterClientScriptResource(Page, EmbeddedScripts.DataValidation);
            Context.GetEmbeddedResourceManager().Scripts.Include<NoteCtrl>("NoteControl", "Meldanix.Controls.Web.NoteCtrl.NoteControl.js");
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // The stylesheet URL is set before serialization so the client receives it inside
            // noteConfig.
            Configuration.styleSheetUrl = Page.ClientScript.GetWebResourceUrl(typeof(NoteCtrl), "Meldanix.Controls.Web.NoteCtrl.NoteControl.css");

            // Create the Base Styles
            if (Configuration.appendBaseStylesOnServer)
            {
                string styleSheet = String.Format("{1}<link id='{2}' rel='stylesheet' type='text/css' href='{0}' />{1}",
                                Configuration.styleSheetUrl, Environment.NewLine, "noteCSS");

                Control lc = new LiteralControl(styleSheet);

                // The link tag goes into the page head when possible. Otherwise it is rendered
                // inline with this control.
                if (Page.Header != null && !Page.Header.Controls.IsReadOnly)
                {
                    Page.Header.Controls.Add(lc);
                }
                else
                {
                    Controls.Add(lc);
                }
            }

            // Adding the Context Menu Control to this controls child controls
            ContextMenu.ContextMenu noteMenu = new ContextMenu.ContextMenu();
            noteMenu.ID = "noteMenu";
            // A static client ID makes the menu's ID in the config match the DOM id exactly.
            noteMenu.ClientIDMode = ClientIDMode.Static;
            Controls.Add(noteMenu);
            _config.contextMenuID = noteMenu.ClientID;

            // Begin creating the window for us to insert scripts on.
            TranslateStrings();
            StringBuilder scriptToAdd = new StringBuilder();

            scriptToAdd.AppendLine("(function(win){");

            // This generates the configuration from Server -> Client
            scriptToAdd.AppendFormat("var noteConfig = {0};", serializer.Serialize(Configuration));

            // This will be the target for all future inserts of notes
            string target = "document.body";
            
            // In factory mode, no notes are fetched and OnNoteDataLoaded never fires. The first
            // caller's mergeConfig wins, and later calls reuse the instance.
            if (!_attachAndLoadNotes) // We only want to create the note control and allow someone to attach it
            {
                scriptToAdd.Append(@"window.getNoteControl = function(mergeConfig){
				if(!$OB.utils.exists(window.OBNoteControl)){
					if($OB.utils.exists(mergeConfig)){

					noteConfig = $OB.utils.merge(noteConfig, mergeConfig);
					}

					window.OBNoteControl = new NoteControl(noteConfig, noteMenu);
				}
				return window.OBNoteControl;}");
            }
            else if (!StringUtils.IsNullOrEmpty(Configuration.divContainer))
            {
                scriptToAdd.AppendLine(" $OB(win).addEvent('load', function() {");
                scriptToAdd.AppendLine(GetNotesDynamicScript());
                // divContainer is placed into the script unescaped, so it must be a plain element
                // id without quotes.
                target = string.Format("document.getElementById('{0}')", Configuration.divContainer);

                scriptToAdd.AppendLine("win.OBNoteControl = new NoteControl(noteConfig, noteMenu); ");
                scriptToAdd.AppendFormat("win.OBNoteControl.attach({0});", target);
                scriptToAdd.AppendLine("win.OBNoteControl.loadNotes(noteInstanceArray); })");
            }


            else if (!StringUtils.IsNullOrEmpty(Configuration.frameElement))
            {
                scriptToAdd.AppendLine(" $OB(win).addEvent('load', function(){");

                scriptToAdd.AppendLine(GetNotesDynamicScript());
                scriptToAdd.AppendFormat("function getFrame(){{return frames['{0}']}};", Configuration.frameElement);

                // The script polls every 50 ms while the frame still shows blank.aspx, then waits
                // for readyState complete before attaching the control to the frame window.
                scriptToAdd.Append(@"bootStrap();
				function bootStrap(){
					var targetWin = getFrame();

					if (/blank\.aspx/i.test(targetWin.location.href)){
						setTimeout(function () { bootStrap(targetWin) }, 50);
					}
					else{
						if (targetWin.document.readyState == 'complete'){
							win.OBNoteControl = new NoteControl(noteConfig, noteMenu);
							win.OBNoteControl.attach(targetWin);
							win.OBNoteControl.loadNotes(noteInstanceArray);
						}
						else{
							$OB(targetWin.document).onReadyStateChange('complete', function (){bootStrap()});
						}}}})");
            }


            else
            {
                scriptToAdd.AppendLine("$OB(win).addEvent('load', function(){");
                scriptToAdd.AppendLine(GetNotesDynamicScript());
                scriptToAdd.AppendLine("win.OBNoteControl = new NoteControl(noteConfig, noteMenu);");
                scriptToAdd.AppendLine("win.OBNoteControl.attach(document.body);");
                scriptToAdd.AppendLine("win.OBNoteControl.loadNotes(noteInstanceArray); })");
            }
            scriptToAdd.AppendLine("})(window, $OB);");

            // The script is registered once per page under the key "noteData", so only the first
            // NoteCtrl on a page emits its script.
            Page.ClientScript.RegisterClientScriptBlock(typeof(NoteCtrl), "noteData", scriptToAdd.ToString(), true);
        }

        private string GetNotesDynamicScript()
        {
            StringBuilder notesToAdd = new StringBuilder();
            // This hits the server on every render. The result is stored in _noteData and then
            // filtered.
            _noteData = NoteHandler.GetNotesForDocument(_config.docID, _config.revisionID, _config.pageID, _config.originalDocWidth, _config.originalDocHeight, _config.Rotation, _config.overlay);

            if (_config.IsPrintFormat)
            {
                // In print format, notes flagged neverPrint are dropped before handlers and the
                // client see them.
                _noteData = _noteData.Where(n => !n.neverPrint).ToList();
            }

            // Subscribers receive the filtered list before it is written into the script.
            OnNoteDataLoaded?.Invoke(_noteData);
            
            notesToAdd.AppendLine();
            notesToAdd.AppendLine("var noteInstanceArray = [];");

            foreach (NoteInstance ni in _noteData)
            {

                // Each note is serialized on its own, so an empty list yields just an empty array.
                notesToAdd.AppendLine("noteInstanceArray.push(" + serializer.Serialize(ni) + ");");
            }
            string result = notesToAdd.ToString();
            return result;
        }

        private void TranslateStrings()
        {
            _config.strRcDeleteNote = Localize("STR_RC_NOTEDELETE");
            _config.strRcConfirmNoteDelete = Localize("STR_RC_CONFIRMNOTEDELETE");
            _config.strRcViewStapleDocument = Localize("STR_RC_VIEWSTAPLE");
            _config.strRcChangeNoteType = Localize("STR_RC_CHANGE_NOTE_TYPE");
            _config.strRcOverLimitNote = Localize("STR_RC_OVERLIMIT_NOTE");
        }
    }
}
