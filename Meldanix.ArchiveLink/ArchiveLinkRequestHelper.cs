using Meldanix.Logging;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Services;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Web;
using Request = Meldanix.Types.Request;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// Builds ArchiveLink requests from incoming HTTP requests and can forward or mirror them to
    /// the MirrorRecipientSite.
    /// </summary>
    class ArchiveLinkRequestHelper
    {
        public ArchiveLinkRequestHelper()
        {

        }

        /// <summary>
        /// Relays the request to MirrorRecipientSite and copies back the status, headers and body.
        /// Error responses bring back only the status and headers.
        /// </summary>
        internal static void ForwardRequest(HttpRequest Request, HttpResponse Response)
        {
            string url = "";
            if (ConfigurationManager.AppSettings["MirrorRecipientSite"] != null)
            {
                url = (string)ConfigurationManager.AppSettings["MirrorRecipientSite"];
            }
            //create a request from the incomming Request Object.
            HttpWebRequest forwardRequest = WebRequest.Create(url + "?" + Request.QueryString) as HttpWebRequest;

            // The body is written only for PUT and POST; for other methods it is read but not
            // sent.
            forwardRequest.Method = Request.HttpMethod.ToString();

            // Configure new request to mimic incoming request
            byte[] data = Request.BinaryRead(Request.ContentLength);
            forwardRequest.ContentType = Request.ContentType;

            // only do this on a PUT or POST request, not a Get.
            if ((forwardRequest.Method == "PUT") || (forwardRequest.Method == "POST"))
            {
                Stream newRequestStream = forwardRequest.GetRequestStream();
                newRequestStream.Write(data, 0, data.Length);
                newRequestStream.Close();
            }

            HttpWebResponse response = null;
            /* create a response object.  this will be the same structure as the response called from remote archive link.*/
            try
            {
                response = (HttpWebResponse)forwardRequest.GetResponse();
                //try building the return request id the return is successful.
                Response.StatusCode = Convert.ToInt32(response.StatusCode);

                //add the headers of the response to the Response returned to the Browser
                foreach (string strHeaderKey in response.Headers.Keys)
                {
                    Response.AppendHeader(strHeaderKey, response.Headers[strHeaderKey]);
                }
                /*attempt to write the response back to the browser*/
                Stream stream = response.GetResponseStream();
                // The whole body is read until the end of the stream, whether or not the
                // remote site sends a Content-Length header.
                MemoryStream bodyStream = new MemoryStream();
                stream.CopyTo(bodyStream);
                byte[] outBuffer = bodyStream.ToArray();
                Response.ContentType = response.ContentType;
                Response.BinaryWrite(outBuffer);
                /* HTTP Exception....If the a 4xx or 5xx response is returned, this block is hit.*/
            }
            catch (WebException wex)
            {
                HttpWebResponse weberror = (HttpWebResponse)wex.Response;
                // wex.Response is null when no HTTP response came back at all, such as a
                // connection failure.
                if (weberror == null)
                {
                    Response.StatusCode = 502;
                    return;
                }
                Response.StatusCode = Convert.ToInt32(weberror.StatusCode);
                //add the headers of the errored Response to the current Response to return to the Browser.
                foreach (string strHeaderKey in weberror.Headers.Keys)
                {
                    Response.AppendHeader(strHeaderKey, weberror.Headers[strHeaderKey]);
                }
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Sends write commands (CREATE, APPEND, MCREATE, UPDATE, DELETE) to the local service as
        /// mirror requests. Any error is swallowed so that mirroring never fails the caller.
        /// </summary>
        internal static void DuplicateRequest(HttpRequest Request, HttpResponse Response)
        {
            /*Duplicate request part!  Always Mirror to the other side.  no waiting for response...*/
            try
            {
                // Put input stream back at the origin of the stream.
                // Otherwise after ForwardRequest(), the position
                // variable of Request.InputStream will point to the end
                // of the stream, so that a future call to
                // ArchiveLinkRequestMessage.Create() will fail.
                //
                // It's important to do this because it sets a property
                // getter/setter somewhere causing the Position variable
                // to reset when it is set to 0.

                string wx = Request.QueryString[0].ToString().ToUpper();
                // The command is the first query-string item, compared in upper case.
                if (wx.Equals("CREATE") || wx.Equals("APPEND") ||
                    wx.Equals("MCREATE") || wx.Equals("UPDATE") || wx.Equals("DELETE"))
                {
                    Response.Expires = -1;
                    // The input stream must be rewound before the request is rebuilt, or the body
                    // would read as empty.
                    Request.InputStream.Seek(0, SeekOrigin.Begin);
                    ArchiveLinkRequest arlRequest = getArchiveLinkRequest(Request, Response);
                    // Marks the copy as a mirror so it is not mirrored again.
                    arlRequest.MirrorRequest = true;
                    LocalServiceClient remoteServiceClient = new LocalServiceClient();
                    Meldanix.Types.RequestList rql = new Meldanix.Types.RequestList();
                    rql.Add(arlRequest);


                    //blindly call.
                    Meldanix.Public.IResponseList oArlResponse = remoteServiceClient.Execute(rql);
                }

            }
            catch //when an exception occurs, just return...don't bomb the mirror request.
            {
            }
        }

        /// <summary>
        /// archive link request is the 'local' version.  builds and returns a request object 
        /// that should be the same on the local archive link but not send to the 'other' arln Request Helper
        /// **THIS EXISTS SO THAT WE DO NOT HAVE INFINITE MIRRORING
        /// ***CALL IT BEFORE SENDING TO MARK MIRROR=FALSE
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="Response"></param>
        /// <returns></returns>
        internal static ArchiveLinkRequest getArchiveLinkRequest(HttpRequest Request, HttpResponse Response)
        {

            /*create the request to send to the service.*/
            ArchiveLinkRequest arlRequest = new ArchiveLinkRequest();
            string myName = "";
            try
            {
                // The first query item is the command name. If it is missing, the request ends
                // with 400.
                myName = Request.QueryString[0].ToString();
            }
            catch (Exception x)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(x);
                Response.StatusCode = 400;
                Response.End();
            }
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Receiving Request with query string: " + Request.QueryString);

            arlRequest.Name = myName;
            arlRequest.ServiceProvider = "ARCHIVELINK";

            /*load all of the query string paramaters into the request.*/
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Adding Parameters");
            bool isFirst = true;
            foreach (string sKey in Request.QueryString.Keys)
            {
                // The first item is the bare command, for example "?create&contRep=A1", so it is
                // not a parameter.
                if (isFirst) //skip the first key because it's not actually a key/value pair.
                {
                    isFirst = false;
                }
                else
                {

                    // Request.Params also searches form, cookie and server variables, but the key
                    // always comes from the query string.
                    string sValue = Request.Params[sKey];
                    string sParamName = sKey.ToString();

                    arlRequest.Parameters.Add(new Meldanix.Types.Parameter(sParamName, sValue));
                    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, String.Format("{0} = '{1}'", sParamName, sValue));
                }
            }
            //raw query string.
            //raw query string does NOT include URL Fragment
            arlRequest.RawParameters = RawQueryStringSplitter.ParseQueryString(Request.Url.Query);

            //Add data archive because we're already in a data archive, don't accidently go back for more uploads!
            if (Request.Params["dataArchive"] == null)
            {
                BinaryReader receivedData = new BinaryReader(Request.InputStream);

                /*** if the data itself if being Uploaded, pull in the entity body*/
                Meldanix.ServiceHandler.ArchiveLink.MultipartForm XformData = MultipartFormReader.Read(ref receivedData, Request.Headers);

                arlRequest.Parameters.Add(new Meldanix.Types.Parameter("form", XformData));
                arlRequest.HTTPMethod = Request.HttpMethod.ToString();
            }
            return arlRequest;
        }
    }
}
