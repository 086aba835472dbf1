/*
 * Wraps one rcmcapturesuspectkeys row: every property reads or writes a column of the data object
 * held by the base class. Setting a property therefore changes that row object directly, and this
 * class stores no state of its own.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A keyword value on an EOB document that capture flagged as suspect: one row of the rcmcapturesuspectkeys table.
    /// </summary>
    public class ICEOBSuspectKey : CoreDataObjectContainerDataSourceBased<rcmcapturesuspectkeys>
    {
        public ICEOBSuspectKey() { }

        /// <summary>
        /// BatchID, DocumentID and DocumentPageNumber place the suspect value on a page; they map
        /// to the batchnum, itemnum and itempagenum columns.
        /// </summary>
        public long BatchID
        {
            get { return base.dataObject.batchnum; }
            set { base.dataObject.batchnum = value; }
        }

        public long DocumentID
        {
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        public long DocumentPageNumber
        {
            get { return base.dataObject.itempagenum; }
            set { base.dataObject.itempagenum = value; }
        }

        public long KeywordTypeID
        {
            get { return base.dataObject.keytypenum; }
            set { base.dataObject.keytypenum = value; }
        }

        /// <summary>
        /// The OCR text and the updated text live in separate columns, so setting one leaves the
        /// other unchanged; either may be null.
        /// </summary>
        public string OCRReadValue
        {
            get { return base.dataObject.ocrreadvalue; }
            set { base.dataObject.ocrreadvalue = value; }
        }

        public long RecordNumber
        {
            get { return base.dataObject.recordnum; }
            set { base.dataObject.recordnum = value; }
        }

        /// <summary>
        /// The four Rectangle properties are the zone edges from the zonebottom, zoneleft,
        /// zoneright and zonetop columns; the values pass through without any range or order check.
        /// </summary>
        public long RectangleBottom
        {
            get { return base.dataObject.zonebottom; }
            set { base.dataObject.zonebottom = value; }
        }

        public long RectangleLeft
        {
            get { return base.dataObject.zoneleft; }
            set { base.dataObject.zoneleft = value; }
        }

        public long RectangleRight
        {
            get { return base.dataObject.zoneright; }
            set { base.dataObject.zoneright = value; }
        }

        public long RectangleTop
        {
            get { return base.dataObject.zonetop; }
            set { base.dataObject.zonetop = value; }
        }

        public long SuspectValue
        {
            get { return base.dataObject.suspectvalue; }
            set { base.dataObject.suspectvalue = value; }
        }

        public string UpdatedValue
        {
            get { return base.dataObject.updatedvalue; }
            set { base.dataObject.updatedvalue = value; }
        }
    }
}
