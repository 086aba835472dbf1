using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for BapiRequestBatch.
    /// </summary>
    public class BapiRequestBatch
    {
        /// <summary>
        /// Exposes only the batch number of a barcode row.
        /// </summary>
        private readonly sapbarcode _dataObject;


        public long BatchNum
        {
            get { return _dataObject.batchnum; }
            set { _dataObject.batchnum = value; }
        }

        public BapiRequestBatch()
        {
            _dataObject = new sapbarcode();
        }

        /// <summary>
        /// This Constructor allows the calling code to create a new BapiRequestBatch object
        /// from a sapbarcode object that is created from the query from the Meldanix.Data.DataAccess class. This
        /// constructor makes it possible to add more helper functionality to a dataObject, furthermore, changes to
        /// the dataobject shema would be localized into this class.
        /// </summary>
        /// <param name="dataObject">The object from which to derive the properties of the BapiRequestBatch</param>
        public BapiRequestBatch(sapbarcode dataObject)
        {
            // The row is shared with the caller and not copied.
            _dataObject = dataObject;
        }
    }
}
