/*
 * A typed list of OCRLog rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class OCRLogList : Meldanix.Data.Legacy.DataObjectList<OCRLog>
    {
    }
}
