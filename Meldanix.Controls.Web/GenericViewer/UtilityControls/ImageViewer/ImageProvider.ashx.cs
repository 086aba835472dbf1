/*
 * Serves an image viewer's browser requests over HTTP. A dispatcher reads an action name from the
 * query string or form and routes it to one private handler per action. The image handlers resolve
 * a document token, fetch the page through a shared static cache keyed partly by session,
 * optionally thumbnail or scale it, and stream the bytes back. Every other handler turns posted
 * form fields or a JSON body into a service-layer request, executes it, and writes a JSON reply.
 * Most JSON handlers that fail write a failure object and then rethrow, so the dispatcher's catch
 * logs the exception. The nested private classes are the JSON request bodies and the reply shapes.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Services.Client;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.SessionState;
using Meldanix.Logging;
using Meldanix.Applications.Web.Security;
using System.Web.Script.Serialization;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    /// <summary>
    /// This class handles requests from the legacy image viewer for new document images as well as information about those
    /// images from the server.
    /// </summary>
    public class ImageProvider : MeldanixBaseHandler, IReadOnlySessionState
    {
        /// <summary>
        /// Subtracted from a viewport dimension in calculateScale when the page, fitted to that
        /// dimension, would overflow the other one; it is used only when the request has no
        /// scrollBarWidth value.
        /// </summary>
        private const long DEFAULT_SCROLLBAR_WIDTH = 17;
        private const long DEFAULT_ROTATION_DEGREES = 0;
        /// <summary>
        /// Width and height limits passed to GetThumbnail when getPage is asked for a thumbnail;
        /// thumbnails skip calculateScale entirely.
        /// </summary>
        private const long DEFAULT_THUMBNAIL_WIDTH = 140;
        private const long DEFAULT_THUMBNAIL_HEIGHT = 175;
        /// <summary>
        /// Static, so one cache instance is shared by every request and every handler instance in
        /// the process; getPage and getPageInfo both pass the caller's session id along with
        /// document, page, revision, file type, overlay, token and encoding.
        /// </summary>
        private static ImageCache _cache = ImageCache.Instance;

        // The 'ProcessHandlerRequest' function parses the request and decides what response to give to the client.
        // Parameters:
        // - context: An object that allows us to execute SOAP calls and build an HTTP response
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            // Every handler runs inside this try, so an exception it rethrows ends in the single
            // log call below instead of reaching the ASP.NET pipeline; any JSON a handler wrote
            // before rethrowing stays in the response.
            try
            {
                // The action may arrive in either the query string or the posted form; an unknown
                // or missing action falls to the default branch and the response is left empty.
                switch (MeldanixWebUtility.QueryStringOrForm(context.Request, "action"))
                {
                    // The client requests the raw image data for a particular document, revision, and fileType.
                    case "getPage":
                        // The session only supplies the id string; Convert.ToString turns a
                        // missing session value into an empty string rather than null, and that
                        // string is what reaches the cache.
                        getPage(context.Request, context.Response, Convert.ToString(context.Session["sessionId"]));
                        break;
                    // The client requests information about the particular document image (dimensions, bits per pixel, etc).
                    case "getPageInfo":
                        getPageInfo(context.Request, context.Response, Convert.ToString(context.Session["sessionId"]));
                        break;
                    // Cross-reference, text search and report generation read posted form fields
                    // rather than a JSON body, unlike the page edit actions further down.
                    case "crossReference":
                        crossReference(context.Request, context.Response);
                        break;
                    case "textSearch":
                        executeTextSearch(context.Request, context.Response);
                        break;
                    // The client requests for a generation of report of a specific page but the desired report will be only a list of text lines printed with a delimeter
                    // that accommodates for the search type. PositionalSearch will be comma delimeted [(1,103,20),(1,233,54)] where (pageNum, x, y), while
                    // literal search will be comma delimeted also but different [(123, 345, TextTyped), (444, 555, AnotherText)] where (LineNumTextIsOn, TotalLinesAboveTextIsOn, TextSearchedFor)
                    case "generateListReport":
                        generateListReport(context.Request, context.Response);
                        break;
                    case "saveEncoding":
                        // Nothing is written back for this action, so the client receives an empty
                        // body when the save succeeds.
                        saveEncoding(context.Request);
                        break;
                    case "saveUserSetting":
                        saveUserSetting(context.Request, context.Response);
                        break;
                    case "savePageRotation":
                        savePageRotation(context.Request, context.Response);
                        break;
                    case "saveRedactions":
                        saveRedactions(context.Request, context.Response);
                        break;
                    case "saveMarkups":
                        saveMarkups(context.Request, context.Response);
                        break;
                    case "GetSavedSignatures":
                        GetSavedSignatures(context.Request, context.Response);
                        break;
                    case "ApplySignatures":
                        ApplySignatures(context.Request, context.Response);
                        break;
                    // The delete, move and add handlers all read a JSON request body through
                    // FromJson, so the client must post JSON for these actions.
                    case "DeletePageFromNonRevisableDocument":
                        DeletePageFromNonRevisableDocument(context.Request, context.Response);
                        break;
                    case "DeletePageFromRevisableDocument":
                        DeletePageFromRevisableDocument(context.Request, context.Response);
                        break;
                    case "MovePage":
                        MovePage(context.Request, context.Response);
                        break;
                    case "AddPageToExistingDocument":
                        AddPageToExistingDocument(context.Request, context.Response);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception once for every action; this catch writes nothing to the
                // response, so the client sees whatever the handler wrote before failing, or an
                // empty body.
                ErrorViewerWriter.Write(ex, true, default(string), Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Handler for the request to soft delete all pages from a revisable document.
        /// </summary>
        /// <param name="httpRequest">The request object.</param>
        /// <param name="httpResponse">The response object.</param>
        private void DeletePageFromRevisableDocument(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            // Set before the try so the failure object written in the catch also goes out as JSON.
            httpResponse.ContentType = "application/json";
            try
            {
                // The body is read into the deletion request shape shared with the non-revisable
                // handler; this handler forwards the token XML, post data, log action, document
                // ID, key and legacy flag, and the other handler forwards a different subset.
                var postData = FromJson<PageDeletionRequest>(httpRequest);
                var request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Controls", "Viewer\\DeletePageFromRevisableDocument");
                request.AddParameter("tokenXML", postData.TokenXml);
                request.AddParameter("postData", postData.PostData);
                request.AddParameter("logAction", postData.LogAction);
                request.AddParameter("documentID", postData.DocumentID);
                request.AddParameter("key", postData.Key);
                request.AddParameter("legacyReturnProps", postData.LegacyReturnProps);
                var response = MeldanixWebBase.Soa.ExecuteRequest(request);

                // A non-null errorMessage from the service wins over status: the reply is success
                // false with the service's own text, and no exception is thrown, so nothing is
                // logged.
                if (response.Parameters.Values["errorMessage"] != null)
                {
                    var errorMessage = response.Parameters.Values["errorMessage"].ToString();
                    var pageDeletionResponse = new { success = false, message = errorMessage };
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageDeletionResponse));
                }
                else
                {
                    // status is read only when no error is reported; if the service returns no
                    // status value, ToString throws, the catch writes the localized failure
                    // object, and the rethrow sends the exception to the dispatcher log.
                    var pageDeletionResponse = new { success = true, message = response.Parameters.Values["status"].ToString() };
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageDeletionResponse));
                }
            }
            catch (Exception)
            {
                var pageDeletionResponse = new { success = false, message = MeldanixWebBase.Localization.Localize("STR_RC_ERRORSAVINGPAGEDELETIONS") };
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageDeletionResponse));
                // Rethrowing after writing keeps the failure in the log while the client still
                // gets a well-formed JSON reply.
                throw;
            }
        }

        /// <summary>
        /// Handler for the request to delete all pages from a non-revisable document.
        /// </summary>
        /// <param name="httpRequest">The request object.</param>
        /// <param name="httpResponse">The response object.</param>
        private void DeletePageFromNonRevisableDocument(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            // As in the revisable case, the JSON content type is set ahead of the try so both the
            // success and failure replies carry it.
            httpResponse.ContentType = "application/json";
            try
            {
                // Only documentID, fileTypeID and pageRange are forwarded here; PageRange is
                // deserialized as a single long, so the client must send a number rather than a
                // textual range, or deserialization throws into the catch.
                var postData = FromJson<PageDeletionRequest>(httpRequest);
                var request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Controls", "Viewer\\DeletePageFromNonRevisableDocument");
                request.AddParameter("documentID", postData.DocumentID);
                request.AddParameter("fileTypeID", postData.FileTypeID);
                request.AddParameter("pageRange", postData.PageRange);
                var response = MeldanixWebBase.Soa.ExecuteRequest(request);

                // Same reply contract as the revisable handler: a service errorMessage gives
                // success false carrying that text, otherwise success true carries the status
                // text.
                if (response.Parameters.Values["errorMessage"] != null)
                {
                    var errorMessage = response.Parameters.Values["errorMessage"].ToString();
                    var pageDeletionResponse = new { success = false, message = errorMessage };
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageDeletionResponse));
                }
                else
                {
                    var pageDeletionResponse = new { success = true, message = response.Parameters.Values["status"].ToString() };
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageDeletionResponse));
                }
            }
            catch (Exception)
            {
                // The catch uses the same localized deletion error string as the revisable handler
                // before rethrowing.
                var pageDeletionResponse = new { success = false, message = MeldanixWebBase.Localization.Localize("STR_RC_ERRORSAVINGPAGEDELETIONS") };
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageDeletionResponse));
                throw;
            }
        }

        /// <summary>
        /// Handler for the request to change the position of a document page.
        /// </summary>
        /// <param name="httpRequest">The request object.</param>
        /// <param name="httpResponse">The response object.</param>
        private void MovePage(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            httpResponse.ContentType = "application/json";
            try
            {
                Meldanix.Public.IRequest request = null;

                // The move request carries no revision for the target document; the source page is
                // named by its page, document, revision and file type IDs, and the action string
                // and commitNewPage flag are forwarded unchanged for the service to interpret.
                var postData = FromJson<PageMoveRequest>(httpRequest);
                request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Controls", "Viewer\\ReorderPage");
                request.AddParameter("action", postData.Action);
                request.AddParameter("documentID", postData.DocumentID);
                request.AddParameter("fileTypeID", postData.FileTypeID);
                request.AddParameter("insertBeforePage", postData.InsertBeforePage);
                request.AddParameter("srcPageID", postData.SourcePageId);
                request.AddParameter("srcDocumentID", postData.SourceDocumentId);
                request.AddParameter("srcRevisionID", postData.SourceRevisionId);
                request.AddParameter("srcFileTypeID", postData.SourceFileTypeId);
                request.AddParameter("commitNewPage", postData.CommitNewPage);
                var response = MeldanixWebBase.Soa.ExecuteRequest(request);
                // A returned errorMessage becomes success false with that text and is not logged;
                // only exceptions reach the catch and the dispatcher log.
                if (response.Parameters.Values["errorMessage"] != null)
                {
                    var errorMessage = response.Parameters.Values["errorMessage"].ToString();
                    var pageSavedResponse = new { success = false, message = errorMessage };
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageSavedResponse));
                }
                else
                {
                    var pageSavedResponse = new { success = true, message = response.Parameters.Values["status"].ToString() };
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageSavedResponse));
                }
            }
            catch (Exception)
            {
                // Failure text here is the localized reorder error, distinct from the string the
                // deletion handlers use.
                var pageSavedResponse = new { success = false, message = MeldanixWebBase.Localization.Localize("STR_RC_ERRORSAVINGPAGEREORDERS") };
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageSavedResponse));
                throw;
            }
        }
        
        /// <summary>
        /// Returns the signature definitions configured for a document as a JSON array of Signature
        /// objects; there is no try block, so a failed service call writes nothing and the
        /// exception goes straight to the dispatcher log.
        /// </summary>
        private void GetSavedSignatures(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            httpResponse.ContentType = "application/json";
            // The document ID comes from the posted form, not JSON; a missing docID converts to 0
            // rather than failing.
            var documentId = Convert.ToInt64(httpRequest.Form["docID"]);

            var request = MeldanixWebBase.Soa.CreateRequest("CANVAS", "Core\\Signatures\\GetConfiguredSignaturesForDocument");
            request.AddParameter("documentID", documentId);
            var response = MeldanixWebBase.Soa.ExecuteRequest(request);

            // Each element in the signatures list is converted by the Signature constructor, which
            // also unpacks its locations and flag bits; an empty list serializes as [].
            var signatureList = response.Parameters.AccessList("signatures");

            var signatureArray = new List<Signature>();
            foreach (Element signature in signatureList)
            {
                signatureArray.Add(new Signature(signature));
            }

            httpResponse.Write(MeldanixWebBase.Json.SerializeObject(signatureArray));
        }

        private void ApplySignatures(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            httpResponse.ContentType = "application/json";
            try
            {
                // The body carries the target document and a list of markup models, one per
                // signature placed.
                var postData = FromJson<ESignatureRequest>(httpRequest);
                var markupsModel = new SignatureMarkupsSaveStateModel();

                var request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Controls", "Viewer\\ApplySignatures");

                foreach (var esignature in postData.ESignatures)
                {
                    // Color and markup type from the client are overwritten, so every applied
                    // signature is stored black and typed as a signature markup whatever the
                    // client posted.
                    esignature.Color = "#000000";
                    esignature.MarkupType = Common.Core.ImageMarkupType.Signature;
                    markupsModel.SignatureMarkups.Add(esignature);
                }
                request.AddParameter("documentId", postData.DocumentId);
                request.AddParameter("revisionId", postData.RevisionId);
                request.AddParameter("fileTypeId", postData.FileTypeId);
                // The models travel inside the save-state model's BackingElement, which is added
                // only after the loop has filled it with every signature.
                request.AddParameter("signatureMarkupsSaveStateModel", markupsModel.BackingElement);
                var response = MeldanixWebBase.Soa.ExecuteRequest(request);

                // The reply is built from the newDocumentProperties element of the service
                // response; if that element is absent the access throws and control moves to the
                // catch.
                var documentProperties = response.Parameters.AccessElement("newDocumentProperties").Properties;
                var newDocumentId = Convert.ToInt64(documentProperties["DocumentId"]);
                var newRevisionId = Convert.ToInt64(documentProperties["RevisionId"]);
                var newFileTypeId = Convert.ToInt64(documentProperties["FileTypeId"]);
                // Anonymous members take the variable names, so the JSON keys are success,
                // newDocumentId, newRevisionId and newFileTypeId.
                var redactionResponse = new { success = true, newDocumentId, newRevisionId, newFileTypeId};

                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(redactionResponse));
            }
            catch (Exception)
            {
                // Unlike the other JSON handlers, no failure object is written; any exception is
                // replaced by one with a fixed message, so the dispatcher logs that text and the
                // client receives an empty body.
                throw new Exception("No signature was saved.");
            }

        }

        /// <summary>
        /// Saves redaction rectangles for one document revision and replies with the IDs the
        /// service reports for the redacted result, plus whether the original was removed.
        /// </summary>
        private void saveRedactions(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            httpResponse.ContentType = "application/json";
            try
            {
                // The client sends a document token instead of a document ID; the ID is resolved
                // on the server through SecurityTokenMap below.
                var postData = FromJson<RedactionRequest>(httpRequest);

                var request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Redactions\\SaveRedactions");
                // The direct cast requires the token lookup to yield a long; a null result throws
                // and is reported through the catch.
                var documentID = (long)SecurityTokenMap.Retrieve(postData.documentToken);
                request.AddParameter("documentID", documentID);
                request.AddParameter("revisionID", postData.revisionID);
                request.AddParameter("fileTypeID", postData.fileTypeID);
                request.AddParameter("isOverlaid", postData.isOverlaid);
                request.AddParameter("comment", postData.comment);
                var redactions = new Meldanix.Types.ElementList();

                // Each posted redaction becomes one "redaction" element with its page, flavor and
                // rectangle copied property by property; if the body has no redactions array the
                // property stays null and the foreach throws into the catch.
                foreach (var item in postData.redactions)
                {
                    var element = new Element("redaction");
                    element.Properties["pageID"] = item.pageID;
                    element.Properties["flavor"] = item.flavor;
                    element.Properties["width"] = item.width;
                    element.Properties["height"] = item.height;
                    element.Properties["top"] = item.top;
                    element.Properties["left"] = item.left;
                    redactions.Add(element);
                }

                request.AddParameter("redactions", redactions);
                var response = MeldanixWebBase.Soa.ExecuteRequest(request);
                // Convert turns a missing result value into 0 for the IDs and false for the
                // removal flag rather than throwing.
                var newDocumentID = Convert.ToInt64(response.Parameters.Values["newDocumentID"]);
                var newRevisionID = Convert.ToInt64(response.Parameters.Values["newRevisionID"]);
                var newRenditionID = Convert.ToInt64(response.Parameters.Values["newRenditionID"]);
                var originalRemoved = Convert.ToBoolean(response.Parameters.Values["redactRemovesOriginal"]);

                // The success reply renames newDocumentID to newDocID and redactRemovesOriginal to
                // redactionRemovesOriginal; those are the keys the JSON carries.
                var redactionResult = new { success = true, newDocID = newDocumentID, newRevisionID = newRevisionID, newRenditionID = newRenditionID, redactionRemovesOriginal = originalRemoved, message = MeldanixWebBase.Localization.Localize("STR_RC_REDACTIONSUCCESSFUL") };
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(redactionResult));
            }
            catch (Exception)
            {
                // The failure object carries only success and a localized message; the exception
                // is then rethrown for the dispatcher to log.
                var redactionResult = new { success = false, message = MeldanixWebBase.Localization.Localize("STR_RC_ERRORSAVINGREDACTIONS") };
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(redactionResult));
                throw;
            }
        }

        /// <summary>
        /// Saves annotation markups through the markup service and replies with a localized success
        /// message only; no IDs from the service response are returned.
        /// </summary>
        private void saveMarkups(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            httpResponse.ContentType = "application/json";
            try
            {
                // As with redactions, the document is named by token and its ID is resolved
                // server-side before the request is built.
                var postData = FromJson<MarkupRequest>(httpRequest);

                var request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Markups\\SaveMarkups");
                var documentID = (long)SecurityTokenMap.Retrieve(postData.documentToken);
                request.AddParameter("documentID", documentID);
                request.AddParameter("revisionID", postData.revisionID);
                request.AddParameter("fileTypeID", postData.fileTypeID);
                request.AddParameter("comment", postData.comment);
                var markups = new Meldanix.Types.ElementList();

                // Font values stay strings as posted; fontSize is stored under textHeight and
                // fontBold under textWeight, so the service-side names differ from the client's.
                foreach (var item in postData.markups)
                {
                    var element = new Element("markup");
                    element.Properties["pageID"] = item.pageID;
                    element.Properties["flavor"] = item.flavor;
                    element.Properties["color"] = item.color;
                    element.Properties["lineweight"] = item.lineweight;
                    element.Properties["width"] = item.width;
                    element.Properties["height"] = item.height;
                    element.Properties["top"] = item.top;
                    element.Properties["left"] = item.left;
                    element.Properties["text"] = item.text;
                    element.Properties["textHeight"] = item.fontSize;
                    element.Properties["textUnderline"] = item.fontUnderline;
                    element.Properties["textItalic"] = item.fontItalic;
                    element.Properties["textWeight"] = item.fontBold;
                    element.Properties["fontFamily"] = item.fontFamily;
                    markups.Add(element);
                }

                request.AddParameter("markups", markups);
                // The response is not inspected; reaching the next line without an exception
                // counts as success.
                var response = MeldanixWebBase.Soa.ExecuteRequest(request);

                var redactionResult = new { success = true, message = MeldanixWebBase.Localization.Localize("STR_UC_SAVE_MARKUPS_SUCCESS") };
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(redactionResult));
            }
            catch (Exception)
            {
                // Failure uses the generic save-failed string; the rethrow still sends the
                // exception to the dispatcher log.
                var redactionResult = new { success = false, message = MeldanixWebBase.Localization.Localize("STR_UC_SAVE_FAILED") };
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(redactionResult));
                throw;
            }
        }

        /// <summary>
        /// Stores one named user setting from a JSON body with Key and Value; it replies success
        /// true whenever the service call returns, and a failure writes nothing and goes to the
        /// dispatcher log.
        /// </summary>
        private void saveUserSetting(HttpRequest request, HttpResponse response)
        {
            var postData = FromJson<UserSetting>(request);

            var soaRequest = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "ImageProvider\\SaveUserSetting");
            soaRequest.AddParameter("name", postData.Key);
            soaRequest.AddParameter("value", postData.Value);
            var soaResponse = MeldanixWebBase.Soa.ExecuteRequest(soaRequest);

            var powersaveFailedResponse = new { success = true };
            response.Write(Meldanix.Applications.Web.MeldanixWebBase.Json.SerializeObject(powersaveFailedResponse));
        }

        /// <summary>
        /// Saves per-page rotations for a document revision and reports whether the document was
        /// locked by a user.
        /// </summary>
        private void savePageRotation(HttpRequest request, HttpResponse response)
        {
            var success = false;
            var message = string.Empty;

            var postData = FromJson<PageRotationRequest>(request);

            var soaRequest = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "ImageProvider\\SavePageRotation");
            soaRequest.AddParameter("documentID", postData.documentID);
            soaRequest.AddParameter("revisionID", postData.revisionID);
            soaRequest.AddParameter("fileTypeID", postData.fileTypeID);
            // Each rotation bucket is sent as comma-joined values: rotated90 of [2, 5] becomes
            // "2,5" and an empty array becomes an empty string; a missing array is null and
            // string.Join throws ArgumentNullException.
            soaRequest.AddParameter("rotated90", string.Join(",", postData.rotated90));
            soaRequest.AddParameter("rotated180", string.Join(",", postData.rotated180));
            soaRequest.AddParameter("rotated270", string.Join(",", postData.rotated270));
            var soaResponse = MeldanixWebBase.Soa.ExecuteRequest(soaRequest);

            // An empty lockedByUser is treated as success; any name gives success false with the
            // localized checked-out text followed by that name and a period.
            var lockedByUser = Convert.ToString(soaResponse.Parameters.Values["lockedByUser"]);
            if (StringUtils.IsNullOrEmpty(lockedByUser))
            {
                success = true;
            }
            else
            {
                message = $"{MeldanixWebBase.Localization.Localize("STR_RC_CHECKEDOUTBY")} {lockedByUser}.";
            }

            // The content type is set only after the service call, so an exception before this
            // point leaves it unset and the dispatcher adds no body either.
            response.ContentType = "application/json";
            response.Write(MeldanixWebBase.Json.SerializeObject(new { success, message }));
        }

        /// <summary>
        /// The 'SetCacheHeader' function sets the HTTP cache header so that the browser can know whether the requested image has been
        /// changed since it was last retrieved.
        /// <param name="context">The context.</param>
        /// </summary>
        protected override void SetCacheHeader(HttpContext context)
        {
            // DO NOT CACHE THIS. WE DON'T HAVE A WAY TO TELL WHETHER SOMETHING WAS UPDATED
        }

        /// <summary>
        /// Persists a chosen text encoding for one document revision; it writes no reply, and a
        /// missing encoding field is saved as 0.
        /// </summary>
        private void saveEncoding(HttpRequest request)
        {
            // An empty token is normalized to null before lookup, so an empty field and a missing
            // one are handled alike.
            var documentToken = StringUtils.IsNotNullOrEmpty(request.Form["documentToken"]) ? request.Form["documentToken"] : null;
            // No null check precedes the cast, so an unresolved token throws here and the
            // dispatcher logs it.
            var documentID = (long)SecurityTokenMap.Retrieve(documentToken);
            var revisionId = Convert.ToInt64(request.Form["revisionId"]);
            var fileTypeId = Convert.ToInt64(request.Form["fileTypeId"]);
            var encoding = StringUtils.IsNotNullOrEmpty(request.Form["encoding"]) ? Convert.ToInt64(request.Form["encoding"]) : 0;
            var soaRequest = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "ImageProvider\\SaveEncoding");
            soaRequest.AddParameter("documentId", documentID);
            soaRequest.AddParameter("revisionId", revisionId);
            soaRequest.AddParameter("fileTypeId", fileTypeId);
            soaRequest.AddParameter("encoding", encoding);
            var soaResponse = MeldanixWebBase.Soa.ExecuteRequest(soaRequest);
        }

        /// <summary>
        /// Starts a cross-reference lookup at a point on a page and replies with the service's
        /// result key together with the request values echoed back.
        /// </summary>
        private void crossReference(HttpRequest request, HttpResponse response)
        {
            // Form fields go through Convert, so a missing numeric field becomes 0 and a missing
            // isOverlaid becomes false instead of failing.
            var docId = Convert.ToInt64(request.Form["docid"]);
            var pageId = Convert.ToInt64(request.Form["pageID"]);
            var xOffest = Convert.ToInt64(request.Form["xOffset"]);
            var yOffest = Convert.ToInt64(request.Form["yOffset"]);
            var isOverlaid = Convert.ToBoolean(request.Form["isOverlaid"]);
            var bitsPerPixel = Convert.ToInt64(request.Form["bitsPerPixel"]);
            // The target document type defaults to -1 and keeps a posted value only when it is
            // above zero: "12" gives 12, while "0", "-3" or a missing field give -1.
            var targetDocumentTypeID = -1l;
            if (Convert.ToInt64(request.Form["targetDocumentTypeID"]) > 0)
            {
                targetDocumentTypeID = Convert.ToInt64(request.Form["targetDocumentTypeID"]);
            }

            // The service receives the document, page, offsets, overlay flag and bits per pixel;
            // the target document type goes only into the JSON reply.
            var soaRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "DocumentSelect\\DoCrossReference");
            soaRequest.AddParameter("documentID", docId);
            soaRequest.AddParameter("pageID", pageId);
            soaRequest.AddParameter("xOffset", xOffest);
            soaRequest.AddParameter("yOffset", yOffest);
            soaRequest.AddParameter("overlay", isOverlaid);
            soaRequest.AddParameter("bitsPerPixel", bitsPerPixel);
            var soaResponse = MeldanixWebBase.Soa.ExecuteRequest(soaRequest);

            // The results key is the only value read from the service; a missing key becomes an
            // empty string.
            var key = Convert.ToString(soaResponse.Parameters.Values["resultsKey"]);

            // These property names are the JSON keys the client receives, with the offsets under
            // XOffset and YOffset.
            var queryString = new { Key = key, DocId = docId, PageId = pageId, XOffset = xOffest, YOffset = yOffest, IsOverlaid = isOverlaid, BitsPerPixel = bitsPerPixel, TargetDocumentTypeID = targetDocumentTypeID };
            response.Write(MeldanixWebBase.Json.SerializeObject(queryString));
        }

        // The 'getPageInfo' function retrieves the page from the image cache and returns basic information
        // about it, such as its width & height.
        // Parameters:
        // - request: Holds information that the image cache needs, such as document ID and page ID.
        // - response: An object that the server uses to set various response information
        // - sessionId: Identifies which session the image should be stored in
        private void getPageInfo(HttpRequest request, HttpResponse response, string sessionId)
        {
            // Viewer cache headers are set through this helper, since this class's SetCacheHeader
            // override does nothing.
            SetCacheHeaderForViewer();
            var documentToken = StringUtils.IsNotNullOrEmpty(request.QueryString["documentToken"]) ? request.QueryString["documentToken"] : null;
            var documentID = (long)SecurityTokenMap.Retrieve(documentToken);
            var pageId = Convert.ToInt64(request.QueryString["pageID"]);
            var revisionId = Convert.ToInt64(request.QueryString["revisionId"]);
            var fileTypeId = Convert.ToInt64(request.QueryString["fileTypeId"]);
            var overlay = StringUtils.IsNotNullOrEmpty(request.QueryString["overlay"]) ? Convert.ToBoolean(request.QueryString["overlay"]) : false;
            // Missing overlay defaults to false and missing encoding to 0, as in getPage, so both
            // pass the same arguments to the cache for the same query string.
            var encoding = StringUtils.IsNotNullOrEmpty(request.QueryString["encoding"]) ? Convert.ToInt64(request.QueryString["encoding"]) : 0;

            var boolInverted = StringUtils.IsNotNullOrEmpty(request.QueryString["inverted"]) ? Convert.ToBoolean(request.QueryString["inverted"]) : false;
            // The page is taken from the cache with no scaling, so the reply reports its actual
            // width and height.
            var pageImage = _cache.GetItem(sessionId, documentID, pageId, revisionId, fileTypeId, overlay, documentToken, encoding);

            // The JSON keys are width, height, bitsPerPixel and dpi, all read from the cached
            // page's info.
            var pageInfo = new { width = pageImage.PageInfo.ActualWidth, height = pageImage.PageInfo.ActualHeight, bitsPerPixel = pageImage.PageInfo.BitsPerPixel, dpi = pageImage.PageInfo.Dpi };

            response.Write(MeldanixWebBase.Json.SerializeObject(pageInfo));
        }

        // The 'getPage' function retrieves the page from the image cache and writes the raw image data, as well as
        // information about the image (such as height and width), to the response.
        private void getPage(HttpRequest request, HttpResponse response, string sessionId)
        {
            // Declared outside the try so the finally can dispose whichever image was produced,
            // thumbnail or resized.
            PageImage pageImage = null;

            try
            {
                SetCacheHeaderForViewer();
                var documentToken = StringUtils.IsNotNullOrEmpty(request.QueryString["documentToken"]) ? request.QueryString["documentToken"] : null;
                // Only requests from a browser reported as IE take the PNG path in Resize; every
                // other browser gets Resize's other output.
                var usePNG = request.GetBrowserType() == BrowserType.IE;
                // Unlike getPageInfo, a null token lookup is handled here, producing the 500 reply
                // in the else branch.
                var documentID = SecurityTokenMap.Retrieve(documentToken);
                if (documentID != null)
                {
                    var documentIDValue = (long)documentID;
                    var pageId = Convert.ToInt64(request.QueryString["pageID"]);
                    var revisionId = Convert.ToInt64(request.QueryString["revisionId"]);
                    var fileTypeId = Convert.ToInt64(request.QueryString["fileTypeId"]);
                    var boolOverlay = StringUtils.IsNotNullOrEmpty(request.QueryString["overlay"]) ? Convert.ToBoolean(request.QueryString["overlay"]) : false;
                    var boolThumb = StringUtils.IsNotNullOrEmpty(request.QueryString["thumbnail"]) ? Convert.ToBoolean(request.QueryString["thumbnail"]) : false;
                    var encoding = StringUtils.IsNotNullOrEmpty(request.QueryString["encoding"]) ? Convert.ToInt64(request.QueryString["encoding"]) : 0;
                    var boolInverted = StringUtils.IsNotNullOrEmpty(request.QueryString["inverted"]) ? Convert.ToBoolean(request.QueryString["inverted"]) : false;
                    // scaleToGray defaults to true when absent, while the other flags default to
                    // false.
                    var boolScaleToGray = StringUtils.IsNotNullOrEmpty(request.QueryString["scaleToGray"]) ? Convert.ToBoolean(request.QueryString["scaleToGray"]) : true;
                    
                    // The cached original sets the response content type, so the thumbnail or
                    // resized copy is sent under the original's type.
                    var pageImage_orig = _cache.GetItem(sessionId, documentIDValue, pageId, revisionId, fileTypeId, boolOverlay, documentToken, encoding);
                    response.ContentType = pageImage_orig.PageInfo.ContentType;
                    if (boolThumb)
                    {
                        // Thumbnails go out with no Content-Length or image-info headers; only the
                        // full view adds them.
                        pageImage = pageImage_orig.GetThumbnail(DEFAULT_THUMBNAIL_WIDTH, DEFAULT_THUMBNAIL_HEIGHT);
                    }
                    else
                    {
                        //calcualte web zoom scale here.
                        var scale = calculateScale(pageImage_orig, request);
                        //resize the pageImage returned from above to the calculated scale
                        pageImage = pageImage_orig.Resize(scale, boolScaleToGray, boolInverted, usePNG);

                        // Headers are added ahead of the copy loop, because they cannot be changed
                        // once output has been flushed; Content-Length comes from the resized
                        // stream, so it matches the bytes copied below.
                        response.Headers.Add("Content-Length", pageImage.Stream.Length.ToString());
                        // QualityReduced, ActualWidth, ActualHeight, BitsPerPixel and DPI describe
                        // the image as returned by Resize.
                        response.Headers.Add("QualityReduced", pageImage.PageInfo.QualityReduced.ToString());
                        response.Headers.Add("ActualWidth", pageImage.PageInfo.ActualWidth.ToString());
                        response.Headers.Add("ActualHeight", pageImage.PageInfo.ActualHeight.ToString());
                        response.Headers.Add("BitsPerPixel", pageImage.PageInfo.BitsPerPixel.ToString());
                        response.Headers.Add("DPI", pageImage.PageInfo.Dpi.ToString());
                    }
                    // The image stream is copied in 81920-byte chunks rather than loaded whole;
                    // the loop stops at end of stream or as soon as the client disconnects.
                    byte[] buffer = new byte[81920];
                    int bytesRead;
                    while (response.IsClientConnected && (bytesRead = pageImage.Stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        response.OutputStream.Write(buffer, 0, bytesRead);
                    }
                }
                else
                {
                    // An unresolved token yields status 500 with a plain-text body and no image.
                    response.StatusCode = 500;
                    response.Write("documentToken not found");
                }
            }
            finally
            {
                // Only the thumbnail or resized image is disposed here; the original returned by
                // GetItem is not disposed in this method.
                if (pageImage != null)
                {
                    pageImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Handler for the request to add a page to an existing revisable document.
        /// </summary>
        /// <param name="httpRequest">The request object.</param>
        /// <param name="httpResponse">The response object.</param>
        private void AddPageToExistingDocument(HttpRequest httpRequest, HttpResponse httpResponse)
        {
            // Inserts a source page, named by its page, document, revision and file type IDs,
            // before a given page of an existing document, with a comment, following the same
            // request and reply pattern as MovePage.
            httpResponse.ContentType = "application/json";
            try
            {
                var postData = FromJson<AddPageToExistingDocumentRequest>(httpRequest);
                var request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Controls", "Viewer\\AddPageToExistingDocument");
                request.AddParameter("documentID", postData.DocumentID);
                request.AddParameter("revisionID", postData.RevisionID);
                request.AddParameter("fileTypeID", postData.FileTypeID);
                request.AddParameter("insertBeforePage", postData.InsertBeforePage);
                request.AddParameter("srcPageID", postData.SourcePageId);
                request.AddParameter("srcDocumentID", postData.SourceDocumentId);
                request.AddParameter("srcRevisionID", postData.SourceRevisionId);
                request.AddParameter("srcFileTypeID", postData.SourceFileTypeId);
                request.AddParameter("comment", postData.Comment);
                var response = MeldanixWebBase.Soa.ExecuteRequest(request);

                // Unlike the delete and move handlers, a service errorMessage is logged here and
                // the client gets the localized page-addition error instead of the service text.
                if (response.Parameters.Values["errorMessage"] != null)
                {
                    var errorMessage = response.Parameters.Values["errorMessage"].ToString();
                    var pageAdditionResponse = new { success = false, message = MeldanixWebBase.Localization.Localize("STR_RC_ERRORSAVINGPAGEREADDITIONS") };
                    ErrorViewerWriter.WriteMessage(errorMessage);
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageAdditionResponse));
                }
                else
                {
                    var pageAdditionResponse = new { success = true, message = response.Parameters.Values["status"].ToString() };
                    httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageAdditionResponse));
                }
            }
            catch (Exception ex)
            {
                var pageAdditionResponse = new { success = false, message = MeldanixWebBase.Localization.Localize("STR_RC_ERRORSAVINGPAGEREADDITIONS") };
                // The exception is logged here and then rethrown, so the dispatcher logs it a
                // second time.
                ErrorViewerWriter.Write(ex, default(string), Microsoft.Extensions.Logging.LogLevel.Error);
                httpResponse.Write(MeldanixWebBase.Json.SerializeObject(pageAdditionResponse));
                throw;
            }
            
        }

        /// <summary>
        /// Returns the zoom factor for the full-size view: a positive constraintScale is used
        /// directly, otherwise the factor is fitted to the viewport by width, height or both, and
        /// the result is capped at 1.
        /// </summary>
        private decimal calculateScale(PageImage image, HttpRequest request)
        {
            // new decimal() is 0, which is also the result when neither constraint flag is set and
            // no positive constraintScale was given.
            decimal scale = new decimal();
            decimal paramScalePercent = -1;
            if (StringUtils.IsNotNullOrEmpty(request.QueryString["constraintScale"]))
            {
                // Only digits and a decimal point are accepted, read with the invariant culture:
                // "0.75" parses to 0.75, while "-1" or "0,75" fail, TryParse sets the value to 0,
                // and control goes to the fitting branch.
                Decimal.TryParse(request.QueryString["constraintScale"], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out paramScalePercent);
            }
            /* for MDVi - if improved document quality toggle is on, and zoom amount is greater than 100, then we will make pageImage.resize() call twice.
             * so the first call to resize() will return a bigger pageImage (or more resulting pixels), and when we request a 2nd call to resize
             * in MDVi, we will return the correct Zoom percentage image. Logic is in MDVi.
             */
            if (paramScalePercent > 0)
            {
                // A positive value is used as given, so 1.5 is accepted here but still cut to 1 by
                // the final cap.
                scale = paramScalePercent;
            }
            else
            {
                // Missing viewport sizes default to -1 and a missing scroll bar width to
                // DEFAULT_SCROLLBAR_WIDTH.
                var rotation = StringUtils.IsNotNullOrEmpty(request.QueryString["rotation"]) ? Convert.ToInt64(request.QueryString["rotation"]) : 0;
                var constraintWidth = StringUtils.IsNotNullOrEmpty(request.QueryString["constraintWidth"]) ? Convert.ToBoolean(request.QueryString["constraintWidth"]) : false;
                var constraintHeight = StringUtils.IsNotNullOrEmpty(request.QueryString["constraintHeight"]) ? Convert.ToBoolean(request.QueryString["constraintHeight"]) : false;
                var viewPortHeight = StringUtils.IsNotNullOrEmpty(request.QueryString["viewPortHeight"]) ? Convert.ToInt64(request.QueryString["viewPortHeight"]) : -1;
                var viewPortWidth = StringUtils.IsNotNullOrEmpty(request.QueryString["viewPortWidth"]) ? Convert.ToInt64(request.QueryString["viewPortWidth"]) : -1;
                var scrollBarWidth = StringUtils.IsNotNullOrEmpty(request.QueryString["scrollBarWidth"]) ? Convert.ToInt64(request.QueryString["scrollBarWidth"]) : DEFAULT_SCROLLBAR_WIDTH;

                var widthScale = (decimal)0;
                var heightScale = (decimal)0;

                var targetWidth = (decimal)0;
                var targetHeight = (decimal)0;

                // Rotation 0 or 180 keeps the page's width and height, while 90 or 270 swaps them,
                // so a 1000 by 1500 page rotated 90 is fitted as 1500 wide and 1000 tall.
                if (rotation % 180 == 0)
                {
                    targetWidth = image.PageInfo.ActualWidth;
                    targetHeight = image.PageInfo.ActualHeight;
                }
                else
                {
                    targetWidth = image.PageInfo.ActualHeight;
                    targetHeight = image.PageInfo.ActualWidth;
                }

                // Decimal division throws DivideByZeroException if the cached page reports a zero
                // width or height, and the dispatcher logs it.
                widthScale = (decimal)viewPortWidth / targetWidth;
                heightScale = (decimal)viewPortHeight / targetHeight;

                // Handle the situation in which the height scubar will appear.
                if (targetHeight * widthScale >= viewPortHeight)
                {
                    // Example: a 1000 by 1500 page in an 800 by 600 viewport gives widthScale 0.8;
                    // the fitted height 1200 reaches 600, so a scroll bar is allowed for and
                    // widthScale becomes (800 - 17) / 1000 = 0.783.
                    widthScale = (decimal)(viewPortWidth - scrollBarWidth) / targetWidth;
                }

                // handle the situation in which the width scrubar will appear.
                if (targetWidth * heightScale >= viewPortWidth)
                {
                    // With the same numbers heightScale is 0.4 and the fitted width 400 stays
                    // below 800, so heightScale keeps 0.4.
                    heightScale = (decimal)(viewPortHeight - scrollBarWidth) / targetHeight;
                }

                // Handle cases where the image is wider than it is tall and vice versa.
                if (constraintWidth & constraintHeight)
                {
                    // Fitting both dimensions takes the smaller factor, so the example picks 0.4
                    // and the whole page fits in the viewport.
                    scale = (widthScale > heightScale) ? heightScale : widthScale;
                }
                else if (constraintWidth)
                {
                    // Width-only fitting keeps 0.783 in the example, leaving the page taller than
                    // the viewport.
                    scale = widthScale;
                }
                else if (constraintHeight)
                {
                    scale = heightScale;
                }
            }

            // Any factor above 1 becomes 1; a 300 by 200 page in an 800 by 600 viewport fitted
            // both ways would otherwise come out at about 2.67.
            return (scale > 1) ? 1 : scale;
        }

        /// <summary>
        /// Runs a text search on one document revision and writes the hits as a JSON array of page
        /// positions and sizes.
        /// </summary>
        private void executeTextSearch(HttpRequest request, HttpResponse reponse)
        {
            var searchTerm = request.Form["searchTerm"];
            var documentID = Convert.ToInt64(request.Form["documentID"]);
            var revisionId = Convert.ToInt64(request.Form["revisionId"]);
            var fileTypeId = Convert.ToInt64(request.Form["fileTypeId"]);
            var columnSearch = StringUtils.IsNullOrEmpty(request.Form["columnSearch"]) ? false : Convert.ToBoolean(request.Form["columnSearch"]);
            // Column bounds arrive 1-based and are sent 0-based: startColumn "5" becomes 4, and a
            // missing bound becomes -1; endColumn follows the same rule.
            var startColumn = StringUtils.IsNullOrEmpty(request.Form["startColumn"]) ? -1l : Convert.ToInt64(request.Form["startColumn"]) - 1;
            var endColumn = StringUtils.IsNullOrEmpty(request.Form["endColumn"]) ? -1l : Convert.ToInt64(request.Form["endColumn"]) - 1;

            var soaRequest = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "ImageProvider\\ExecuteTextSearch");
            soaRequest.AddParameter("documentId", documentID);
            soaRequest.AddParameter("revisionId", revisionId);
            soaRequest.AddParameter("fileTypeId", fileTypeId);
            soaRequest.AddParameter("searchTerm", searchTerm);
            soaRequest.AddParameter("columnSearch", columnSearch);
            soaRequest.AddParameter("startColumn", startColumn);
            soaRequest.AddParameter("endColumn", endColumn);
            var soaResponse = MeldanixWebBase.Soa.ExecuteRequest(soaRequest);
            var hitsElementList = soaResponse.Parameters.AccessList("hits") as ElementList;

            var hitsList = new List<TextSearchHit>();
            foreach (Element hit in hitsElementList)
            {
                hitsList.Add(TextSearchHit.FromElement(hit));
            }
            // Each hit is serialized on its own and the pieces are joined with commas inside
            // brackets below, so two hits give a two-object array and no hits give [].
            var serializedHits = hitsList.Convert(h => MeldanixWebBase.Json.SerializeObject(h));

            reponse.Write($"[{String.Join(",", serializedHits)}]");
        }

        /// <summary>
        /// Asks the service to build a text search report using linesBefore and linesAfter context
        /// counts and a description, then replies with the new report's ID as a reportId key.
        /// </summary>
        private void generateListReport(HttpRequest request, HttpResponse reponse)
        {
            var searchTerm = request.Form["searchTerm"];
            var documentID = Convert.ToInt64(request.Form["documentID"]);
            var revisionId = Convert.ToInt64(request.Form["revisionId"]);
            var fileTypeId = Convert.ToInt64(request.Form["fileTypeId"]);
            var documentDescription = request.Form["description"];
            // Missing context counts default to 0.
            var linesBefore = StringUtils.IsNullOrEmpty(request.Form["linesBefore"]) ? 0 : Convert.ToInt64(request.Form["linesBefore"]);
            var linesAfter = StringUtils.IsNullOrEmpty(request.Form["linesAfter"]) ? 0 : Convert.ToInt64(request.Form["linesAfter"]);

            var soaRequest = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "ImageProvider\\GenerateInternalTextSearchReport");
            soaRequest.AddParameter("documentId", documentID);
            soaRequest.AddParameter("revisionId", revisionId);
            soaRequest.AddParameter("fileTypeId", fileTypeId);
            soaRequest.AddParameter("searchTerm", searchTerm);
            soaRequest.AddParameter("description", documentDescription);
            soaRequest.AddParameter("linesBefore", linesBefore);
            soaRequest.AddParameter("linesAfter", linesAfter);
            var soaResponse = MeldanixWebBase.Soa.ExecuteRequest(soaRequest);
            var reportId = Convert.ToInt64(soaResponse.Parameters.Values["reportId"]);

            var reportResult = new ReportResult(reportId);
            reponse.Write(MeldanixWebBase.Json.SerializeObject(reportResult));
        }

        /// <summary>
        /// Reads the whole request body as JSON and deserializes it into T with the shared script
        /// serializer; members absent from the JSON keep their defaults, so missing numbers are 0
        /// and missing arrays are null.
        /// </summary>
        private static T FromJson<T>(HttpRequest request)
        {
            var reader = new StreamReader(request.InputStream);
            var json = reader.ReadToEnd();
            return MeldanixWebUtility.ScriptSerializer.Deserialize<T>(json);
        }

        /// <summary>
        /// Reply shape for generateListReport; the lowercase property name is the JSON key written
        /// out.
        /// </summary>
        private class ReportResult
        {
            public long reportId { get; set; }
            public ReportResult(long id)
            {
                this.reportId = id;
            }
        }

        /// <summary>
        /// One text search hit as a page and rectangle, built from a service hit element by
        /// FromElement.
        /// </summary>
        private class TextSearchHit
        {
            public long PageId;
            public long X;
            public long Y;
            public long Width;
            public long Height;

            public TextSearchHit(long pageId, long x, long y, long width, long height)
            {
                PageId = pageId;
                X = x;
                Y = y;
                Width = width;
                Height = height;
            }

            public static TextSearchHit FromElement(Element e)
            {
                // Maps the service's Page, XPos, YPos, SizeX and SizeY values, in that order, onto
                // the constructor's page, x, y, width and height.
                return new TextSearchHit(Convert.ToInt64(e["Page"]),
                    Convert.ToInt64(e["XPos"]), Convert.ToInt64(e["YPos"]),
                    Convert.ToInt64(e["SizeX"]), Convert.ToInt64(e["SizeY"]));
            }
        }

        /// <summary>
        /// JSON body for saveUserSetting; Key is forwarded as the setting name and Value as its
        /// value.
        /// </summary>
        private class UserSetting
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// JSON body for savePageRotation; each array lists the page values that get that rotation
        /// and is sent comma-joined.
        /// </summary>
        private class PageRotationRequest
        {
            public long documentID { get; set; }
            public long revisionID { get; set; }
            public long fileTypeID { get; set; }
            public long[] rotated90 { get; set; }
            public long[] rotated180 { get; set; }
            public long[] rotated270 { get; set; }
        }

        /// <summary>
        /// One redaction rectangle as posted; width, height, top and left are copied into the
        /// service element unchanged, with no unit conversion in this class.
        /// </summary>
        private class Redaction
        {
            public long pageID { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public int top { get; set; }
            public int left { get; set; }
            public int flavor { get; set; }
        }

        /// <summary>
        /// JSON body for saveRedactions; the document is given only by token.
        /// </summary>
        private class RedactionRequest
        {
            public string documentToken { get; set; }
            public long revisionID { get; set; }
            public long fileTypeID { get; set; }
            public string comment { get; set; }
            public IEnumerable<Redaction> redactions { get; set; }
            public bool isOverlaid { get; set; }
        }

        /// <summary>
        /// One markup as posted; the font settings are strings, so they pass through to the service
        /// without parsing.
        /// </summary>
        private class Markup
        {
            public long pageID { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public int top { get; set; }
            public int left { get; set; }
            public int flavor { get; set; }
            public string color { get; set; }
            public int lineweight { get; set; }
            public string text { get; set; }
            public string fontSize { get; set; }
            public string fontUnderline { get; set; }
            public string fontItalic { get; set; }
            public string fontBold { get; set; }
            public string fontFamily { get; set; }
        }

        /// <summary>
        /// JSON body for saveMarkups; as with redactions, the document is given only by token.
        /// </summary>
        private class MarkupRequest
        {
            public string documentToken { get; set; }
            public long revisionID { get; set; }
            public long fileTypeID { get; set; }
            public string comment { get; set; }
            public IEnumerable<Markup> markups { get; set; }
        }

        /// <summary>
        /// JSON body for ApplySignatures; DocumentId is a string and is forwarded as one, while
        /// revision and file type are numbers.
        /// </summary>
        private class ESignatureRequest
        {
            public string DocumentId { get; set; }
            public long RevisionId { get; set; }
            public long FileTypeId { get; set; }
            public IEnumerable<Common.Core.Markup.Model.VirtualImageMarkupModel> ESignatures { get; set; }
        }

        /// <summary>
        /// JSON body shared by both delete handlers; each forwards only its own subset of these
        /// members, and any member the client omits keeps its default.
        /// </summary>
        private class PageDeletionRequest
        {
            public string DocumentID { get; set; }
            public long FileTypeID { get; set; }
            public long PageRange { get; set; }
            public string TokenXml { get; set; }
            public string PostData { get; set; }
            public string LogAction { get; set; }
            public long Key { get; set; }
            public bool LegacyReturnProps { get; set; }
        }

        /// <summary>
        /// JSON body for MovePage, naming the target document and the source page to insert before
        /// InsertBeforePage.
        /// </summary>
        private class PageMoveRequest
        {
            public string Action { get; set; }
            public long InsertBeforePage { get; set; }
            public long DocumentID { get; set; }
            public long FileTypeID { get; set; }
            public long SourcePageId { get; set; }
            public long SourceDocumentId { get; set; }
            public long SourceRevisionId { get; set; }
            public long SourceFileTypeId { get; set; }
            public bool CommitNewPage { get; set; }
        }

        /// <summary>
        /// Signature definition sent to the client by GetSavedSignatures, built from a service
        /// element with its locations and decoded flag bits.
        /// </summary>
        private class Signature
        {
            public long SignatureDefinitionID { set; get; }
            public string Name { set; get; }
            public bool AutoRedactFlag { set; get; }
            public bool ApplyToAllPagesFlag { set; get; }
            public bool ApplyToCurrentPageFlag { set; get; }
            public bool ApplyToSpecificPageFlag { set; get; }
            public List<Location> SignaturesLocations { set; get; }

            public Signature(Element SignatureElement)
            {
                // The list is created first so it is never null, even if the service lists no
                // locations.
                this.SignaturesLocations = new List<Location>();

                this.SignatureDefinitionID = Convert.ToInt64(SignatureElement["signatureDefinitionID"]);

                this.Name = Convert.ToString(SignatureElement["signatureDefinitionName"]);

                var signatureLocations = SignatureElement["locations"] as ElementList;

                foreach(Element location in signatureLocations)
                {
                    SignaturesLocations.Add(new Location(location));
                }

                // Flags are decoded last, after the ID, name and locations are filled in; the
                // boolean properties start false and are only ever set to true.
                this.DecodeSignatureLocationFlags(Convert.ToInt64(SignatureElement["flags"]));
            }

            /// <summary>
            /// Bit 0x400 sets AutoRedactFlag on its own; 0x40, 0x80 and 0x100 are checked in that
            /// order and only the first match sets a flag, so 0x440 gives AutoRedactFlag and
            /// ApplyToAllPagesFlag, and 0x0C0 gives ApplyToAllPagesFlag only.
            /// </summary>
            public void DecodeSignatureLocationFlags(long sigLocMaskingFlag)
            {
                if ((sigLocMaskingFlag & 0x400) > 0)
                {
                    AutoRedactFlag = true;
                }

                if ((sigLocMaskingFlag & 0x40) > 0)
                {
                    ApplyToAllPagesFlag = true;
                }
                else if ((sigLocMaskingFlag & 0x80) > 0)
                {
                    ApplyToCurrentPageFlag = true;
                }
                else if ((sigLocMaskingFlag & 0x100) > 0)
                {
                    ApplyToSpecificPageFlag = true;
                }
            }
        }

        /// <summary>
        /// One placement of a signature on a page, copied field by field from a service location
        /// element and converted to long.
        /// </summary>
        private class Location
        {
            public long RegionUnits { set; get; }
            public long ItemPageNumber { set; get; }
            public long SignatureDefinitionID { set; get; }
            public long SignatureLocationNumber { set; get; }
            public long SignatureTop { set; get; }
            public long SignatureBottom { set; get; }
            public long SignatureLeft { set; get; }
            public long SignatureRight { set; get; }

            public Location(Element LocationElement)
            {
                this.RegionUnits = Convert.ToInt64(LocationElement["regionUnits"]);
                this.ItemPageNumber = Convert.ToInt64(LocationElement["itemPageNum"]);
                this.SignatureDefinitionID = Convert.ToInt64(LocationElement["signatureDefinitionID"]);
                this.SignatureLocationNumber = Convert.ToInt64(LocationElement["signatureLocationNum"]);
                this.SignatureTop = Convert.ToInt64(LocationElement["signatureTop"]);
                this.SignatureBottom = Convert.ToInt64(LocationElement["signatureBottom"]);
                this.SignatureLeft = Convert.ToInt64(LocationElement["signatureLeft"]);
                this.SignatureRight = Convert.ToInt64(LocationElement["signatureRight"]);
            }
        }

        /// <summary>
        /// JSON body for AddPageToExistingDocument; the target document and the source page are
        /// each named by document, revision and file type IDs.
        /// </summary>
        private class AddPageToExistingDocumentRequest
        {
            public long DocumentID { get; set; }
            public long RevisionID { get; set; }
            public long FileTypeID { get; set; }
            public long InsertBeforePage { get; set; }
            public long SourceDocumentId { get; set; }
            public long SourceRevisionId { get; set; }
            public long SourceFileTypeId { get; set; }
            public long SourcePageId { get; set; }
            public string Comment { get; set; }
        }
    }
}
