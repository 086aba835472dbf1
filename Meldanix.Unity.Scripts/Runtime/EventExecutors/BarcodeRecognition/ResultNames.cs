/*
 * Constant string keys naming the six results of the scan queue barcode processing script, from
 * document type and date to keyword records and a page-deletion flag.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.BarcodeRecognition
{
    public static class ResultNames
    {
        public static class IScanQueueBarcodeProcessingEventScript
        {
            public const string DocumentDate = "DocumentDate";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string IsPageToBeDeleted = "IsPageToBeDeleted";
            public const string KeywordRecords = "KeywordRecords";
            public const string ResultMessage = "ResultMessage";
            public const string UniquenessKeywords = "UniquenessKeywords";
        }
    }
}
