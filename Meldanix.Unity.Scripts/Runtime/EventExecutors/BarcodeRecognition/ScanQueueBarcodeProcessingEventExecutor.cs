/*
 * Runs a barcode-processing script for one page of a scan queue. SetParameters looks up the queue
 * by ID and rebuilds the Barcode and BarcodePage from element parameters. BeforeExecuteEvent
 * rejects any of these three that is missing and wraps them in event args. ExecuteEvent hands the
 * args and the Application to the script's OnItemExecute. AfterExecuteEvent copies the script's
 * document updates into the Update properties, and GetResults serializes those into named results.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Scripts.Runtime.EventExecutors;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.BarcodeRecognition
{
    internal class ScanQueueBarcodeProcessingEventExecutor : EventExecutor<IScanQueueBarcodeProcessingEventScript>
    {
        #region Properties

        public ScanQueue? ScanQueue { get; set; }

        public Barcode? Barcode { get; set; }

        public BarcodePage? BarcodePage { get; set; }

        public DocumentType? DocumentTypeUpdate { get; private set; }

        /// <summary>
        /// Stays default(DateTime) until AfterExecuteEvent copies the script's date, and GetResults
        /// reports whichever value it holds.
        /// </summary>
        public DateTime DocumentDateUpdate { get; private set; }

        public KeywordRecordList? KeywordRecordsUpdate { get; private set; }

        public KeywordList? UniquenessKeywordsUpdate { get; private set; }

        public bool IsPageToBeDeletedUpdate { get; private set; }

        public string? ResultMessage { get; private set; }

        private ScanQueueBarcodeProcessingEventArgs? EventArgs { get; set; }

        #endregion

        #region Public Methods

        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            var collection = new DefaultSetParametersCollection(parameters);

            var scanQueueID = collection.GetLongIDParameter("ScanQueueID");
            // This lookup, and the deserializers below, use Application, so an Application must
            // already be bound before SetParameters runs.
            ScanQueue = Application.Core.BatchManagement.ScanQueues.Find((long)scanQueueID);

            var barcodeElement = collection.GetParameter<Element>("Barcode");

            var barcodeDeserializer = new BarcodeDeserializer(Application);
            Barcode = barcodeDeserializer.Deserialize(barcodeElement);

            var barcodePageElement = collection.GetParameter<Element>("BarcodePage");

            // The page element holds its values by key. Each scalar is converted to the type
            // BarcodePage needs, and the three list entries are cast to ElementList, which throws
            // InvalidCastException if an entry holds another type.
            var count = Convert.ToInt32(barcodePageElement["Count"]);
            var newPage = Convert.ToBoolean(barcodePageElement["NewPage"]);
            var deletePage = Convert.ToBoolean(barcodePageElement["DeletePage"]);
            var documentType = Convert.ToInt64(barcodePageElement["DocumentType"]);
            var keywordRecordsElements = (ElementList)barcodePageElement["KeywordRecords"];
            var uniquenessKeywordsElements = (ElementList)barcodePageElement["UniquenessKeywords"];
            var barcodeDocTypeFieldsElements = (ElementList)barcodePageElement["BarcodeDocTypeFields"];

            // The keyword records are built for the document type ID read above, so that value has
            // to be read first.
            var keywordRecords = KkrSerializer.CreateKeywordRecordList(Application, keywordRecordsElements, documentType);

            var uniquenessKeywords = new KeywordList();

            // Each uniqueness keyword element becomes one Keyword, added in element order.
            foreach (var uniquenessKeywordsElement in uniquenessKeywordsElements)
            {
                uniquenessKeywords.Add(KkrSerializer.KeywordFromElement(Application, uniquenessKeywordsElement));
            }

            var barcodeFieldDeserializer = new BarcodeFieldDeserializer(Application);
            var barcodeDocTypeFields = barcodeFieldDeserializer.DeserializeList(barcodeDocTypeFieldsElements);

            BarcodePage = new BarcodePage(Application, count, newPage, deletePage, documentType, keywordRecords, uniquenessKeywords, barcodeDocTypeFields);
        }

        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // A null DocumentTypeUpdate, which means the script left the type unset, is reported
            // as ID 0.
            var documentTypeID = DocumentTypeUpdate?.ID ?? 0L;
            results.SetResult("DocumentTypeID", documentTypeID);

            results.SetResult("DocumentDate", DocumentDateUpdate);

            // A null update is sent as a null result rather than as an empty element list; the
            // same holds for the uniqueness keywords below.
            var keywordRecordElement = KeywordRecordsUpdate != null ? new KeywordPanelKeywordRecordSerializer().SerializeList(KeywordRecordsUpdate) : null;
            results.SetResult("KeywordRecords", keywordRecordElement);

            ElementList? uniquenessKeywordsElement = null;

            if (UniquenessKeywordsUpdate != null)
            {
                var uniquenessKeywordSerializer = new KeywordPanelKeywordSerializer() { IsSIKGMember = false };
                uniquenessKeywordsElement = uniquenessKeywordSerializer.SerializeList(UniquenessKeywordsUpdate);
            }

            results.SetResult("UniquenessKeywords", uniquenessKeywordsElement);

            results.SetResult("IsPageToBeDeleted", IsPageToBeDeletedUpdate);

            results.SetResult("ResultMessage", ResultMessage);
        }

        #endregion

        #region Protected Methods

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // The checks run in order and the first missing value throws; a missing ScanQueue is
            // reported under its parameter name, ScanQueueID.
            if (ScanQueue == null)
            {
                throw new InvalidParameterException("ScanQueueID");
            }

            if (Barcode == null)
            {
                throw new InvalidParameterException("Barcode");
            }

            if (BarcodePage == null)
            {
                throw new InvalidParameterException("BarcodePage");
            }

            EventArgs = new ScanQueueBarcodeProcessingEventArgs(ScanQueue, Barcode, BarcodePage);
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            TypedEvent.OnItemExecute(Application, EventArgs);
        }

        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            if (EventArgs == null)
            {
                return;
            }

            // The document type is copied only when IsDocumentTypeSet is true, so an unset type
            // becomes null here and 0 in GetResults. The other fields are copied as the script
            // left them.
            DocumentTypeUpdate = EventArgs.Results.BarcodeDocumentUpdates.IsDocumentTypeSet ? EventArgs.Results.BarcodeDocumentUpdates.DocumentType : null;
            DocumentDateUpdate = EventArgs.Results.BarcodeDocumentUpdates.DocumentDate;
            KeywordRecordsUpdate = EventArgs.Results.BarcodeDocumentUpdates.KeywordRecords;
            UniquenessKeywordsUpdate = EventArgs.Results.BarcodeDocumentUpdates.UniquenessKeywords;
            IsPageToBeDeletedUpdate = EventArgs.Results.DeletePage;
            ResultMessage = EventArgs.Results.ResultMessage;
        }

        #endregion

    }
}
