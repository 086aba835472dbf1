/*
 * Creates one or more archived documents from a single multipart form and reports each outcome as
 * one text line in the response body. Parts are grouped by their X-docId header: consecutive parts
 * with the same id become components of one new document record. A change of id stores the
 * collected document and starts the next one. Every part's body is stored through
 * ArchiveLinkCreateInternalMethods before the existence checks run. An id that already exists gets
 * a 403 line, sets the overall status to OperationFailed_Error and keeps that document from being
 * stored.
 */
using System;
using System.Text;
using System.Collections;
using Meldanix.Core;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class ALMMCreate
    {
        public ALMMCreate()
        {
        }


        public static void Execute(Meldanix.Types.Request request, Meldanix.Types.Response response)
        {
            Hashtable table = request.Parameters.Values;

            string contRep = (string)table["contRep"];
            string pVersion = (string)table["pVersion"];
            string docProt = "";
            // The status stays DocumentCreated unless at least one docId already exists.
            ArchiveLinkStatus status = ArchiveLinkStatus.DocumentCreated;

            if (table.Contains("docProt"))
            {
                docProt = (string)table["docProt"];
                ArchiveLinkMethodDefinition.AcquireAccessMode(docProt);
            }

            MultipartFormPartList formParts = ((MultipartForm)table["form"]).Parts;
            string docId = "";
            SAPDocumentInfo document = new SAPDocumentInfo();
            DocumentComponentInfoList component = new DocumentComponentInfoList();

            DateTime now = DateTime.UtcNow;

            DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);

            long newKey = da.GenerateKey("docid");

            string responseText = "";

            // first marks the opening part. deleteDoc means the document being collected must not
            // be stored. boolDocF lets the first document report its 403 line only once.
            bool first = true;
            string docIdTmp = "";

            bool deleteDoc = false;
            bool boolDocF = false;
            foreach (MultipartFormPart part in formParts)
            {
                System.Collections.Hashtable header = part.Headers;

                DocumentComponentInfo c = new DocumentComponentInfo();
                ArchiveLinkCreateInternalMethods.AppendHeaderInformationToComponent(header, ref c);

                // The docId is the first key of the X-docId header's values; a part without that
                // header throws NullReferenceException here.
                docIdTmp = ((HeaderItem)header["X-docId"]).Values.Keys[0];

                // On the first part docId is set equal to docIdTmp, so the comparison below takes
                // the component branch, and the document prepared here collects that part.
                if (first)
                {
                    docId = docIdTmp;

                    now = DateTime.UtcNow;
                    newKey = da.GenerateKey("docid");
                    document.Access = ArchiveLinkMethodDefinition.AcquireAccessMode(docProt);
                    document.DateCreated = now;
                    document.DateModified = now;
                    document.Repository = contRep;
                    document.Status = SAPDocumentInfo.DocStatus.Open;
                    document.SAPDocID = docIdTmp;
                    document.Repository = contRep;
                    document.ID = newKey;


                    first = false;
                    boolDocF = true;
                }
                // Existence is checked for every part, so a docId already stored earlier in this
                // same request also counts as existing.
                SAPDocumentInfo doc = da.GetDocument(docIdTmp);

                ASCIIEncoding ascEncoding = new ASCIIEncoding();

                // Stores the part body and returns its id, which becomes the component's
                // OnBaseDocId. This runs before the checks that decide whether the component is
                // recorded.
                long id = ArchiveLinkCreateInternalMethods.InternalCreate(part.Body, contRep, c.ContentType);

                // A new id closes the previous group. For parts with ids A, A, B, reaching B
                // stores document A with both components and a 201 line, then starts document B
                // with a fresh key and timestamp.
                if (docIdTmp.CompareTo(docId) != 0) //new document
                {

                    document.Components = component;

                    if (!deleteDoc)
                    {
                        da.StoreSAPDocument(document);

                        responseText += "docId=\"" + docId + "\";retCode=\"201\";errorDescription=\"\";\r\n";
                    }
                    deleteDoc = false;

                    docId = docIdTmp;
                    document = new SAPDocumentInfo();
                    component = new DocumentComponentInfoList();

                    now = DateTime.UtcNow;
                    newKey = da.GenerateKey("docid");
                    document.Access = ArchiveLinkMethodDefinition.AcquireAccessMode(docProt);
                    document.DateCreated = now;
                    document.DateModified = now;
                    document.Repository = contRep;
                    document.Status = SAPDocumentInfo.DocStatus.Open;
                    document.SAPDocID = docIdTmp;
                    document.Repository = contRep;
                    document.ID = newKey;

                    // If the new id already exists, its first part writes the 403 line and sets
                    // deleteDoc. Later parts with the same id are then skipped without another
                    // line by the else branch.
                    if (doc != null)
                    {
                        responseText += "docId=\"" + docIdTmp + "\";retCode=\"403\";errorDescription=\"create failed: docId " + docIdTmp + " already exists\";\r\n";
                        status = ArchiveLinkStatus.OperationFailed_Error;
                        deleteDoc = true;
                        continue;
                    }
                }
                else //save only component
                {
                    if (doc != null)
                    {
                        // The first document writes its 403 here, only once, because the
                        // new-document branch never runs for it.
                        if (boolDocF)
                        {
                            responseText += "docId=\"" + docIdTmp + "\";retCode=\"403\";errorDescription=\"create failed: docId " + docIdTmp + " already exists\";\r\n";
                            status = ArchiveLinkStatus.OperationFailed_Error;
                            boolDocF = false;
                        }

                        deleteDoc = true;
                        continue;
                    }
                }
                // Each component takes the timestamp and key of the document being collected, and
                // gets its own compid key.
                c.OnBaseDocId = id;
                c.DateCreated = now;
                c.DateModified = now;
                c.CompId = da.GenerateKey("compid");
                c.DocId = newKey;
                c.Status = DocumentComponentInfo.DocumentStatus.Open;
                component.Add(c);

            }

            // The last group is stored after the loop unless flagged, and its line uses docIdTmp,
            // the id of the final part. With no parts the loop never runs, and the SAPDocumentInfo
            // created before the loop is stored with an empty component list.
            if (!deleteDoc)
            {
                document.Components = component;
                da.StoreSAPDocument(document);

                responseText += "docId=\"" + docIdTmp + "\";retCode=\"201\";errorDescription=\"\";\r\n";
            }

            //write the message body
            byte[] body = System.Text.Encoding.ASCII.GetBytes(responseText);
            // The body is the ASCII bytes of all result lines, each ending in CRLF.
            response.Parameters.Add(new Parameter("body", body));
            response.Parameters.Add(new Parameter("status", status));
        }


    }

}
