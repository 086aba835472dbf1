/*
 * Carries a scanned page's barcode and processing state into a barcode processing script and
 * brings the script's answers back. GetParameters packs the page-level properties into one Element
 * passed as "BarcodePage", and passes the barcode element and scan queue ID beside it. SetResults
 * reads the script's named results into a new BarcodeScriptResults. GetIdentityString gives a
 * short text description of the scalar inputs.
 */
using Meldanix.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.BarcodeRecognition;
using System.Runtime.CompilerServices;
using Meldanix.Core.BarcodeRecognition;
using System;
using System.Text;
using Meldanix.Types;

namespace Meldanix.Unity.Scripts.Engine.Core.Core
{
    public class BarcodeProcessingScriptDescriptor : CoreScriptDescriptor
    {
        public long ScanQueueID { get; set; }
        public Element BarcodeData { get; set; }
        public int BarcodeCount { get; set; }
        public bool IsNewPage { get; set; }
        public bool DeletePage { get; set; }
        public long DocumentTypeID { get; set; }
        public ElementList KeywordRecords { get; set; }
        public ElementList UniquenessKeywords { get; set; }
        public ElementList BarcodeFields { get; set; }

        /// <summary>
        /// Only SetResults sets this, so it stays null until SetResults has run.
        /// </summary>
        public BarcodeScriptResults Results { get; private set; }

        public override string EventExecutorName
        {
            get { return EventExecutorNames.IScanQueueBarcodeProcessingEventScript; }
        }

        public BarcodeProcessingScriptDescriptor(Session session)
            : base(session)
        {
        }

        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);

            // Some keys differ from the property names: DocumentTypeID goes out as "DocumentType"
            // and BarcodeFields as "BarcodeDocTypeFields", so a script must read these keys.
            var barcodePageData = new Element();
            barcodePageData["Count"] = BarcodeCount;
            barcodePageData["NewPage"] = IsNewPage;
            barcodePageData["DeletePage"] = DeletePage;
            barcodePageData["DocumentType"] = DocumentTypeID;
            barcodePageData["KeywordRecords"] = KeywordRecords;
            barcodePageData["UniquenessKeywords"] = UniquenessKeywords;
            barcodePageData["BarcodeDocTypeFields"] = BarcodeFields;

            parameters.SetParameter<Element>("BarcodePage", barcodePageData);
            // BarcodeData is passed unchanged and separately from the page element.
            parameters.SetParameter<Element>("Barcode", BarcodeData);
            parameters.SetParameter<long>("ScanQueueID", ScanQueueID);
        }

        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            base.SetResults(results);

            ElementList scriptKeywordRecords = null;
            ElementList scriptUniqueKeywords = null;
            long newDocTypeID = 0;
            DateTime newDocDate;
            string resultMessage = null;
            bool deletePage = false;

            // Every result is optional, because the TryGetResult return values are ignored. The
            // page-delete answer is read as "IsPageToBeDeleted", not "DeletePage" as in the
            // parameters.
            results.TryGetResult("KeywordRecords", out scriptKeywordRecords);
            results.TryGetResult("UniquenessKeywords", out scriptUniqueKeywords);
            results.TryGetResult("DocumentTypeID", out newDocTypeID);
            results.TryGetResult("DocumentDate", out newDocDate);
            results.TryGetResult("ResultMessage", out resultMessage);
            results.TryGetResult("IsPageToBeDeleted", out deletePage);

            // A new results object is built on every call, even when the script set none of these
            // names.
            Results = new BarcodeScriptResults
            {
                ScriptKeywordRecords = scriptKeywordRecords,
                ScriptUniqueKeywords = scriptUniqueKeywords,
                NewDocTypeID = newDocTypeID,
                NewDocDate = newDocDate,
                ResultMessage = resultMessage,
                DeletePage = deletePage,
            };
        }

        public override string GetIdentityString()
        {
            var builder = new StringBuilder();
            // Each scalar input goes on its own "Name: value" line ending in \n, and the element
            // and list properties are left out. For example, queue 5 with 2 barcodes starts
            // "ScanQueueID: 5\nBarcode Count: 2\n".
            builder.AppendFormat("ScanQueueID: {0}\n", ScanQueueID);
            builder.AppendFormat("Barcode Count: {0}\n", BarcodeCount);
            builder.AppendFormat("IsNewPage: {0}\n", IsNewPage);
            builder.AppendFormat("DeletePage: {0}\n", DeletePage);
            builder.AppendFormat("DocumentTypeID: {0}\n", DocumentTypeID);

            return builder.ToString();
        }
    }
}
