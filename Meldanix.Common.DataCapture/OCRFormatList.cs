/*
 * A typed list of OCRFormat rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class OCRFormatList : Meldanix.Data.Legacy.DataObjectList<OCRFormat>
    {
    }
}
