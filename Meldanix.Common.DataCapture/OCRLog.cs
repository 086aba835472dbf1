/*
 * Wraps an ocrlog row, in which each property reads or writes one column of the base class's data
 * object. Two of the properties convert between that object's long columns and enums.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// One OCR log entry for a document page: one row of the ocrlog table.
    /// </summary>
    public class OCRLog : CoreDataObjectContainerDataSourceBased<ocrlog>
    {
        public OCRLog() { }

        /// <summary>
        /// ID maps to the itemnum column rather than to a key for the log entry itself.
        /// </summary>
        public long ID
        {
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        public long RevisionID
        {
            get { return base.dataObject.docrevnum; }
            set { base.dataObject.docrevnum = value; }
        }

        public long RenditionID
        {
            get { return base.dataObject.filetypenum; }
            set { base.dataObject.filetypenum = value; }
        }

        public long PageID
        {
            get { return base.dataObject.itempagenum; }
            set { base.dataObject.itempagenum = value; }
        }

        /// <summary>
        /// Context is stored as a long and cast both ways; any stored number becomes a
        /// ProductContext value, even one with no named member.
        /// </summary>
        public ProductContext Context
        {
            get { return (ProductContext)base.dataObject.context; }
            set { base.dataObject.context = (long)value; }
        }

        public long OCRLogCode
        {
            get { return base.dataObject.ocrlogcode; }
            set { base.dataObject.ocrlogcode = value; }
        }

        public System.DateTime LogDate
        {
            get { return base.dataObject.logdate; }
            set { base.dataObject.logdate = value; }
        }

        public string OCRLogInfo
        {
            get { return base.dataObject.ocrloginfo; }
            set { base.dataObject.ocrloginfo = value; }
        }

        public long OCRFormatID
        {
            get { return base.dataObject.ocrformatid; }
            set { base.dataObject.ocrformatid = value; }
        }

        /// <summary>
        /// OCRFormatLogFlags names only None, so any other stored bits come back as an unnamed
        /// combination instead of failing the cast.
        /// </summary>
        public OCRFormatLogFlags Flags
        {
            get { return (OCRFormatLogFlags)base.dataObject.flags; }
            set { base.dataObject.flags = (long)value; }
        }
    }
}
