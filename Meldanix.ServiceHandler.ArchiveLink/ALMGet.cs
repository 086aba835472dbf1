/*
 * Returns the content of one component of an archived document, optionally limited by byte
 * offsets, as a form whose headers give the content type and length. Execute reads contRep, docId
 * and pVersion plus the optional compId, fromOffset and toOffset, then looks the document up
 * through DataAccess. A named component that exists is returned on its own. A missing or unknown
 * compId falls back to the components named "data" and "data1", and the request fails only when
 * neither exists. GetDocStream borrows a pooled session for each stream it opens and releases it
 * before returning the stream.
 */
using System;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class ALMGet
    {
        public ALMGet()
        {
        }

        /// <summary>
        /// Executes the ALMGet Request
        /// </summary>
        /// <param name="request">The request object.</param>
        /// <param name="response">The response object.</param>
        public static void Execute(Meldanix.Types.Request request, Meldanix.Types.Response response)
        {
            System.Collections.Hashtable table = request.Parameters.Values;

            string repId = (string)table["contRep"];
            string docId = (string)table["docId"];
            string compId = "";
            string pv = (string)table["pVersion"];
            // Offsets default to 0 and -1 and are passed unchanged to OBALSubstream. A non-numeric
            // offset value makes Convert.ToInt32 throw FormatException.
            int f = 0;
            int t = -1;

            if (table.Contains("compId"))
            {
                compId = (string)table["compId"];
            }
            if (table.Contains("fromOffset"))
            {
                f = System.Convert.ToInt32(table["fromOffset"]);
            }
            if (table.Contains("toOffset"))
            {
                t = System.Convert.ToInt32(table["toOffset"]);
            }

            DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);

            SAPDocumentInfo d = da.GetDocument(docId);

            if (d == null)
            {
                throw new ArchiveLinkException(ArchiveLinkStatus.DocumentNotFound, "Document not found.");
            }

            MultipartFormUpload form = new MultipartFormUpload();

            bool cExists = true;
            bool c2Exists = true;
            // The lookup runs even when compId is empty, but the test below sends an empty compId
            // to the fallback no matter what the lookup returned.
            DocumentComponentInfo c = d.Components[compId];
            // Fallback path: each of "data" and "data1" that exists has its content appended with
            // the same offsets and gets its own content-type and length headers. ComponentNotFound
            // is thrown only when both are missing.
            if (compId.Length == 0 || c == null)
            {
                DocumentComponentInfo c1 = d.Components["data"];
                if (c1 == null)
                {
                    cExists = false;
                }
                else
                {
                    form.AppendSubStream(GetDocStream(c1.OnBaseDocId, f, t));
                    HeaderItem h = new HeaderItem();
                    h.Name = "CONTENT-TYPE";
                    h.Values.Add(c1.ContentType.ToString(), "");
                    if (c1.CharSet != "")
                    {
                        h.Values.Add("charset", c1.CharSet.ToString());
                    }
                    if (c1.Version != "")
                    {
                        h.Values.Add("version", c1.Version.ToString());
                    }
                    form.Headers.Add("CONTENT-TYPE", h);
                    // The length header is read from form.ContentLength after the substream has
                    // been appended.
                    form.Headers.Add("CONTENT-LENGTH", new HeaderItem("CONTENT-LENGTH", form.ContentLength.ToString()));
                }
                DocumentComponentInfo c2 = d.Components["data1"];
                if (c2 == null)
                {
                    c2Exists = false;
                }
                else
                {
                    form.AppendSubStream(GetDocStream(c2.OnBaseDocId, f, t));
                    HeaderItem h = new HeaderItem();
                    h.Name = "CONTENT-TYPE";
                    h.Values.Add(c2.ContentType.ToString(), "");
                    if (c2.CharSet != "")
                    {
                        h.Values.Add("charset", c2.CharSet.ToString());
                    }
                    if (c2.Version != "")
                    {
                        h.Values.Add("version", c2.Version.ToString());
                    }
                    form.Headers.Add("CONTENT-TYPE", h);
                    form.Headers.Add("CONTENT-LENGTH", new HeaderItem("CONTENT-LENGTH", form.ContentLength.ToString()));
                }

                if (!cExists && !c2Exists)
                {
                    throw new ArchiveLinkException(ArchiveLinkStatus.ComponentNotFound, "Component not found.");
                }
            }
            else
            {
                // Direct path, taken only when compId was given and resolved to a component.
                form.AppendSubStream(GetDocStream(c.OnBaseDocId, f, t));
                HeaderItem h = new HeaderItem();
                h.Name = "CONTENT-TYPE";
                h.Values.Add(c.ContentType.ToString(), "");
                if (c.CharSet != "")
                {
                    h.Values.Add("charset", c.CharSet.ToString());
                }
                if (c.Version != "")
                {
                    h.Values.Add("version", c.Version.ToString());
                }
                form.Headers.Add("CONTENT-TYPE", h);
                form.Headers.Add("CONTENT-LENGTH", new HeaderItem("CONTENT-LENGTH", form.ContentLength.ToString()));

            }


            response.Parameters.Add(new Parameter("form", form));

        }

        /// <summary>
        /// Acquires a pooled session, opens the document's default page stream and wraps it from
        /// fromOffset to toOffset. The finally block releases the session as soon as the substream
        /// is built, so the session is not held while the form is being filled or sent.
        /// </summary>
        private static OBALSubstream GetDocStream(long OnBaseDocID, int fromOffset, int toOffset)
        {
            Meldanix.Core.Session onBaseSession = null;

            Meldanix.Services.Pool<Meldanix.Core.Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);

            try
            {
                onBaseSession = pool.Acquire();
                return new OBALSubstream(ALDocHelpers.GetDefaultPageData(onBaseSession, OnBaseDocID).Stream, fromOffset, toOffset);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (onBaseSession != null)
                {
                    pool.Release(onBaseSession);
                }
            }
        }




    }
}
