/*
 * Typed list of redaction bitmaps returned by RedactionBitmap.GetRedactionBitmaps.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class RedactionBitmapList : DataObjectList<RedactionBitmap>
    {
    }
}
