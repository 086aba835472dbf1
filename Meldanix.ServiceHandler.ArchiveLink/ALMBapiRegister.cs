/*
 * Accepts an ArchiveLink barcode registration post, queues one barcode request per listed document
 * and answers with an XML error report. Execute parses the posted XML and hands each item's id,
 * barcode and batch id to InsertBarcodeForProcessing. Per-item failures go to WriteDocumentError,
 * which writes into the thread-static XMLStream that Execute creates, so it only works while
 * Execute runs on the same thread. SendBarcodeImmediate is a separate path that links one document
 * and sends its barcode at once instead of queuing it.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;
using Meldanix.Logging;
using Meldanix.SAPIntegration;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.Types;
using DestinationInfo = Meldanix.SAPIntegration.Common.Data.SAPDestination;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class ALMBapiRegister
    {
        public ALMBapiRegister()
        {
        }

        /// <summary>
        /// Shared by Execute and WriteDocumentError; ThreadStatic gives each thread its own writer,
        /// so concurrent requests do not interleave their error documents.
        /// </summary>
        [ThreadStatic]
        public static XmlWriter XMLStream;

        public static void Execute(Request request, Response response)
        {
            // Clearing XmlResolver stops the load from fetching external entities or DTDs named in
            // the posted body.
            XmlDocument objXMLRequest = new XmlDocument { XmlResolver = null };
            Hashtable values = request.Parameters.Values;

            ArchiveLinkStatus outStatus = ArchiveLinkStatus.llsOk;

            using (MemoryStream XMLMemoryStream = new MemoryStream())
            {
                // The report is ASCII-encoded, and the root sapErrors element stays open until one
                // of the two exit paths below closes it.
                XMLStream = new XmlTextWriter(XMLMemoryStream, Encoding.ASCII);
                XMLStream.WriteStartElement("sapErrors");

                try
                {
                    // Load SAP Response from ArchiveLink
                    using (
                        MemoryStream poModelStream = new MemoryStream(
                            ((MultipartForm)values["form"]).Body))
                    {
                        Meldanix.SecureXmlDocument.SecureLoad(objXMLRequest, poModelStream);
                    }

                    XmlNode sapRegistration = objXMLRequest.SelectSingleNode("sapRegistration");

                    Logger.ILogger.LogTraceProfile("Received new Barcode request package");

                    // SelectSingleNode returns null when the root element is not sapRegistration;
                    // reading ChildNodes then throws into the outer catch, so no item is stored.
                    foreach (XmlNode XMLItem in sapRegistration.ChildNodes)
                    {
                        // These defaults survive a parse failure, so the error report uses
                        // whatever id was parsed before the failure, or 0 if the id itself failed.
                        long iId = 0;
                        string strBarCode = "";
                        long iBatchId = 0;
                        try
                        {
                            Logger.ILogger.LogTraceProfile("Parsing request item");
                            XmlNode idNode = XMLItem.SelectSingleNode("id");
                            XmlNode XMLBarCode = XMLItem.SelectSingleNode("barcode");
                            XmlNode XMLBatchID = XMLItem.SelectSingleNode("batchId");

                            // A missing node throws on InnerText and a value such as "12a" throws
                            // FormatException; the catch below handles both.
                            iId = long.Parse(idNode.InnerText);
                            iBatchId = Convert.ToInt64(XMLBatchID.InnerText);
                            strBarCode = XMLBarCode.InnerText;

                            Logger.ILogger.LogTraceProfile("Batch: " + iBatchId);
                            Logger.ILogger.LogTraceProfile("Docid: " + iId);
                            Logger.ILogger.LogTraceProfile("BarCode: " + strBarCode);

                            InsertBarcodeForProcessing(iId, strBarCode, iBatchId);
                        }
                        catch
                        {
                            // The bare catch keeps one bad item from stopping the rest: the item
                            // gets a document element in the report and the loop goes on.
                            WriteDocumentError(iId, "An internal Server Error occurred while processing the BAPI request for this document");
                        }
                    }
                    // Closes sapErrors on the success path; the catch closes it itself after
                    // adding its System element, so either path leaves one balanced document.
                    XMLStream.WriteEndElement();
                }
                catch (Exception ex)
                {
                    XMLStream.WriteStartElement("System");
                    XMLStream.WriteStartElement("ErrorDescription");
                    XMLStream.WriteString("An internal error occurred while processing the barcode request.");
                    XMLStream.WriteEndElement();
                    XMLStream.WriteEndElement();
                    XMLStream.WriteEndElement();
                    // Only a whole-request failure changes the status; item failures leave it at
                    // llsOk and show up only in the body.
                    outStatus = ArchiveLinkStatus.llsInternalServerError;
                    ErrorViewerWriter.Write(ex);
                    response.Parameters.Add(new Parameter("errorMessage", ex.Message));
                }

                // Flush must come before ToArray, or output still buffered in the writer would be
                // missing from the body.
                XMLStream.Flush();
                byte[] returnValue = XMLMemoryStream.ToArray();

                response.Parameters.Add(new Parameter("body", returnValue));
                response.Parameters.Add(new Parameter("status", outStatus));
            }
        }

        /// <summary>
        /// Queues one request with status llNew and no error, the state ProcessBatch looks for when
        /// it decides to create a fresh link; the store uses the dmsDataSource setting.
        /// </summary>
        public static void InsertBarcodeForProcessing(long iID, string strBarCode, long iBatchId)
        {
            //Insert query into the BAPI Request table here.
            ArchiveLinkBapiRequestInfo BarList = new ArchiveLinkBapiRequestInfo();
            BarList.BarCode = strBarCode;
            BarList.BatchNum = iBatchId;
            BarList.ErrorDesc = "";
            BarList.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.bsNoError;
            BarList.ItemNum = iID;
            BarList.Status = ArchiveLinkBapiRequestInfo.LinkStatusCode.llNew;

            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            da.StoreBapiRequest(BarList);

            Logger.ILogger.LogTraceProfile("Request Stored");
        }

        /// <summary>
        /// Creates the link for documentID synchronously and returns the SAP document id from
        /// CreateLinkOnBaseToSAP. The ref arguments come back holding the store date, repository
        /// and content type, which are sent as one barcode row to the repository's destination,
        /// with the date as eight yyyyMMdd digits.
        /// </summary>
        public static string SendBarcodeImmediate(long documentID, string barcode)
        {
            RepositoryInfo Repository = new RepositoryInfo();
            DateTime CreationDate = new DateTime();
            string ContentType = "";

            string result = ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(documentID, ref CreationDate, ref Repository, ref ContentType);

            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationInfo Destination = da.GetDestinations().Find(Repository.Destination.Name);

            IBarcodeWriter writer = Meldanix.SAPIntegration.DataServiceFactory.NewBarcodeWriter(Destination, 1);
            writer.AddRow(barcode, Repository.Name, result, CreationDate.ToString("yyyyMMdd"), ContentType);

            // WriteBarcodes replaces this array through its out parameter, and any returned entry
            // counts as a failed row, so a nonempty result throws with the writer's message after
            // the link has already been created.
            BAPIBARC[] barcodeResults = new BAPIBARC[50];
            String message = writer.WriteBarcodes(out barcodeResults);

            if (barcodeResults.Length > 0)
            {
                throw new Exception("Barcode update failed with error: " + message);
            }
            return result;
        }

        private static void WriteDocumentError(long iID, string strMessage)
        {
            // Writes a document element holding the id and the message inside the open sapErrors
            // element, so Execute must already have set XMLStream.
            XMLStream.WriteStartElement("document");
            XMLStream.WriteStartElement("id");
            XMLStream.WriteString(iID.ToString());
            XMLStream.WriteEndElement();

            XMLStream.WriteStartElement("message");
            XMLStream.WriteString(strMessage);
            XMLStream.WriteEndElement();

            XMLStream.WriteEndElement();
        }
    }
}
