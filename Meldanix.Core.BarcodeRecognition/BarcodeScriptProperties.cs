using Meldanix.BarCodes;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using Meldanix.BarCodes.Recognition;

namespace Meldanix.Core.BarcodeRecognition
{
    /// <summary>
    /// Input passed to a custom barcode script. It carries either a detector BarCode or an engine
    /// BarcodeData, depending on which constructor was used.
    /// </summary>
    public class BarcodeScriptProperties
    {
        /// <summary>
        /// ID that references the parent operation in the database.
        /// </summary>
        public long OperationID { get; set; }

        /// <summary>
        /// ID that references the row on which the Pegasus process is running in the database.
        /// </summary>
        public long ScanQueueID { get; set; }

        /// <summary>
        /// Barcode on the last page the scanner returned, if patch codes or deskewing, this is the barcode.
        /// Otherwise, the last barcode on the page.
        /// </summary>
        public BarCode BarCode { get; private set; }

        /// <summary>
        /// Fallback for when the scanner cannot support returning BarCodes.
        /// This data can be returned from the engine but is otherwise undocumented
        /// </summary>
        public BarcodeData Data { get; set; }

        /// <summary>
        /// The total number of barcodes found during the recognition process.
        /// </summary>
        public int TotalPageBarcodeCount { get; set; }

        /// <summary>
        /// When true, indicates that this is the first script of a set of scripts.
        /// This property is only valid when POST-Process is set to 2 or more.
        /// </summary>
        public bool FirstScriptOnPage { get; set; }

        /// <summary>
        /// Indicates whether the script should delete the page in cases where 2-Sided is selected.
        /// </summary>
        public bool DeletePage { get; set; }

        /// <summary>
        /// Document Type ID of the batch.
        /// </summary>
        public long DocumentTypeID { get; set; }

        /// <summary>
        /// Keywords currently on the batch.
        /// </summary>
        public ElementList KeywordSet { get; set; }

        /// <summary>
        /// Unique keywords currently on the batch.
        /// </summary>
        public ElementList UniqueKeywordSet { get; set; }
        public IReadOnlyCollection<IBarCodeField> BarcodeFields { get; private set; }

        /// <summary>
        /// Builds properties from a detector result, which leaves Data null.
        /// </summary>
        public BarcodeScriptProperties(long operationId, long scanQueueID, BarCode barCode, int pageBarcodeCount,
            bool firstPage, bool deletePage, long docTypeId, ElementList keywordSet,
            ElementList uniqueSet, IReadOnlyCollection<IBarCodeField> barcodeFields)
        {
            this.OperationID = operationId;
            this.ScanQueueID = scanQueueID;
            this.BarCode = barCode;
            this.TotalPageBarcodeCount = pageBarcodeCount;
            this.FirstScriptOnPage = firstPage;
            this.DeletePage = deletePage;
            this.DocumentTypeID = docTypeId;
            this.KeywordSet = keywordSet;
            this.UniqueKeywordSet = uniqueSet;
            this.BarcodeFields = barcodeFields;
        }

        /// <summary>
        /// Builds properties from engine data, which leaves BarCode null.
        /// </summary>
        public BarcodeScriptProperties(long operationId, long scanQueueID, BarcodeData data, int pageBarcodeCount,
            bool firstPage, bool deletePage, long docTypeId, ElementList keywordSet,
            ElementList uniqueSet, IReadOnlyCollection<IBarCodeField> barcodeFields)
        {
            this.OperationID = operationId;
            this.ScanQueueID = scanQueueID;
            this.Data = data;
            this.TotalPageBarcodeCount = pageBarcodeCount;
            this.FirstScriptOnPage = firstPage;
            this.DeletePage = deletePage;
            this.DocumentTypeID = docTypeId;
            this.KeywordSet = keywordSet;
            this.UniqueKeywordSet = uniqueSet;
            this.BarcodeFields = barcodeFields;
        }
    }
}
