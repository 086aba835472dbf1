/*
 * Read-only wrapper over a vnainstance row. Each property returns one column, linking the instance
 * to its series, SOP class, transfer syntax and a document page.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Summary description for VNAInstance.
    /// </summary>
    public class VNAInstance : CoreDataObjectContainerDataSourceBased<vnainstance>
    {
        /// <summary>
        /// Obsolete with error set to true, so any call in source fails to compile; only
        /// reflection-based creation can still use this constructor.
        /// </summary>
        [Obsolete("Do not use", true)]
        public VNAInstance() : base() { }  // For serialization

        public VNAInstance(vnainstance instance)
            : base(instance) { }

        #region Properties
        public long ID
        {
            get { return this.dataObject.vnainstancenum; }
        }

        public long SeriesID
        {
            get { return this.dataObject.vnaseriesnum; }
        }

        public string SOPInstanceUID
        {
            get { return this.dataObject.sopinstanceuid; }
        }

        public long SOPClassNum
        {
            get { return this.dataObject.vnasopclassnum; }
        }

        public long TransferSyntaxNum
        {
            get { return this.dataObject.vnaxfersyntaxnum; }
        }

        /// <summary>
        /// DocumentID and PageID come from the item columns, which tie the instance to one page of
        /// one document.
        /// </summary>
        public long DocumentID
        {
            get { return this.dataObject.itemnum; }
        }

        public long PageID
        {
            get { return this.dataObject.itempagenum; }
        }

        #endregion Properties
    }
}
