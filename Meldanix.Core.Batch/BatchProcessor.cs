/*
 * Read-only view of a parsefiledesc row that describes a batch processor: its ID, name and process
 * type, which BatchProcess.CreateBatch copies into a new batch.
 */
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using FenteLor;

namespace Meldanix.Core.Batch
{
    public class BatchProcessor : DataObjectContainer<parsefiledesc>
    {
        /// <summary>
        /// Retrieves the process type for a batch processor item
        /// </summary>
        public BatchProcessType BatchProcessType
        {
            get
            {
                // The stored number is cast straight to BatchProcessType, with no check that it is
                // a defined value.
                return (BatchProcessType)(dataObject.parsingmethod);
            }
        }

        public long ID
        {
            get { return dataObject.parsefilenum; }
        }

        public string Name
        {
            get { return dataObject.parsefilename; }
        }
    }
}
