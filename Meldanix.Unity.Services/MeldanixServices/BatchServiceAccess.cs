/*
 * Issues batch requests on the shared service client and turns the returned "batchInfo" element or
 * "BatchList" list into batch objects. Each method builds one "Batch\\..." request, executes it,
 * and hands the result to ScanBatchDeserializer or ProcessorBatchDeserializer, chosen by batch
 * type. CloseBatch, CreateScanBatch and GetBatchesByType always send BatchType.Scan. GetBatch and
 * GetBatchByID take the type from the caller and reject any type other than Processor and Scan.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
  internal class BatchServiceAccess : ServiceAccessBase, IBatchServiceAccess
  {
    public BatchServiceAccess(Application application, UnityServiceClient serviceClient)
      : base(application, serviceClient)
    {
    }

    #region IBatchServiceAccess Implementation

    /// <summary>
    /// Always closes the batch as a scan batch. The deserializer is created before the request but
    /// is used only on the returned element.
    /// </summary>
    ScanBatch IBatchServiceAccess.CloseBatch(long batchID)
    {
      var formatter = new ScanBatchDeserializer(this.Application);
      Request request = this.ServiceClient.CreateRequest("Batch\\CloseBatch");
      request.AddParameter("ID", batchID);
      request.AddParameter("Type", (long)BatchType.Scan);
      Element element = this.ServiceClient.Execute(request).Parameters.AccessElement("batchInfo") as Element;
      return formatter.Deserialize(element);
    }

    /// <summary>
    /// props.ScanQueue must be non-null because its ID is read directly. UseAutoNameString is sent
    /// as "UpdateAutoName".
    /// </summary>
    ScanBatch IBatchServiceAccess.CreateScanBatch(ScanBatchProperties props)
    {
      Request request = this.ServiceClient.CreateRequest("Batch\\CreateBatch");
      request.AddParameter("BatchName", props.BatchName);
      request.AddParameter("ScanQueueID", props.ScanQueue.ID);
      request.AddParameter("BatchType", (long)BatchType.Scan);
      request.AddParameter("UpdateAutoName", props.UseAutoNameString);

      Element element = this.ServiceClient.Execute(request).Parameters.AccessElement("batchInfo") as Element;
      return new ScanBatchDeserializer(this.Application).Deserialize(element);
    }

    IBatch IBatchServiceAccess.GetBatch(long docID, BatchType type)
    {
      IBatch batch;
      var request = this.ServiceClient.CreateRequest("Batch\\GetBatch");
      request.AddParameter("DocID", docID);
      request.AddParameter("BatchType", Convert.ToInt64(type));

      var element = this.ServiceClient.Execute(request).Parameters.AccessElement("batchInfo") as Element;
      // The type check runs after Execute, so an unsupported type still sends the request before
      // ArgumentExceptions.Custom is thrown.
      switch(type)
      {
        case BatchType.Processor:
          batch = new ProcessorBatchDeserializer(this.Application).Deserialize(element);
          break;
        case BatchType.Scan:
          batch = new ScanBatchDeserializer(this.Application).Deserialize(element);
          break;
        default:
          throw ArgumentExceptions.Custom("type", 
            "Cannot retrieve new batch object of type: " + Enum.GetName(typeof(BatchType), type) + ".");
      }
      return batch;
    }

    /// <summary>
    /// Gets the batch by Batch ID.
    /// </summary>
    /// <param name="batchID">The batch ID.</param>
    /// <param name="type">The type of batch (Processor or Scan).</param>
    /// <returns>The batch, or null if it was not found.</returns>
    IBatch IBatchServiceAccess.GetBatchByID(long batchID, BatchType type)
    {
      IBatch batch = null;
      Request request = this.ServiceClient.CreateRequest("Batch\\GetBatchByID");
      request.AddParameter("batchID", batchID);
      request.AddParameter("batchType", (long)type);
      Element element = this.ServiceClient.Execute(request).Parameters.AccessElement("batchInfo") as Element;
     
      // Returns null for a missing or empty element, and also when the deserialized batch has ID
      // -1. Because the switch sits inside this check, an unsupported type throws only when the
      // server returned a non-empty element.
      if ((element != null) && (element.Properties.Count > 0))
      {
        switch(type)
        {
          case BatchType.Processor:
            batch = new ProcessorBatchDeserializer(this.Application).Deserialize(element);
            batch = batch.ID == -1 ? null : batch;
            break;
          case BatchType.Scan:
            batch = new ScanBatchDeserializer(this.Application).Deserialize(element);
            batch = batch.ID == -1 ? null : batch;
            break;
          default:
            throw ArgumentExceptions.Custom("type",
              "Cannot retrieve batch object of type: " + Enum.GetName(typeof(BatchType), type) + ".");
        }
      }
      return batch;
    }

    /// <summary>
    /// Gets a list of scan batches by status.
    /// </summary>
    /// <param name="status">The batch Status.</param>
    /// <returns>ScanBatchList of batches.</returns>
    ScanBatchList IBatchServiceAccess.GetBatchesByType(BatchStatus status)
    {
      // Despite the method name, the type is fixed to Scan and only the status filters the result.
      Request request = this.ServiceClient.CreateRequest("Batch\\GetBatchesByType");
      request.AddParameter("BatchType", (long)BatchType.Scan);
      request.AddParameter("BatchStatus", (long)status);

      var container = this.ServiceClient.Execute(request).Parameters.AccessList("BatchList") as ElementList;
      return new ScanBatchDeserializer(this.Application).DeserializeList(container);
    }

    #endregion
  }
}
