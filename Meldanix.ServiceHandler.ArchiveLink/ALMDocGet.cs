/*
 * Returns a whole archived document as a multipart form. The document's timestamps, repository,
 * component count, id, status and protocol version go into form headers, and each component
 * becomes one part carrying its own metadata and full content. Execute looks the document up
 * through DataAccess and formats every date with one reused StringBuilder. A document without
 * components gets a single empty part, and no session is opened. Otherwise one pooled session is
 * held for the whole component loop, each component's default page stream is read through
 * ALDocHelpers, and the part lengths are summed into the form's Content-Length. Once acquired, the
 * session goes back to the pool in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class ALMDocGet
    {
        public ALMDocGet()
        {
        }

        public static void Execute(Meldanix.Types.Request request, Meldanix.Types.Response response)
        {
            System.Collections.Hashtable table = request.Parameters.Values;

            string repId = (string)table["contRep"];
            string docId = (string)table["docId"];
            string pv = (string)table["pVersion"];
            string dateC;
            string timeC;
            string dateM;
            string timeM;

            DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);

            SAPDocumentInfo d = da.GetDocument(docId);

            if (d == null)
            {
                throw new ArchiveLinkException(ArchiveLinkStatus.DocumentNotFound, "Document not found.");
            }

            // One builder is reused for all timestamps. Each AppendFormat result is read with
            // ToString and then cut by its fixed width, 10 for a date and 8 for a time, so the
            // builder is empty before the next value. For 2024-03-05 09:07:03 the date text is
            // "2024-03-05" and the time text is "09:07:03". The width only holds for four-digit
            // years: a year below 1000 gives a shorter date, and Remove(0, 10) then throws
            // ArgumentOutOfRangeException.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(128);
            string dateFormat = @"{0}-{1:D2}-{2:D2}";
            string timeFormat = @"{0:D2}:{1:D2}:{2:D2}";
            dateC = sb.AppendFormat(dateFormat, d.DateCreated.Year, d.DateCreated.Month, d.DateCreated.Day).ToString();
            sb.Remove(0, 10);
            timeC = sb.AppendFormat(timeFormat, d.DateCreated.Hour, d.DateCreated.Minute, d.DateCreated.Second).ToString();
            sb.Remove(0, 8);
            dateM = sb.AppendFormat(dateFormat, d.DateModified.Year, d.DateModified.Month, d.DateModified.Day).ToString();
            sb.Remove(0, 10);
            timeM = sb.AppendFormat(timeFormat, d.DateModified.Hour, d.DateModified.Minute, d.DateModified.Second).ToString();
            sb.Remove(0, 8);

            // The form's content type is multipart/form-data with the form's own boundary, which
            // is what lets the receiver split the parts.
            MultipartFormUpload form = new MultipartFormUpload();
            HeaderItem header = new HeaderItem();
            header = new HeaderItem();
            header.Name = "CONTENT-TYPE";
            header.Values.Add("multipart/form-data", "");
            header.Values.Add("boundary", form.Boundary.ToString());
            form.Headers.Add("CONTENT-TYPE", header);

            form.Headers.Add("X-dateC", new HeaderItem("X-dateC", dateC));
            form.Headers.Add("X-timeC", new HeaderItem("X-timeC", timeC));
            form.Headers.Add("X-dateM", new HeaderItem("X-dateM", dateM));
            form.Headers.Add("X-timeM", new HeaderItem("X-timeM", timeM));
            form.Headers.Add("X-contRep", new HeaderItem("X-contRep", repId));
            // X-numComps is the count of components in the loaded record. When that count is above
            // zero, it also equals the number of parts added below.
            form.Headers.Add("X-numComps", new HeaderItem("X-numComps", d.Components.Count.ToString()));
            form.Headers.Add("X-docId", new HeaderItem("X-docId", docId));
            form.Headers.Add("X-docStatus", new HeaderItem("X-docStatus", d.Status.ToString()));
            form.Headers.Add("X-pVersion", new HeaderItem("X-pVersion", pv));

            // With no components the reply still holds one empty part, and the method returns
            // before any pooled session is acquired.
            if (d.Components.Count <= 0)
            {
                MultipartFormPartUpload part = new MultipartFormPartUpload();
                form.Parts.Add(part);
                response.Parameters.Add(new Parameter("form", form));
                return;
            }

            Meldanix.Core.Session onBaseSession = null;


            
            Meldanix.Services.Pool<Meldanix.Core.Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);

            try
            {
                onBaseSession = pool.Acquire();
                DocumentDataProvider dataProvider = new DocumentDataProvider(onBaseSession);

                if (d.Components.Count > 0)
                {
                    // The component count is read once into i, and parts are added in the order of
                    // the component list's integer index.
                    for (int i = d.Components.Count, n = 0; n < i; n++)
                    {
                        DocumentComponentInfo c = d.Components[n];
                        dateC = sb.AppendFormat(dateFormat, c.DateCreated.Year, c.DateCreated.Month, c.DateCreated.Day).ToString();
                        sb.Remove(0, 10);
                        timeC = sb.AppendFormat(timeFormat, c.DateCreated.Hour, c.DateCreated.Minute, c.DateCreated.Second).ToString();
                        sb.Remove(0, 8);
                        dateM = sb.AppendFormat(dateFormat, c.DateModified.Year, c.DateModified.Month, c.DateModified.Day).ToString();
                        sb.Remove(0, 10);
                        timeM = sb.AppendFormat(timeFormat, c.DateModified.Hour, c.DateModified.Minute, c.DateModified.Second).ToString();
                        sb.Remove(0, 8);

                        MultipartFormPartUpload part = new MultipartFormPartUpload();
                        HeaderItem h = new HeaderItem();
                        // The header value is the component's ContentType. Charset and version are
                        // added as parameters only when they are not empty strings.
                        h = new HeaderItem("", c.ContentType.ToString());
                        if (c.CharSet != "")
                        {
                            h.Values.Add("charset", c.CharSet.ToString());
                        }
                        if (c.Version != "")
                        {
                            h.Values.Add("version", c.Version.ToString());
                        }
                        part.Headers.Add("CONTENT-TYPE", h);
                        part.Headers.Add("X-compId", new HeaderItem("X-compId", c.SAPCompId.ToString()));
                        part.Headers.Add("X-compDateC", new HeaderItem("X-compDateC", dateC));
                        part.Headers.Add("X-compTimeC", new HeaderItem("X-compTimeC", timeC));
                        part.Headers.Add("X-compDateM", new HeaderItem("X-compDateM", dateM));
                        part.Headers.Add("X-compTimeM", new HeaderItem("X-compTimeM", timeM));
                        part.Headers.Add("X-compStatus", new HeaderItem("X-compStatus", ALDocHelpers.GetCompStatus(onBaseSession, c)));
                        part.Headers.Add("X-pVersion", new HeaderItem("X-pVersion", pv));
                        // The whole default page stream is wrapped, from offset 0 to its length.
                        // Convert.ToInt32 throws OverflowException for a stream longer than
                        // int.MaxValue bytes.
                        System.IO.Stream docStream = ALDocHelpers.GetDefaultPageData(onBaseSession, c.OnBaseDocId).Stream;
                        int s = Convert.ToInt32(docStream.Length);
                        part.AppendSubStream(new OBALSubstream(docStream, 0, s));
                        // X-Content-Length and Content-Length both take part.ContentLength after
                        // the substream has been appended to the part.
                        part.Headers.Add("X-Content-Length", new HeaderItem("X-Content-Length", part.ContentLength.ToString()));

                        part.Headers.Add("Content-Length", new HeaderItem("Content-Length", part.ContentLength.ToString()));

                        form.Parts.Add(part);

                        // Part lengths are summed into form.ContentLength, so the document-level
                        // header written after the loop covers every part; for parts of 1200 and
                        // 800 bytes it reads 2000.
                        int m = part.ContentLength;
                        form.ContentLength += m;

                    }
                    form.Headers.Add("Content-Length", new HeaderItem("Content-Length", form.ContentLength.ToString()));

                }
            }
            catch (Exception eX)
            {
                throw eX;
            }
            finally
            {
                if (onBaseSession != null)
                {
                    pool.Release(onBaseSession);
                }
            }
            
            


            response.Parameters.Add(new Parameter("form", form));
            return;

        }

    }
}
