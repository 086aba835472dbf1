using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a list of scan formats.
    /// </summary>
    public class ScanFormatList : DataObjectList<ScanFormat>
    {
    }
}
