/*
 * Wraps a dcfieldformat row as typed properties for one template field's conversion settings:
 * source and destination currency formats, date formats and mask IDs, format flags, and barcode
 * output settings. Every property reads and writes the row directly. IsExclusiveEdit and
 * HideBarcodeText are single bits of the flags column, kept by setFlag. Clone gives a shallow copy
 * that shares the row.
 */
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.DocumentComposition;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class TemplateFieldFormat
    {
        internal readonly dcfieldformat _dcfieldformat;

        public TemplateFieldFormat(dcfieldformat dcfieldformat)
        {
            _dcfieldformat = dcfieldformat;
        }

        public TemplateFieldFormat() : this(new dcfieldformat())
        {
        }
        
        /// <summary>
        /// The field's row number and template number as stored in the format row. TemplateField's
        /// lazy getter overwrites both when it creates this wrapper.
        /// </summary>
        public long ID { get => _dcfieldformat.dctemplatefldnum; set => _dcfieldformat.dctemplatefldnum = value; }
        public long TemplateID { get => _dcfieldformat.dctemplatenum; set => _dcfieldformat.dctemplatenum = value; }
        public FieldFormatType FieldFormatType { get => (FieldFormatType)_dcfieldformat.formattype; set => _dcfieldformat.formattype = (long)value; }
        public long DestinationCurrencyFormatID { get => _dcfieldformat.destcurrfmtnum; set => _dcfieldformat.destcurrfmtnum = value; }
        public long SourceCurrencyFormatID { get => _dcfieldformat.srccurrfmtnum; set => _dcfieldformat.srccurrfmtnum = value; }
        public string DestinationDateFormat { get => _dcfieldformat.destdateformat; set => _dcfieldformat.destdateformat = value; }
        public string SourceDateFormat { get => _dcfieldformat.srcdateformat; set => _dcfieldformat.srcdateformat = value; }
        public long DestinationMaskID { get => _dcfieldformat.destmask; set => _dcfieldformat.destmask = value; }
        public long SourceMaskID { get => _dcfieldformat.srcmask; set => _dcfieldformat.srcmask = value; }
        public FieldFormatFlags FormatFlags { get => (FieldFormatFlags)_dcfieldformat.fieldformatflags; set => _dcfieldformat.fieldformatflags = (long)value; }

        public BarcodeOutputType BarcodeOutputType { get => (BarcodeOutputType)_dcfieldformat.barcodeoutputtype; set => _dcfieldformat.barcodeoutputtype = (long)value; }
        public long BarcodeWidth { get => _dcfieldformat.barcodewidth; set => _dcfieldformat.barcodewidth = value; }
        public long BarcodeHeight { get => _dcfieldformat.barcodeheight; set => _dcfieldformat.barcodeheight = value; }
        public long BarcodeBarMinWidth { get => _dcfieldformat.barminbarwidth; set => _dcfieldformat.barminbarwidth = value; }
        public long BarcodeBarMinHeight { get => _dcfieldformat.barminbarheigth; set => _dcfieldformat.barminbarheigth = value; }

        /// <summary>
        /// Exposes the whole flags column as the enum, so assigning it replaces every bit,
        /// including the two exposed below.
        /// </summary>
        public FieldFormat_FlagsCol Flags { get => (FieldFormat_FlagsCol)_dcfieldformat.flags; set => _dcfieldformat.flags = (long)value; }
        /// <summary>
        /// True when the bit is set, so a flags value of 0 reads false; the setter changes only
        /// this bit.
        /// </summary>
        public bool IsExclusiveEdit
        {
            get => (_dcfieldformat.flags & (long)FieldFormat_FlagsCol.IsExclusiveEdit) > 0;
            set => setFlag(value, FieldFormat_FlagsCol.IsExclusiveEdit);
        }
        
        public bool HideBarcodeText
        {
            get => (_dcfieldformat.flags & (long)FieldFormat_FlagsCol.HideBarcodeText) > 0;
            set => setFlag(value, FieldFormat_FlagsCol.HideBarcodeText);
        }

        /// <summary>
        /// ORs option into the long flags column or clears it, then casts the result through the
        /// enum and ConvertToInt32 back to long.
        /// </summary>
        private void setFlag(bool val, FieldFormat_FlagsCol option)
        {
            if (val)
            {
                _dcfieldformat.flags = (long)OnBaseUtility.ConvertToInt32((FieldFormat_FlagsCol)(_dcfieldformat.flags | (long)option));
            }
            else
            {
                _dcfieldformat.flags = (long)OnBaseUtility.ConvertToInt32((FieldFormat_FlagsCol)(_dcfieldformat.flags & ~(long)option));
            }
        }

        /// <summary>
        /// MemberwiseClone copies the reference to _dcfieldformat, so the copy and this wrapper
        /// read and write the same row. TemplateField.Clone then writes ID and TemplateID through
        /// the copy.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
