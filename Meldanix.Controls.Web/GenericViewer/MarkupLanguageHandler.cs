/*
 * Serves a stored document request's content to the browser. The handler looks up a request object
 * kept in session under the GUID from the query string and runs it through MeldanixWebBase.Soa. It
 * then decodes the base64 "DocumentData" result, passes XML content through XmlHandler.Transform,
 * and writes the bytes to the response. For file types 24 and 27 it also appends focus and
 * activity-logging scripts. Any exception is logged and replaced by a localized message, and the
 * session entry is removed in every case.
 */
using System;
using System.Web;
using System.Collections.Generic;
using Meldanix.Logging;
using System.Xml.Xsl;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web;
using Meldanix.Controls.Web.GenericViewer.UtilityControls;
using Meldanix.Public;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.GenericViewer
{
    public  class MarkupLanguageHandler : MeldanixBaseHandler
    {
        #region Properties

        /// <summary>
        /// Gets the Document Id associated with this request.
        /// </summary>
        /// <value>The Document Id associated with this request.</value>
        long DocId
        {
            get
            {
                // Convert.ToInt64 turns a missing "docId" into 0 and throws FormatException on
                // non-numeric text.
                return Convert.ToInt64(HttpContext.Current.Request.QueryString["docId"]);
            }
        }

        /// <summary>
        /// The same GUID keys the stored request and, with a "priv_" prefix, the privileges entry
        /// for that document.
        /// </summary>
        string DataRequestGuid
        {
            get
            {
                return HttpContext.Current.Request.QueryString["docGuid"];
            }
        }

        /// <summary>
        /// Gets the SWK.DataRequest object stored within the Session object.
        /// </summary>
        /// <value>The SWK.DataRequest object stored within the Session object.</value>
        IRequest DataRequest
        {
            get
            {
                // Returns null if nothing is stored under the GUID. Because ProcessHandlerRequest
                // clears the entry in its finally block, a second call with the same GUID finds
                // nothing.
                return (IRequest)HttpContext.Current.Session[DataRequestGuid];
            }
        }

        #endregion

        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                context.Response.Charset = "utf-8";
                long fileType = 0;

                // An absent FileTypeId becomes -1, which matches none of the special file types,
                // so the bytes are written by the final else branch.
                fileType = context.Request.QueryString["FileTypeId"] == null ? -1 : Convert.ToInt64(context.Request.QueryString["FileTypeId"]);
                
                var response = MeldanixWebBase.Soa.ExecuteRequest(DataRequest);

                byte[] bytes = null;

                // A missing or non-base64 "DocumentData" value throws here, and the catch block
                // then writes the localized failure message instead.
                bytes = Convert.FromBase64String((String)response.Parameters.Values["DocumentData"]);

                // The privileges object is only updated when it exists in session and the response
                // carries "ReadOnly". It is read, changed and stored back under the same key.
                if (context.Session["priv_" + DataRequestGuid] != null && response.Parameters.Values["ReadOnly"] != null)
                {
                    DocumentPrivileges priv = (DocumentPrivileges) context.Session["priv_" + DataRequestGuid];
                    priv.ReadOnly = Convert.ToBoolean(response.Parameters.Values["ReadOnly"]);
                    context.Session["priv_" + DataRequestGuid] = priv;
                }

                string contentType = response.Parameters.Values["ContentType"] as string;

                if (string.IsNullOrEmpty(contentType))
                {
                    contentType = "text/html";
                }
                else if (contentType.IndexOf("xml") > 0)
                {
                    bool transformSuccessful = false;
                    // If the transform fails, whatever bytes Transform returned are still written,
                    // but they are labelled text/html.
                    bytes = XmlHandler.Transform(bytes, out transformSuccessful);

                    if (!transformSuccessful)
                    {
                        contentType = "text/html";
                    }
                }

                context.Response.ContentType = contentType;

                // For these types the scripts are written after the document bytes in the same
                // response body.
                if (fileType == 24 || fileType == 27)
                {
                    BinaryWrite(bytes);

                    // A missing isPageRefresh counts as false, so a first load gets the scripts
                    // and refreshes do not.
                    bool isPageRefresh = context.Request.QueryString["isPageRefresh"] != null ? Convert.ToBoolean(context.Request.QueryString["isPageRefresh"]) : false;

                    if (!isPageRefresh)
                    {
                        CreateSelectFirstInputScript(context);
                        GenerateClientsideActivityScript(context);
                    }
                }
                else if (fileType == 17 || fileType == 43)
                {
                    BinaryWrite(bytes);

                }
                else
                {
                    BinaryWrite(bytes);
                }
            }
            catch (Exception ex)
            {
                // Anything already written to the response stays there, and the message is
                // appended after it.
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
                context.Response.ContentType = "text/html";
                context.Response.Write(string.Format("<div class='instruct'>{0}</div>", MeldanixWebBase.Localize("STR_RC_XML_TRANSFORM_FAILED")));
            }
            finally
            {
                // The stored request is cleared whether the request succeeded or failed, so each
                // stored request serves one response.
                context.Session[DataRequestGuid] = null;
                context.Session.Remove(DataRequestGuid);
            }
        }

        /// <summary>
        /// The script gives focus to the first input of type text through $OB.accessibility. Any
        /// script error, such as $OB being undefined in this window, is swallowed.
        /// </summary>
        private static void CreateSelectFirstInputScript(HttpContext context)
        {
            context.Response.Write(@"<script type=""text/javascript"">
                try
                {
                    var inputs = document.getElementsByTagName(""input"");
                    for (var i = 0; i < inputs.length; i++)
                    {
                        if (inputs[i].type == ""text"")
                        {
                            $OB.accessibility.SetFocus(inputs[i]);
                            break;
                        }
                    }
                }
                catch(e) {}
            </script>");
        }

        /// <summary>
        /// $OB is taken from the parent frame only when the parent defines it. Once logActivity
        /// resolves, it is attached to this window's keydown event.
        /// </summary>
        private static void GenerateClientsideActivityScript(HttpContext context)
        {
            context.Response.Write(@"<script type=""text/javascript"">
                var $OB = parent && '$OB' in parent ? parent.$OB : null;
                if($OB)
                {
		            $OB.utils.resolve('logActivity', function (logActivity)
		            {
			            $OB(window).addEvent('keydown', logActivity);
		            });
                }
            </script>");
        }

        /// <summary>
        /// Writes through HttpContext.Current rather than a passed-in context.
        /// </summary>
        void BinaryWrite(byte[] bytes)
        {
            HttpContext.Current.Response.BinaryWrite(bytes);
        }
    }
}
