/*
 * Handles physician acknowledgment requests by dispatching on the action query value: gettext,
 * save or update. GetText returns the configured acknowledgment text. Save forwards posted form
 * fields describing one note, and Update reads a JSON body and sends new note positions to the
 * HealthcareWebViewer service. Each action catches its own errors, logs them and answers with a
 * JSON failure object and status 400; success writes a JSON object with status 200. Both outcomes
 * then flush the response and end the request.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Public;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Web;
using Types = Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Handler for managing physician acknowledgment changes.
    /// 
    /// Takes a request with an Action parameter of either GetText, Save, or Update.
    /// </summary>
    internal sealed class PhysicianAcknowledgmentHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// The switch compares case-sensitively, so an action of GetText in the query does not
        /// match gettext and throws.
        /// </summary>
        private const string GET_TEXT_ACTION = "gettext";
        private const string SAVE_ACTION = "save";
        private const string UPDATE_ACTION = "update";

        protected override void ProcessHandlerRequest(HttpContext context)
        {
            Guard.VerifyArgumentNotNull(context, "context");

            var action = context.Request.QueryString["action"];

            switch (action)
            {
                case GET_TEXT_ACTION:
                    GetText(context);
                    break;
                case SAVE_ACTION:
                    Save(context);
                    break;
                case UPDATE_ACTION:
                    Update(context);
                    break;
                default:
                    // A missing action gives the message "Unrecognized Action: " with nothing
                    // after it; this exception is not caught here.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unrecognized Action: {0}", action));
            }
        }

        /// <summary>
        /// Like Save and Update, this action logs any error and writes a failure response.
        /// </summary>
        private void GetText(HttpContext context)
        {
            try
            {
                string respText = "";

                IRequest req = MeldanixWebBase.Soa.CreateRequest("HealthcareWebViewer", "GetPhysicianAcknowledgmentText");
                IResponse resp = MeldanixWebBase.Soa.ExecuteRequest(req);

                // The service returns the text in its text parameter, which becomes respData.
                respText = resp.Parameters.Values["text"].ToString();
                WriteSuccesfulResponse(context, respText);
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogErrorProfile(ex, "Error getting text for Physician Acknowledgment");
                WriteUnsuccessfulResponse(context);
            }
        }

        private void Save(HttpContext context)
        {
            try
            {
                // Form values are passed on as strings; any absent field is added as null.
                NameValueCollection data = context.Request.Form;
                IRequest req = MeldanixWebBase.Soa.CreateRequest("HealthcareWebViewer", "SavePhysicianAcknowledgementNote");
                req.AddParameter("noteText", data["noteText"]);
                req.AddParameter("docID", data["documentID"]);
                req.AddParameter("fileTypeID", data["fileTypeID"]);
                req.AddParameter("revisionID", data["revisionID"]);
                req.AddParameter("pageNum", data["pageNum"]);
                req.AddParameter("width", data["width"]);
                req.AddParameter("height", data["height"]);
                req.AddParameter("xPos", data["xPos"]);
                req.AddParameter("yPos", data["yPos"]);
                MeldanixWebBase.Soa.ExecuteRequest(req);
                
                WriteSuccesfulResponse(context);
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogErrorProfile(ex, "Error Saving Physician Acknowledgment.");
                WriteUnsuccessfulResponse(context);
            }
        }

        private void Update(HttpContext context)
        {
            try
            {
                // The JSON body is read from the request stream; malformed JSON throws and is
                // answered with the failure response.
                var data = ReadUpdateData(context.Request.InputStream);

                IRequest req = MeldanixWebBase.Soa.CreateRequest("HealthcareWebViewer", "UpdatePhysicianAcknowledgments");
                req.AddParameter("docID", data.DocumentID);
                req.AddParameter("fileTypeID", data.FileTypeID);
                req.AddParameter("revisionID", data.RevisionID);

                var notes = new Types.ElementList();
                // A null NoteData array throws here and leads to the failure response; an empty
                // array sends an empty notes list.
                foreach(UpdateAcknowledgmentData.Note note in data.NoteData)
                {
                    // Each note becomes an element named by its id, carrying only ID, XPos and
                    // YPos.
                    notes.Add(new Types.Element(note.ID.ToString(), "ID", note.ID, "XPos", note.XPos, "YPos", note.YPos));
                }
                req.AddParameter("notes", notes);

                MeldanixWebBase.Soa.ExecuteRequest(req);

                WriteSuccesfulResponse(context);
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogErrorProfile(ex, "Error Updating Physician Acknowledgment.");
                WriteUnsuccessfulResponse(context);
            }

        }

        private UpdateAcknowledgmentData ReadUpdateData(Stream stream)
        {
            using (StreamReader sr = new StreamReader(stream))
            {
                // Rewinds to the start so the whole body is read even if the stream was already
                // consumed.
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                var jsonVals = sr.ReadToEnd();
                return MeldanixWebBase.Json.DeserializeJsonString<UpdateAcknowledgmentData>(jsonVals);
            }
        }

        private void WriteSuccesfulResponse(HttpContext context, string result = "")
        {
            // success is the string "true", not a boolean, and respData defaults to an empty
            // string.
            context.Response.Write(MeldanixWebUtility.JSON.Instance.SerializeObject(new { success = "true", respData = result }));
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = (int)HttpStatusCode.OK;
            FinishResponse(context);
        }

        private void WriteUnsuccessfulResponse(HttpContext context)
        {
            context.Response.Write(MeldanixWebUtility.JSON.Instance.SerializeObject(new { success = "false", respData = "" }));
            context.Response.ContentType = "application/json";
            // Every caught failure is reported as 400, whatever its cause.
            context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
            FinishResponse(context);
        }

        private void FinishResponse(HttpContext context)
        {
            // Flush sends the buffered JSON; SuppressContent blocks any later output, and
            // CompleteRequest skips the rest of the pipeline.
            context.Response.Flush();
            context.Response.SuppressContent = true;
            context.ApplicationInstance.CompleteRequest();
        }

    }
}
