/*
 * Provides service methods that call a Data Capture server through a client built from an endpoint
 * address in application settings. Each of the three service methods first checks a product
 * license for the session's data source and throws InvalidLicensingException when it is missing.
 * PingDCServer reports whether the server answers. AcquireSinglePageOcrResult builds a recognition
 * request for one page of a document and sends it synchronously. It passes the reply to
 * PageRecognitionCompletedSync, which writes ocrResult and status into the response.
 * RequestOptionalDocInfo returns a document's type and page count.
 */
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Client;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Compatibility;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;

namespace Meldanix.Canvas.Services
{
  [ServiceClass(typeof(CanvasProvider), "DataCapture\\InteractiveDataCapture")]
  public class InteractiveDataCapture : ServiceClassBase
  {
    /// <summary>
    /// Read once when the type is initialised and shared by every client this class creates.
    /// </summary>
    private static readonly string SyncWcfClientEndPoint = ConfigurationManager.AppSettings["DataCaptureServerWCFEndpointAddress"];

    // Method to Ping and test DataCapture Server availability
    [ServiceMethod("PingDCServer")]
    [ServiceParameter("status", Required = true, Direction = ServiceParameterDirection.Response)]
    private void PingACServer()
    {
      if (!LicenseManager.GetLicenseManager(this.Session.DataSourceName).IsProductLicensed((ProductType)616))
      {
        throw new InvalidLicensingException($"Missing license: {604 + (ProductType)12}");
      }

      // perform server ping
      DataCaptureServiceClient proxy = ServiceManagerClientFactory.CreateServiceClient(SyncWcfClientEndPoint);
      TraceLogWriter.Write($"Attempting to ping the Data Capture Server at address: {SyncWcfClientEndPoint}");
      try
      {
        EmptyResponse response = proxy.Proxy.Ping();
        // A null reply leaves status unset; otherwise status is true only when the result is
        // RecognitionStatus.Success.
        if (response != null)
        {
          this.SoaResponse.AddParameter("status", response.Result == RecognitionStatus.Success);
        }
      }
      catch (Exception ex)
      {
        // Any exception from the ping is reported as status false instead of reaching the caller.
        this.SoaResponse.AddParameter("status", false);
      }
      finally
      {
        // The client is closed and disposed only when its channel is in the Opened state.
        if (proxy != null && proxy.ServiceModel.State == CommunicationState.Opened)
        {
          // Close the client connection
          proxy.ServiceModel.Close();
          proxy.Dispose();
        }
      }
    }

    // Method to acquire normal Ocr Result
    [ServiceMethod("AcquireSinglePageOcrResult")]
    [ServiceParameter("dId", Required = true, Direction = ServiceParameterDirection.Request)]
    [ServiceParameter("pgId", Required = true, Direction = ServiceParameterDirection.Request)]
    [ServiceParameter("sqId", Required = false, Direction = ServiceParameterDirection.Request)]
    [ServiceParameter("bId", Required = false, Direction = ServiceParameterDirection.Request)]
    [ServiceParameter("ocrResult", Required = true, Direction = ServiceParameterDirection.Response)]
    [ServiceParameter("status", Required = true, Direction = ServiceParameterDirection.Response)]
    private void AcquireSinglePageOcrResult()
    {
      if (!LicenseManager.GetLicenseManager(this.Session.DataSourceName).IsProductLicensed((ProductType)616))
      {
        throw new InvalidLicensingException($"Missing license: {604 + (ProductType)12}");
      }

      // A missing dId defaults to 0 and a missing pgId to -1, so leaving out either one fails the
      // guard below.
      long docId = GetRequestProperty("dId", 0L);
      long pageId = GetRequestProperty("pgId", -1L);
      long scanQId = GetRequestProperty("sqId", 0L);
      long batchId = GetRequestProperty("bId", 0L);

      // Needs a positive document id and a non-negative page id; for example, dId=12 with pgId=0
      // goes ahead, while pgId=-1 gives status Failure.
      if (docId > 0L && pageId > -1L)
      {
        try
        {
          Document document = null;
          long ocrFormatId = 0L;

          // Document Query Security override
          using (Session.Security.OverrideDocumentQuerySecurityChecks())
          {
            // Document query security checks are suspended only inside this using block.
            document = Document.FromID(Session, docId);
          }

          // When no document is found, ocrFormatId stays 0 and the request is still sent with
          // format 0.
          if (document != null)
          {
            ocrFormatId = new DataCaptureDataAccess(Session).GetOcrFormatIDByDocumentTypeID(document.DocumentTypeID);
          }

          // The list holds only the requested page, so the reply covers that page alone.
          IList<long> pageIDList = new List<long> {pageId};

          // Create the OCR request
          RecognitionRequest request = RecognitionRequest.CreateRequestRecognizePages(ProductContext.ShowIntegration, ocrFormatId, docId, pageIDList, 0, 0);

          // The scan queue and batch ids are 0 when the caller leaves them out.
          request.ScanQueueID = scanQId;
          request.BatchID = batchId;

          // A new client is created on every call and opened before the request is sent.
          DataCaptureServiceClient proxy = ServiceManagerClientFactory.CreateServiceClient(SyncWcfClientEndPoint);

          // Open the client connection
          proxy.ServiceModel.Open();

          // Send the OCR request
          Response<RecognizedDocument> recognitionPageResponse = proxy.Proxy.SingleFileRecognizeRequest(request);

          // Close the client connection
          proxy.ServiceModel.Close();

          // Handle the OCR response
          PageRecognitionCompletedSync(recognitionPageResponse);
        }
        catch (Exception ex)
        {
          // A failure in the lookup, the request or the reply handling sets status to Failure; the
          // check below then adds an empty ocrResult.
          this.SoaResponse.AddParameter("status", RecognitionStatus.Failure);
        }
      }
      else
      {
        this.SoaResponse.AddParameter("status", RecognitionStatus.Failure);
      }

      // Whenever the method returns normally, ocrResult is present, as an empty Element when no
      // page result was added.
      if (!this.SoaResponse.Parameters.Values.ContainsKey("ocrResult"))
      {
        this.SoaResponse.AddParameter("ocrResult", new Element());
      }
    }

    // Method to acquire optional document information
    [ServiceMethod("RequestOptionalDocInfo")]
    [ServiceParameter("ie", Required = true, Direction = ServiceParameterDirection.Request)]
    [ServiceParameter("oe", Required = true, Direction = ServiceParameterDirection.Response)]
    private void RequestOptionalDocInfo()
    {
      if (!LicenseManager.GetLicenseManager(this.Session.DataSourceName).IsProductLicensed((ProductType)616))
      {
        throw new InvalidLicensingException($"Missing license: {604 + (ProductType)12}");
      }

      Element requestEle = GetRequestElement("ie");

      long docId = 0L;
      // When dId is missing, not a string or not a number, docId stays 0 and the lookup still runs
      // with 0.
      long.TryParse(requestEle.GetProperty("dId") as string, out docId);

      Element destEle = new Element("o");
      Document document = null;

      // Document Query Security override
      using (Session.Security.OverrideDocumentQuerySecurityChecks())
      {
        document = Document.FromID(Session, docId);
      }

      // Properties are added only for a found document; otherwise oe is an empty element named
      // "o".
      if (document != null)
      {
        destEle.Properties.Add("dTypeId", document.DocumentTypeID);
        // The page count comes from the default rendition of the latest revision.
        destEle.Properties.Add("pgCnt", document.DefaultRenditionOfLatestRevision.Pages.Count);
      }

      this.SoaResponse.AddParameter("oe", destEle);
    }

    /// <summary>
    /// Turns a synchronous recognition reply into response parameters, with one ocrResult per
    /// recognised page and the reply's result as status.
    /// </summary>
    private void PageRecognitionCompletedSync(Response<RecognizedDocument> recognitionPageResponse)
    {
      RecognizedDocument docResponseObject = recognitionPageResponse.ResponseObject;
      if (docResponseObject != null)
      {
        // For a multi-page reply, AddParameter is called once per page under the same name
        // "ocrResult".
        foreach (RecognizedPage docPages in docResponseObject.RecognizedPageList.Values)
        {
          if (docPages != null)
          {
            Element pageOcrResultsEle = RecognitionObjectSerializer.SerializePageRecognitionResults(docPages);
            this.SoaResponse.AddParameter("ocrResult", pageOcrResultsEle);
          }
          else
          {
            // A null page entry stops processing and returns before status is set.
            this.SoaResponse.AddParameter("ocrResult", new Element());
            return;
          }
        }

        this.SoaResponse.AddParameter("status", recognitionPageResponse.Result);
      }
      else
      {
        // A reply with no document object adds no ocrResult here; the caller then adds an empty
        // one.
        this.SoaResponse.AddParameter("status", RecognitionStatus.Failure);
      }
    }
  }
}
