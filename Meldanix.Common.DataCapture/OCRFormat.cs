/*
 * Wraps an ocrformat row: ID and Name read and write the ocrformatnum and ocrformatname columns of
 * the base class's data object.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// An OCR format: one row of the ocrformat table.
    /// </summary>
    public class OCRFormat : CoreDataObjectContainerDataSourceBased<ocrformat>
    {
        public OCRFormat() { }

        public long ID
        {
            get { return base.dataObject.ocrformatnum; }
            set { base.dataObject.ocrformatnum = value; }
        }

        public string Name
        {
            get { return base.dataObject.ocrformatname; }
            set { base.dataObject.ocrformatname = value; }
        }
    }
}
