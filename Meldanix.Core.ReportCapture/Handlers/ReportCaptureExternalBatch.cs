/*
 * Groups one batch with its requests, the external document type mappings, and a map of string
 * name/value pairs keyed by a long ID. Only RequestValues starts as an empty dictionary; Batch,
 * Requests and Documents stay null until they are assigned.
 */
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ReportCaptureExternalBatch
    {
        private ReportCaptureBatch _batch;
        private ReportCaptureRequestList _requests;
        private ReportCaptureExternalSystemDocumentTypeList _documents;
        private Dictionary<long, Dictionary<string, string>> _requestValues = new Dictionary<long, Dictionary<string, string>>();

        public ReportCaptureBatch Batch
        {
            get { return _batch; }
            set { _batch = value; }
        }

        public ReportCaptureRequestList Requests
        {
            get { return _requests; }
            set { _requests = value; }
        }

        public ReportCaptureExternalSystemDocumentTypeList Documents
        {
            get { return _documents; }
            set { _documents = value; }
        }

        public Dictionary<long, Dictionary<string, string>> RequestValues
        {
            get { return _requestValues; }
            set { _requestValues = value; }
        }
    }
}
