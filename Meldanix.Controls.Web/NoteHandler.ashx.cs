/*
 * Serves the document viewer's note and staple requests, which arrive as posted form fields, and
 * picks the operation from the "action" field. Each request first parses the form into instance
 * fields, then localizes the error text, then runs one action method. That method builds one or
 * more Notes service requests carrying the session's id, executes them, and writes JSON or nothing
 * back. The listing actions batch the notes, count and fonts requests into one request list and
 * match each response by its request's Guid. Client rotation in degrees becomes a Rotated value,
 * and viewer width and height trade places for quarter turns before they are sent.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.SOA;
using Meldanix.Localization;
using System;
using System.Web;
using System.Text;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Public;
using Meldanix.Logging;
using System.Web.SessionState;
using System.Collections.Generic;
using Meldanix.Public.Generic;
using System.Globalization;
using Meldanix.Web;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// Handles requests for document notes and staples.
    /// </summary>
    public class NoteHandler : MeldanixBaseHandler, IRequiresSessionState, IReadOnlySessionState
    {
        #region Private Variables
        /// <summary>
        /// Raw form value; only "true" in any letter case sets bPresentError, which chooses the
        /// HTML-attribute escaped error text instead of the JavaScript escaped one.
        /// </summary>
        private string strPresentError = null;
        private string strAction = null;
        /// <summary>
        /// Raw form strings stay null when their field is absent, and their numeric twins below
        /// then keep 0. Every action reads these fields, so initRequestVariables must fill them
        /// first.
        /// </summary>
        private string strDocumentId = null;
        private string strXPos = null;
        private string strYPos = null;        
        private string strWidth = null;
        private string strHeight = null;
        private string strNoteId = null;
        private string strPageId = null;
        private string strNoteTypeId = null;
        private string strNoteText = null;
        private string strNoteInfo = null;
        private string strRcErrorOccurred = string.Empty;
        private string strRcErrorOccurredHTML = string.Empty;
        /// <summary>
        /// Parsed with Convert.ToInt64 only when the string is non-null, so an absent field leaves
        /// 0. A present but empty or non-numeric value throws FormatException, which
        /// ProcessHandlerRequest answers with the JSON error.
        /// </summary>
        private long nXPos = 0;
        private long nYPos = 0;
        private long nWidth = 0;
        private long nHeight = 0;
        private long nDocumentId = 0;
        private long nPageId = 0;
        private long nNoteTypeId = 0;
        /// <summary>
        /// Stays -1 when revisionID is absent or empty, and is sent unchanged as the revision id in
        /// every request that carries one.
        /// </summary>
        private long nRevisionId = -1;
        private bool bPresentError = false;
        /// <summary>
        /// Filled with TryParse, so bad text leaves 0 instead of failing the request. createStaple,
        /// getNotesForDoc and getNotesForDocAllPages declare locals with these names that hide the
        /// fields.
        /// </summary>
        private long viewerWidth = 0;
        private long viewerHeight = 0;
	    #endregion
        
        /// <summary>
        /// ProcessHandlerRequest
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest( HttpContext context )
        {
            try
            {
                // Runs before translateStrings and the dispatch because every action method reads
                // the fields it fills.
                initRequestVariables(context);
                translateStrings();

                // Matching is case-sensitive; a missing action is null and falls to default like
                // an unknown one, and the ArgumentException becomes the JSON error below.
                switch(strAction)
                {
                    // "create" uses the posted position, rotation and viewer size and returns the
                    // note plus its font, while "add" places the note at 0,0 and returns only the
                    // note.
                    case "create":
                        createNote(context);
                        break;
                    case "delete":
                        deleteNote(context);
                        break;
                    case "staple":
                        createStaple(context);
                        break;
                    case "update":
                        updateNoteList(context);
                        break;
                    case "getNoteCount":
                        getNoteCount(context);
                        break;
                    // Sends only text and flags for one note, with no position or size.
                    case "updateOnePositionless":
                        updateSingleNote(context);
                        break;
                    case "getChangeNoteTypes":
                        getChangeNoteTypes(context);
                        break;
                    case "getNotesForDocument":
                        getNotesForDoc(context);
                        break;
                    case "getNotesForDocumentAllPages":
                        getNotesForDocAllPages(context);
                        break;
                    case "logViewedAction":
                        logViewedAction(context);
                        break;
                    case "add":
                        addNewNote(context);
                        break;
                    default:
                        throw new ArgumentException("invalid note action");
                }

            }
            catch (InvalidAppServerSessionException)
            {
                // Rethrown unchanged so a session failure does not become a JSON error message.
                throw;
            }
            catch( Exception e )
            {
                // Logs the exception before the client gets the generic localized text.
                ErrorViewerWriter.Write( e );

                // Send JSON formatted message

                var resultMsg = new { Error = ( ( bPresentError == true ) ? strRcErrorOccurredHTML : strRcErrorOccurred ) };
                context.Response.Write( MeldanixWebBase.Json.SerializeObject( resultMsg ) );  
                // Ends the response so no further output follows the error JSON.
                context.Response.End();
            }
        }
        /// <summary>
        /// Tells the Notes\LogView service which notes were viewed: it builds one "n" element per
        /// NoteInfo entry from only its ID and NoteTypeID, sends them with the raw documentID form
        /// value, and writes nothing back.
        /// </summary>
        private void logViewedAction(HttpContext context)
        {
            string noteInfoText = context.Request.Form["NoteInfo"];

            // Expects NoteInfo to be a JSON array of objects whose fields map onto NoteUpdateData.
            List<NoteUpdateData> noteList = (List<NoteUpdateData>)MeldanixWebUtility.ScriptSerializer.Deserialize(noteInfoText, typeof(List<NoteUpdateData>));
            ElementList notesList = new ElementList("notes");

            foreach (NoteUpdateData note in noteList)
            {
                Element noteElement = new Element("n");
                noteElement.Properties["id"] = note.ID;
                noteElement.Properties["noteTypeID"] = note.NoteTypeID; //NoteTypeID is passed into handler as a NoteFlavor, so I can use the same NoteUpdateData structure
                notesList.Add(noteElement);
            }

            // The session id is read from session state and converted to a string for each service
            // call.
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT",
                "Notes\\LogView",
                Convert.ToString(context.Session["sessionId"]));
            request.AddParameter("notes", notesList);
            request.AddParameter("docId", context.Request.Form["documentID"]);
            MeldanixWebBase.Soa.ExecuteRequest(request);
        }

        /// <summary>
        /// Copies the posted fields into the instance fields and parses the numeric ones. Only the
        /// viewer sizes tolerate bad text; the other numbers throw on non-numeric input.
        /// </summary>
        private void initRequestVariables(HttpContext context)
        {
            strPresentError = context.Request.Form["presentError"];
            strAction = context.Request.Form["action"];
            strDocumentId = context.Request.Form["documentID"];
            strXPos = context.Request.Form["xpos"];
            strYPos = context.Request.Form["ypos"];
            strWidth = context.Request.Form["width"];
            strHeight = context.Request.Form["height"];
            strNoteId = context.Request.Form["noteID"];
            strPageId = context.Request.Form["pageID"];
            strNoteTypeId = context.Request.Form["noteTypeID"];
            strNoteText = context.Request.Form["noteText"];
            strNoteInfo = context.Request.Form["hdnNoteInfo"];
            // Example: revisionID "12" gives 12, while an absent field or "" gives -1 without
            // attempting a parse.
            nRevisionId = ( ( context.Request.Form["revisionID"] != null && context.Request.Form["revisionID"] != "" ) ? Convert.ToInt64( context.Request.Form["revisionID"] ) : -1 );

            if( strXPos != null )               { nXPos = Convert.ToInt64( strXPos ); }
            if( strYPos != null )               { nYPos = Convert.ToInt64( strYPos ); }
            if( strWidth != null)               { nWidth = Convert.ToInt64( strWidth ); }
            if( strHeight != null )             { nHeight = Convert.ToInt64( strHeight ); }
            if( strDocumentId != null )         { nDocumentId = Convert.ToInt64( strDocumentId ); }
            if( strNoteTypeId != null )         { nNoteTypeId = Convert.ToInt64( strNoteTypeId ); }
            if( strPageId != null )             { nPageId = Convert.ToInt64( strPageId ); }
            // Invariant, case-insensitive comparison, so "True" and "TRUE" both select the
            // HTML-escaped error text.
            if( string.Compare( strPresentError, "true", true, System.Globalization.CultureInfo.InvariantCulture ) == 0 ){ bPresentError = true; }

            // Viewer sizes use TryParse, so "abc" leaves viewerWidth at 0 instead of throwing.
            if (context.Request.Form["viewerWidth"] != null)
            {
                long width;

                if (long.TryParse(context.Request.Form["viewerWidth"], out width))
                {
                    viewerWidth = width;
                }
            }

            if (context.Request.Form["viewerHeight"] != null)
            {
                long height;

                if (long.TryParse(context.Request.Form["viewerHeight"], out height))
                {
                    viewerHeight = height;
                }
            }
        }

        /// <summary>
        /// One entry of the NoteInfo JSON array. updateNoteList maps X, Y, W and H to XPos, YPos,
        /// width and height, and logViewedAction reads only ID and NoteTypeID.
        /// </summary>
        public class NoteUpdateData
        {
            public long ID { get; set; }
            public long X { get; set; }
            public long Y { get; set; }
            public long W { get; set; }
            public long H { get; set; }
            public string Text { get; set; }
            public long NoteTypeID { get; set; }
        }

        /// <summary>
        /// One entry of the backStaples JSON array read by createStaple; each entry carries its own
        /// viewer size and rotation for the page it is stapled to.
        /// </summary>
        public class StapleInfo
        {
            public long docID { get; set; }
            public long revID { get; set; }
            public long pageID { get; set; }
            public bool html { get; set; }
            public long xpos { get; set; }
            public long ypos { get; set; }
            public bool overlay { get; set; }
            public long viewerHeight { get; set; }
            public long viewerWidth { get; set; }
            public long rotation { get; set; }
            public long filetype { get; set; }
            public long displaytype { get; set; }
        }
        
        /// <summary>
        /// Creates a note through Notes\Add at the posted position and page. It sends the rotation
        /// and the rotation-adjusted viewer size, then writes back the created note and its font as
        /// JSON.
        /// </summary>
        private void createNote(HttpContext context)
        {
            
            // build new note request using Note Service
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT",
                "Notes\\Add",
                Convert.ToString(context.Session["sessionId"]));
            
            // add parameters to the notes service request
            request.AddParameter("docId", nDocumentId);
            request.AddParameter("revId", nRevisionId);
            request.AddParameter("noteTypeId", nNoteTypeId);
            request.AddParameter("noteText", strNoteText);

            // only send the Overlay parameter if the client supplied one
            if (!StringUtils.IsNullOrEmpty(context.Request.Form["overlay"]))
            {
                // Convert.ToBoolean accepts "true" or "false" in any case; any other text throws
                // FormatException.
                request.AddParameter("Overlay", Convert.ToBoolean(context.Request.Form["overlay"]));
            }

            // build note position element for request
            Element notePosition = new Element("notePos");
            notePosition["XPos"] = nXPos;
            notePosition["YPos"] = nYPos;
            notePosition["Height"] = nHeight;
            notePosition["Width"] = nWidth;
            // add notePosition element to request as a parameter
            request.AddParameter("notePosition", notePosition);

            // get and add the pageId to the request
            request.AddParameter("pageID", nPageId);

            // A missing rotation field converts to 0 and maps to Rotated.None; any degree value
            // other than 0, 90, 180, 270 or 360 also maps to None.
            long rotationDegrees = Convert.ToInt64(context.Request.Form["rotation"]);
            Rotated rotation = degreesToRotated(rotationDegrees);
            request.AddParameter("PageRotation", rotation);

            // Uses the TryParse'd fields. Example: with width 800 and height 600 at 90 degrees,
            // PageHeight is sent as 800 and PageWidth as 600.
            long height = this.viewerHeight;
            long width = this.viewerWidth;
            swapHeightAndWidthBasedOnRotation(rotation, ref height, ref width);

            request.AddParameter("PageHeight", height);
            request.AddParameter("PageWidth", width);

            // execute the service request
            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);

            // setup data model to send back to client
            NoteInstance note = GetNoteInstanceFromResponse(response);
            // The font comes from the "noteFont" element of the same response; if that element is
            // absent, an exception is thrown after the note has already been created.
            NoteFont font = GetFontInstanceFromResponse(response);
            // Serialized as {note: ..., fonts: [font]}, so the single font is sent as a one-item
            // list.
            var resultMsg = new
            {
                note = note,
                fonts = new List<NoteFont>
                {
                    font
                }
            };


            // send JSON formatted message back
            var responseText = MeldanixWebBase.Json.SerializeObject(resultMsg);
            context.Response.Write(responseText);
        }
        /// <summary>
        /// Returns the note font carried by an add response, or throws when the response has no
        /// "noteFont" element.
        /// </summary>
        private NoteFont GetFontInstanceFromResponse(IResponse response)
        {
            NoteFont info = null;
            Element NoteElement = response.Parameters.AccessElement("noteFont") as Element;
            if (NoteElement != null)
            {
                info = noteFontInstanceFromElement(NoteElement);
            }
            else
            {
                throw new Exception("Unable to get the note element from the notes service response.");
            }
            return info;
        }
        /// <summary>
        /// Copies the font fields from the service element, converting each value to its typed
        /// property.
        /// </summary>
        private NoteFont noteFontInstanceFromElement(Element noteFontElement)
        {
            NoteFont font = new NoteFont
            {
                ID = Convert.ToInt64(noteFontElement["ID"]),
                faceName = Convert.ToString(noteFontElement["faceName"]),
                height = Convert.ToInt32(noteFontElement["height"]),
                strikethrough = Convert.ToBoolean(noteFontElement["strikethrough"]),
                underline = Convert.ToBoolean(noteFontElement["underline"]),
                italic = Convert.ToBoolean(noteFontElement["italic"]),
                weight = Convert.ToInt32(noteFontElement["weight"])
            };

            return font;
        }

        /// <summary>
        /// Adds a note of the posted type with no text, page or size at position 0,0 and writes
        /// only the resulting NoteInstance as JSON.
        /// </summary>
        private void addNewNote(HttpContext context)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\Client",
                "Notes\\Add",
                Convert.ToString(context.Session["sessionId"]));
            request.AddParameter("docId", nDocumentId);
            request.AddParameter("revId", nRevisionId);
            request.AddParameter("noteTypeID", nNoteTypeId);

            Element notePosition = new Element("notePos");
            notePosition["XPos"] = 0;
            notePosition["YPos"] = 0;
            request.AddParameter("notePosition", notePosition);

            request.AddParameter("PageWidth", 1L); // don't care, not used with zero x/y/h/w
            request.AddParameter("PageHeight", 1L); // don't care, not used with zero x/y/h/w

            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);

            Element NoteElement = response.Parameters.AccessElement("note") as Element;
            NoteInstance addedNote = GetNoteInstanceFromResponse(response);
            context.Response.Write(MeldanixWebBase.Json.SerializeObject(addedNote)); // send response
        }

        /// <summary>
        /// Swaps the passed height and width in place for quarter turns (CW, CCW) and leaves them
        /// unchanged for None, Flip and Full. Example: height 600 and width 800 with CW become
        /// height 800 and width 600.
        /// </summary>
        private void swapHeightAndWidthBasedOnRotation(Rotated rotation, ref long height, ref long width)
        {
            switch (rotation)
            {
                case Rotated.None:
                case Rotated.Flip:
                case Rotated.Full:
                    break;
                case Rotated.CW:
                case Rotated.CCW:
                    long temp = height;
                    height = width;
                    width = temp;
                    break;
            }
        }

        /// <summary>
        /// Maps exact degree values to Rotated. Example: 270 gives CCW. Unlisted values such as 45,
        /// -90 or 450 leave the initial Rotated.None.
        /// </summary>
        private Rotated degreesToRotated(long rotation)
        {
            Rotated rotated = Rotated.None;

            switch(rotation)
            {
                case 0:
                    rotated = Rotated.None;
                    break;
                case 90:
                    rotated = Rotated.CW;
                    break;
                case 180:
                    rotated = Rotated.Flip;
                    break;
                case 270:
                    rotated = Rotated.CCW;
                    break;
                case 360:
                    rotated = Rotated.Full;
                    break;
            }

            return rotated;
        }

        /// <summary>
        /// Sends position, size, type and optional text for several notes in one
        /// Notes\UpdateMultiple request. It does nothing when NoteInfo is empty or missing, and
        /// writes nothing back.
        /// </summary>
        private void updateNoteList(HttpContext context)
        {
            string noteInfoText = context.Request.Form["NoteInfo"];

            if (StringUtils.IsNotNullOrEmpty(noteInfoText))
            {
                List<NoteUpdateData> noteList = (List<NoteUpdateData>)MeldanixWebUtility.ScriptSerializer.Deserialize(noteInfoText, typeof(List<NoteUpdateData>));
                ElementList notesList = new ElementList( "notes" );

                foreach (NoteUpdateData note in noteList)
                {
                    var current = new Element("noteInfo");
                    current.Properties["ID"] = note.ID;
                    current.Properties["XPos"] = note.X;
                    current.Properties["YPos"] = note.Y;
                    current.Properties["width"] = note.W;
                    current.Properties["height"] = note.H;
                    current.Properties["TypeID"] = note.NoteTypeID;
                    if (note.Text != null)
                    {
                        // Text is only set when present, after its digits are converted to
                        // invariant digits; a null Text leaves the property off the element.
                        current.Properties["Text"] = DateTimeFormatUtility.ConvertToInvariantDigits(note.Text);
                    }
                    notesList.Add(current);
                }
                IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT",
                    "Notes\\UpdateMultiple",
                    Convert.ToString(context.Session["sessionId"]));
                request.AddParameter("docId", nDocumentId);
                request.AddParameter("revisionID", nRevisionId);
                request.AddParameter("noteInfoList", notesList);
                // A missing overlay field converts to false.
                request.AddParameter("Overlay", Convert.ToBoolean(context.Request.Form["overlay"]));

                long rotationDegrees = Convert.ToInt64(context.Request.Form["rotation"]);
                Rotated rotation = degreesToRotated(rotationDegrees);
                request.AddParameter("PageRotation", rotation);

                long height = 0;
                long width = 0;
                // degreesToRotated only returns the five cases handled there, so the starting
                // zeros are always replaced by the field values, swapped for quarter turns.
                swapHeightWidthForRotation(rotation, ref height, ref width);

                // This request takes ViewerWidth and ViewerHeight, whereas createNote sends
                // PageWidth and PageHeight.
                request.AddParameter("ViewerWidth", width);
                request.AddParameter("ViewerHeight", height);

                IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);
            }
        }

        /// <summary>
        /// Unlike swapHeightAndWidthBasedOnRotation, this ignores the incoming values and writes
        /// the viewerHeight and viewerWidth fields into them. They are swapped for CW and CCW.
        /// </summary>
        private void swapHeightWidthForRotation(Rotated rotation, ref long height, ref long width)
        {
            switch(rotation)
            {
                case Rotated.None:
                case Rotated.Flip:
                case Rotated.Full:
                    height = viewerHeight;
                    width = viewerWidth;
                    break;
                case Rotated.CW:
                case Rotated.CCW:
                    height = viewerWidth;
                    width = viewerHeight;
                    break;
            }
        }

        /// <summary>
        /// Updates one note's text and flags through Notes\Update. It reads the document id from
        /// the "docID" field rather than "documentID", and writes nothing back.
        /// </summary>
        private void updateSingleNote(HttpContext context)
        {  
            // get post values
            long docID = Convert.ToInt64(context.Request.Form["docID"]);
            long noteID = Convert.ToInt64(context.Request.Form["noteID"]);
            string text = Convert.ToString(context.Request.Form["noteText"]);
            // A missing noteFlags field converts to 0.
            long noteFlags = Convert.ToInt64(context.Request.Form["noteFlags"]);
            
            // build note update request to be sent
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT",
                "Notes\\Update",
                Convert.ToString(context.Session["sessionId"]));
            request.AddParameter("docId", docID);
            request.AddParameter("noteID", noteID);
            request.AddParameter("noteText", DateTimeFormatUtility.ConvertToInvariantDigits(text) );
            request.AddParameter("noteFlags", noteFlags);

            // execute update
            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);
        }
        
        /// <summary>
        /// Staples the current page's front position to one or more back pages. Each side's viewer
        /// size is adjusted for that side's own rotation. The notes returned by the service are
        /// written back as a JSON array.
        /// </summary>
        private void createStaple(HttpContext context)
        {
            // create staple request for soa client
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "Notes\\Staple",
                Convert.ToString(context.Session["sessionId"]));
            
            bool overlay = Convert.ToBoolean(context.Request.Form["overlay"]);
            long fileType = Convert.ToInt64(context.Request.Form["filetype"]);
            // These locals hide the fields and use Convert.ToInt64, so a missing value is 0 but
            // bad text throws, unlike the TryParse used for the fields.
            long viewerHeight = Convert.ToInt64(context.Request.Form["viewerHeight"]);
            long viewerWidth = Convert.ToInt64(context.Request.Form["viewerWidth"]);
            long rotation = Convert.ToInt64(context.Request.Form["rotation"]);
            string backStaplesJson = context.Request.Form["backStaples"];
            // backStaples must be a JSON array of StapleInfo-shaped objects.
            List<StapleInfo> backStaples = (List<StapleInfo>)MeldanixWebUtility.ScriptSerializer.Deserialize(backStaplesJson, typeof(List<StapleInfo>));

            Rotated rotationAsRotated = degreesToRotated(rotation);
            swapHeightAndWidthBasedOnRotation(rotationAsRotated, ref viewerHeight, ref viewerWidth);

            // adding parameters to the staple request using the request object
            request.AddParameter("docId", nDocumentId);
            request.AddParameter("revId", nRevisionId);
            request.AddParameter("pageID", nPageId);
            request.AddParameter("frontXPosition", nXPos);
            request.AddParameter("frontYPosition", nYPos);
            request.AddParameter("overlay", overlay);
            request.AddParameter("viewerHeight", viewerHeight);
            request.AddParameter("viewerWidth", viewerWidth);
            // Rotation goes out as raw degrees, while the width and height sent above are already
            // swapped for quarter turns.
            request.AddParameter("viewerRotation", rotation);
            request.AddParameter("filetypeID", fileType);

            // constructing back staples for request
            ElementList backStaplesElement = new ElementList("backStaples");

            foreach(StapleInfo info in backStaples)
            {
                Element staple = new Element("staple");
                long viewerHeightForStaple = info.viewerHeight;
                long viewerWidthForStaple = info.viewerWidth;
                // Example: a back staple with viewerHeight 600, viewerWidth 800 and rotation 270
                // is sent as backViewerHeight 800 and backViewerWidth 600.
                swapHeightAndWidthBasedOnRotation(degreesToRotated(info.rotation), ref viewerHeightForStaple, ref viewerWidthForStaple);

                staple.Properties["backDocumentID"] = info.docID;
                staple.Properties["backRevisionID"] = info.revID;
                staple.Properties["backPageID"] = info.pageID;
                staple.Properties["backXPosition"] = info.xpos;
                staple.Properties["backYPosition"] = info.ypos;
                staple.Properties["backOverlay"] = info.overlay;
                staple.Properties["backViewerHeight"] = viewerHeightForStaple;
                staple.Properties["backViewerWidth"] = viewerWidthForStaple;
                staple.Properties["backViewerRotation"] = info.rotation;
                staple.Properties["backFileTypeID"] = info.filetype;

                backStaplesElement.Add(staple);
            }

            // add back staples element to request as a parameter
            request.AddParameter("backStaples", backStaplesElement);

            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);

            // setup data model to send back to client
            StringBuilder sb = new StringBuilder();
            Boolean first = true;

            ElementList NoteList = response.Parameters.AccessList("notes") as ElementList;
            foreach (Element sData in NoteList)
            {
                if (!first)
                {
                    sb.Append(",");
                }
                first = false;

                NoteInstance data = noteInstanceFromElement(sData);
                sb.Append(MeldanixWebBase.Json.SerializeObject(data));
            }

            context.Response.Write(string.Format("[{0}]", sb.ToString()));
        }
        
        /// <summary>
        /// Deletes one note through Notes\Delete. A missing noteID converts to 0, and nothing is
        /// written back.
        /// </summary>
        private void deleteNote(HttpContext context)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT",
                "Notes\\Delete",
                Convert.ToString(context.Session["sessionId"]));
            request.AddParameter("docId", nDocumentId);
            request.AddParameter("noteId", Convert.ToInt64(strNoteId));
            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);
        }

        /// <summary>
        /// Writes the bare note count for the document revision as the response body.
        /// </summary>
        private void getNoteCount(HttpContext context)
        {
            IRequest request = GetNotesCountRequest(nDocumentId, nRevisionId);
            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);
            context.Response.Write(parseGetNotesCountResponse(response));
        }
        
        /// <summary>
        /// Lists note types for the posted noteFlavor and writes them as a hand-built JSON array of
        /// {id, name} objects.
        /// </summary>
        private void getChangeNoteTypes(HttpContext context)
        {
            StringBuilder sb = new StringBuilder();

            // Build notes service request
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT",
                "Notes\\GetNoteTypes",
                Convert.ToString(context.Session["sessionId"]));
            request.AddParameter("noteFlavor", Convert.ToInt64(context.Request.Form["noteFlavor"]));

            // Execute soa call with builder request
            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);

            // parse soa response object and serialize into output string builder
            ElementList noteTypes = response.Parameters.AccessList("noteTypes") as ElementList;
            Boolean first = true;

            foreach (Element n in noteTypes)
            {
                if (!first)
                {
                    sb.Append(",");
                }
                first = false;

                NoteType type = new NoteType(n);
                sb.Append(MeldanixWebBase.Json.SerializeObject(type));
            }

            context.Response.Write(string.Format("[{0}]", sb.ToString()));
        }

        #region "localization methods"
        /// <summary>
        /// Localizes the same resource twice, once escaped for JavaScript and once for an HTML
        /// attribute; ProcessHandlerRequest picks one when an action fails.
        /// </summary>
        private void translateStrings()
        {
            // Localization of strings
            strRcErrorOccurred = MeldanixWebBase.Localize("STR_RC_ERROROCCURRED", EscapeType.JavaScript);
            strRcErrorOccurredHTML = MeldanixWebBase.Localize("STR_RC_ERROROCCURRED", EscapeType.HtmlAttribute);
        }

        /// <summary>
        /// Wraps a service element and exposes its ID and Name as id and name. Reads and writes go
        /// straight through to the element, so serializing a NoteType emits the element's current
        /// values.
        /// </summary>
        public class NoteType
        {
	        private Element _element = new Element();

            public NoteType() { }
            public NoteType(Element e)
            {
                _element = e;
            }

            public long id
            {
                get {
                    return Convert.ToInt64(_element["ID"]);
                }
                set {
                    _element["ID"] = value;
                }
            }
            public string name
            {
                get {
                    return Convert.ToString(_element["Name"]);
                }
                set {
                    _element["Name"] = value;
                }
            }
        }
	    #endregion

        /// <summary>
        /// Fetches the notes, note count and fonts for one page in a single batched service call
        /// and writes {notes, noteFonts, noteCount}. The posted viewer size is sent unswapped,
        /// together with the Rotated value.
        /// </summary>
        private void getNotesForDoc(HttpContext context)
        {
            long rotationFromClientInDegrees = Convert.ToInt64(context.Request.Form["rotation"]);
            long viewerHeight = Convert.ToInt64(context.Request.Form["viewerHeight"]);
            long viewerWidth = Convert.ToInt64(context.Request.Form["viewerWidth"]);
            bool overlay = Convert.ToBoolean(context.Request.Form["overlay"]);
            Rotated rotationAsRotated = degreesToRotated(rotationFromClientInDegrees);
            
            var requests = MeldanixWebBase.Soa.CreateRequestList();
            var getNotesRequest = GetNotesForDocumentRequest(nDocumentId, nRevisionId, nPageId, viewerWidth, viewerHeight, rotationAsRotated, overlay);
            var getNotesCountRequest = GetNotesCountRequest(nDocumentId, nRevisionId);
            var getNoteFontsRequest = GetNoteFontsRequest(nDocumentId, nRevisionId, nPageId);
            requests.Add(getNotesRequest);
            requests.Add(getNotesCountRequest);
            requests.Add(getNoteFontsRequest);
            var responses = MeldanixWebBase.Soa.ExecuteRequestList(requests);

            // Responses are looked up by each request's Guid, so the order of the requests in the
            // list does not matter.
            var getNotesResponse = responses.GetResponse(getNotesRequest.Guid);
            var getNotesCountResponse = responses.GetResponse(getNotesCountRequest.Guid);
            var getNoteFontsResponse = responses.GetResponse(getNoteFontsRequest.Guid);
            var notes = parseGetNotesForDocument(getNotesResponse);
            var fonts = parseNoteFonts(getNoteFontsResponse);
            var noteCount = parseGetNotesCountResponse(getNotesCountResponse);

            var resultMsg = new
            {
                notes = notes,
                noteFonts = fonts,
                noteCount = noteCount
            };

            context.Response.Write(MeldanixWebBase.Json.SerializeObject(resultMsg));
        }

        /// <summary>
        /// Same as getNotesForDoc but asks for notes on every page. It passes -1 instead of nPageId
        /// as the page id of the fonts request.
        /// </summary>
        private void getNotesForDocAllPages(HttpContext context)
        {
            long rotationFromClientInDegrees = Convert.ToInt64(context.Request.Form["rotation"]);
            long viewerHeight = Convert.ToInt64(context.Request.Form["viewerHeight"]);
            long viewerWidth = Convert.ToInt64(context.Request.Form["viewerWidth"]);
            bool overlay = Convert.ToBoolean(context.Request.Form["overlay"]);
            Rotated rotationAsRotated = degreesToRotated(rotationFromClientInDegrees);

            var requests = MeldanixWebBase.Soa.CreateRequestList();
            var getNotesRequest = GetNotesForDocumentAllPagesRequest(nDocumentId, nRevisionId, viewerWidth, viewerHeight, rotationAsRotated, overlay);
            var getNotesCountRequest = GetNotesCountRequest(nDocumentId, nRevisionId);
            var getNoteFontsRequest = GetNoteFontsRequest(nDocumentId, nRevisionId, -1);
            requests.Add(getNotesRequest);
            requests.Add(getNotesCountRequest);
            requests.Add(getNoteFontsRequest);
            var responses = MeldanixWebBase.Soa.ExecuteRequestList(requests);

            var getNotesResponse = responses.GetResponse(getNotesRequest.Guid);
            var getNotesCountResponse = responses.GetResponse(getNotesCountRequest.Guid);
            var getNoteFontsResponse = responses.GetResponse(getNoteFontsRequest.Guid);
            var notes = parseGetNotesForDocument(getNotesResponse);
            var fonts = parseNoteFonts(getNoteFontsResponse);
            var noteCount = parseGetNotesCountResponse(getNotesCountResponse);

            var resultMsg = new
            {
                notes = notes,
                noteFonts = fonts,
                noteCount = noteCount
            };

            context.Response.Write(MeldanixWebBase.Json.SerializeObject(resultMsg));
        }

        /// <summary>
        /// Converts each element of the "NoteFonts" list into a NoteFont, keeping the response
        /// order.
        /// </summary>
        private IEnumerable<NoteFont> parseNoteFonts(IResponse noteFontsResponse)
        {
            List<NoteFont> fonts = new List<NoteFont>();
            ElementList NoteElement = noteFontsResponse.Parameters.AccessList("NoteFonts") as ElementList;

            foreach (Element noteFontElement in NoteElement)
            {
                fonts.Add(noteFontInstanceFromElement(noteFontElement));
            }

            return fonts;
        }
        
        /// <summary>
        /// Single-request form of the page listing: it builds, executes and parses one
        /// GetNotesForDocument call, taking the session id from HttpContext.Current.
        /// </summary>
        public static List<NoteInstance> GetNotesForDocument(long docID, long revisionID, long pageID, long viewerWidth, long viewerHeight, Rotated rotation, Boolean overlay)
        {
            IRequest request = GetNotesForDocumentRequest(docID, revisionID, pageID, viewerWidth, viewerHeight, rotation, overlay);
            IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);
            return parseGetNotesForDocument(response);
        }

        /// <summary>
        /// Returns the note carried by an add response, or throws when the response has no "note"
        /// element.
        /// </summary>
        public static NoteInstance GetNoteInstanceFromResponse(IResponse addNoteResponse)
        {
            NoteInstance info = null;
            Element NoteElement = addNoteResponse.Parameters.AccessElement("note") as Element;
            if (NoteElement != null)
            {
                info = noteInstanceFromElement(NoteElement); // set note instance
            }
            else
            {
                throw new Exception("Unable to get the note element from the notes service response.");
            }
            return info;
        }

        /// <summary>
        /// Maps a note element from an add or staple response. Its keys differ from those
        /// parseGetNotesForDocument reads, and allowModify is the inverse of readOnly.
        /// </summary>
        private static NoteInstance noteInstanceFromElement(Element noteElement)
        {
            NoteInstance n = new NoteInstance();
            n.id = Convert.ToInt64(noteElement["id"]);
            n.createdDate = DateTimeFormatUtility.GetRTLDateTimeDisplayString(Convert.ToString(noteElement["creationTime"]));
            n.createdByUser = HttpUtility.HtmlEncode(Convert.ToString(noteElement["UserName"]));
            // The title has its digits substituted, is HTML-encoded, and then gets RTL markers
            // with the flag true.
            n.title = DateTimeFormatUtility.AddRTLUnicodeMarkers(
                HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(noteElement["Title"]))), true);
            n.text = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(noteElement["Text"])), false);
            n.stapleDocumentID = Convert.ToInt64(noteElement["stapledToID"]);
            n.allowModify = !Convert.ToBoolean(noteElement["readOnly"]);
            n.allowDelete = Convert.ToBoolean(noteElement["canDelete"]);
            n.isAnnotation = Convert.ToBoolean(noteElement["isAnnotation"]);
            n.isFirstViewing = Convert.ToBoolean(noteElement["firstViewing"]);
            n.flavor = Convert.ToInt64(noteElement["flavor"]);
            n.noteType = Convert.ToInt64(noteElement["NoteTypeID"]);
            long noteDisplayFlags = Convert.ToInt64(noteElement["noteDisplayFlags"]);
            long noteFlags = Convert.ToInt64(noteElement["noteFlags"]);
            n.flags = noteFlags;
            long color = Convert.ToInt64(noteElement["color"]);
            n.display = new NoteDisplaySettings {
                remainsInViewer = ((noteDisplayFlags & 0x0200) != 0),  // REMAINSINVIEWER 
                hideWindow = Convert.ToBoolean(noteElement["hideWindow"]),
                hexColor = "#" + ConvertColor(color), 
                useLightText = UseLightText(color),
                iconID = Convert.ToInt64(noteElement["iconid"]),
                fontID = Convert.ToInt64(noteElement["fontID"]),
                unscaledX = Convert.ToInt64(noteElement["left"]),
                unscaledY = Convert.ToInt64(noteElement["top"]),
                unscaledHeight = Convert.ToInt64(noteElement["height"]),
                unscaledWidth = Convert.ToInt64(noteElement["width"]),
                movable = Convert.ToBoolean(noteElement["movable"]),
                flags = noteDisplayFlags,
            };
            return n;
        }
        /// <summary>
        /// Returns true only when all three channels are below 90. Example: 0x202020 has 32 in each
        /// channel and gives true, while green 90 gives false.
        /// </summary>
        static bool UseLightText(long backgroundColor)
        {
            bool retVal = false;

            // use light text when the note's background color is dark
            retVal = (getRed(backgroundColor) < 90 && getGreen(backgroundColor) < 90 && getBlue(backgroundColor) < 90 );
            return retVal;
        }

        /// <summary>
        /// Turns the packed color into six hex digits in red, green, blue order, padding each
        /// channel to two digits. Example: 0x336699 gives red 0x99, green 0x66, blue 0x33, so
        /// "996633"; callers add "#".
        /// </summary>
        public static string ConvertColor(long noteColor)
        {
            long red = getRed(noteColor);
            long green = getGreen(noteColor);
            long blue = getBlue(noteColor);

            string r = Convert.ToString(red, 16);
            string g = Convert.ToString(green, 16);
            string b = Convert.ToString(blue, 16);

            if (g.Length == 1)
            {
                g = "0" + g;
            }
            if(b.Length == 1)
            {
                b = "0" + b;
            }
            if(r.Length == 1)
            {
                r = "0" + r;
            }
            
            return r + g + b;
        }

        /// <summary>
        /// Red is the lowest byte of the packed value.
        /// </summary>
        private static long getRed(long color)
        {
            return color & 0x000000FF;
        }

        private static long getGreen(long color)
        {
            // Masking the second byte and dividing by 0x100 shifts it down into 0 to 255.
            return (color & 0x0000FF00) / 0x100;
        }

        private static long getBlue(long color)
        {
            // Masking the third byte and dividing by 0x10000 shifts it down into 0 to 255.
            return (color & 0x00FF0000) / 0x10000;
        }

        /// <summary>
        /// Reads the "count" value; a missing value converts to 0.
        /// </summary>
        private static long parseGetNotesCountResponse(IResponse noteCountResponse)
        {
            return Convert.ToInt64(noteCountResponse.Parameters.Values["count"]);
        }

        /// <summary>
        /// Maps each element of the "NotesInfo" list into a NoteInstance, using the listing
        /// service's key names. It also sets isEmpty from the processed text and the print flags,
        /// which noteInstanceFromElement does not.
        /// </summary>
        private static List<NoteInstance> parseGetNotesForDocument(IResponse notesResponse)
        {
            List<NoteInstance> notes = new List<NoteInstance>();

            ElementList NoteList = notesResponse.Parameters.AccessList("NotesInfo") as ElementList;
            foreach (Element noteData in NoteList)
            {
                NoteInstance n = new NoteInstance();
                n.id = Convert.ToInt64(noteData["ID"]);
                n.createdDate = DateTimeFormatUtility.GetRTLDateTimeDisplayString(Convert.ToString(noteData["CreationDate"]));
                n.createdByUser = HttpUtility.HtmlEncode(Convert.ToString(noteData["userName"]));
                n.title =
                    DateTimeFormatUtility.AddRTLUnicodeMarkers(
                    HttpUtility.HtmlEncode(
                    DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(noteData["noteTitle"]))), true);
                n.text = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(noteData["noteText"])), false);
                n.isEmpty = StringUtils.IsNullOrEmpty(n.text);
                n.isAnnotation = Convert.ToBoolean(noteData["isAnnotation"]);
                n.allowModify = Convert.ToBoolean(noteData["allowModify"]);
                n.allowDelete = Convert.ToBoolean(noteData["allowDelete"]);
                n.isFirstViewing = Convert.ToBoolean(noteData["firstViewing"]);
                n.stapleDocumentID = Convert.ToInt64(noteData["stapledToID"]);
                n.flavor = Convert.ToInt64(noteData["flavor"]);
                n.noteType = Convert.ToInt64(noteData["NoteTypeID"]);
                n.flags = Convert.ToInt64(noteData["noteFlags"]);
                n.alwaysPrint = Convert.ToBoolean(noteData["alwaysPrint"]);
                n.neverPrint = Convert.ToBoolean(noteData["neverPrint"]);
                long noteColor = Convert.ToInt64(noteData["noteColor"]);
                n.display = new NoteDisplaySettings
                {
                    remainsInViewer = Convert.ToBoolean(noteData["remainsInViewer"]),
                    hideWindow = Convert.ToBoolean(noteData["hideWindow"]),
                    hexColor = "#" + ConvertColor(noteColor),
                    useLightText = UseLightText(noteColor),
                    iconID = Convert.ToInt64(noteData["iconID"]),
                    movable = Convert.ToBoolean(noteData["movable"]),
                    unscaledX = Convert.ToInt64(noteData["xPos"]),
                    unscaledY = Convert.ToInt64(noteData["yPos"]),
                    unscaledHeight = Convert.ToInt64(noteData["height"]),
                    unscaledWidth = Convert.ToInt64(noteData["width"]),
                    flags = Convert.ToInt64(noteData["noteDisplayFlags"]),
                    fontID = Convert.ToInt64(noteData["fontID"])
                };
                
                notes.Add(n);
            }
            
            return notes;
        }

        /// <summary>
        /// Reads the session id from HttpContext.Current, so it only works while a request is being
        /// handled.
        /// </summary>
        private static IRequest GetNotesCountRequest(long docID, long revisionID)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "Notes\\GetNotesCount",
                System.Web.HttpContext.Current.Session["sessionId"].ToString());
            request.AddParameter("docId", docID);
            request.AddParameter("revId", revisionID);
            return request;
        }

        /// <summary>
        /// Public builder for a page's notes request, used by the batched listing and by
        /// GetNotesForDocument; nothing is executed here.
        /// </summary>
        public static IRequest GetNotesForDocumentRequest(long docID, long revisionID, long pageID, long viewerWidth, long viewerHeight, Rotated rotation, Boolean overlay)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "Notes\\GetNotesForDocument",
                Convert.ToString(System.Web.HttpContext.Current.Session["sessionID"]));
            request.AddParameter("DocumentId", docID);
            request.AddParameter("PageId", pageID);
            request.AddParameter("RevisionId", revisionID);
            request.AddParameter("ViewerWidth", viewerWidth);
            request.AddParameter("ViewerHeight", viewerHeight);
            request.AddParameter("PageRotation", rotation);
            request.AddParameter("Overlay", overlay);
            return request;
        }

        /// <summary>
        /// Same as GetNotesForDocumentRequest without a page id, asking the service for notes on
        /// every page.
        /// </summary>
        public static IRequest GetNotesForDocumentAllPagesRequest(long docID, long revisionID, long viewerWidth, long viewerHeight, Rotated rotation, Boolean overlay)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest( "ONBASE\\CLIENT", "Notes\\GetNotesForDocumentAllPages", Convert.ToString( System.Web.HttpContext.Current.Session["sessionID"] ) );
            request.AddParameter("DocumentId", docID);
            request.AddParameter("RevisionId", revisionID);
            request.AddParameter("ViewerWidth", viewerWidth);
            request.AddParameter("ViewerHeight", viewerHeight);
            request.AddParameter("PageRotation", rotation);
            request.AddParameter("Overlay", overlay);
            return request;
        }

        /// <summary>
        /// Builds the note fonts request for the document, revision and page; the all-pages path
        /// passes -1 as the page id.
        /// </summary>
        private IRequest GetNoteFontsRequest(long documentID, long revisionID, long pageID)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "Notes\\GetNotesFonts");
            request.AddParameter("DocumentID", documentID);
            request.AddParameter("RevisionID", revisionID);
            request.AddParameter("PageID", pageID);
            return request;
        }
    }
}
