/*
 * Wraps a tpcfserver data row so that a conversion server's URL and flags can be read and written
 * as typed properties. Each property reads or writes the row directly.
 */
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ConversionServer
    {
        internal tpcfserver DataObject { get; set; }

        internal ConversionServer(tpcfserver dataObject)
        {
            DataObject = dataObject;
        }

        internal ConversionServer()
            : this(new tpcfserver())
        {
        }

        internal string Url
        {
            get => DataObject.serverurl;
            set => DataObject.serverurl = value;
        }

        internal long Flags
        {
            get => DataObject.flags;
            set => DataObject.flags = value;
        }
    }
}
