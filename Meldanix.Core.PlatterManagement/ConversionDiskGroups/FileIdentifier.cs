/*
 * Wraps a tpcffileidentifier data object and exposes its fields as properties that read and write
 * straight through to it.
 */
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class FileIdentifier
    {
        internal tpcffileidentifier DataObject { get; set; }

        internal FileIdentifier(tpcffileidentifier dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// Starts from a new, empty data object.
        /// </summary>
        internal FileIdentifier() : this(new tpcffileidentifier())
        {
        }

        /// <summary>
        /// No copy is kept, so a change made here shows through DataObject at once, and the reverse
        /// is also true.
        /// </summary>
        internal long ItemNum { get => DataObject.itemnum; set => DataObject.itemnum = value; }

        internal long DocRevNum { get => DataObject.docrevnum; set => DataObject.docrevnum = value; }

        internal long ItemPageNum { get => DataObject.itempagenum; set => DataObject.itempagenum = value; }

        internal string FilePath { get => DataObject.filepath; set => DataObject.filepath = value; }
    }
}
