namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    /// <summary>
    /// Optional parameters of a batch separation: the scan batch, and the document set when the
    /// batch is separated from a document separation queue (0 when not).
    /// </summary>
    public class BatchOptionalParams : OptionalParams
    {
        public BatchOptionalParams()
        {
            ParamType = OptionalParamType.Batch;
        }

        public BatchOptionalParams(long batchId, long documentSetId)
            : this()
        {
            BatchId = batchId;
            DocumentSetId = documentSetId;
        }

        public long BatchId
        {
            get { return GetValue<long>("BatchId"); }
            set { SetValue("BatchId", value); }
        }

        public long DocumentSetId
        {
            get { return GetValue<long>("DocumentSetId"); }
            set { SetValue("DocumentSetId", value); }
        }
    }
}
