using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents all of the <see cref="ScanFormatFavorite"/> scan format favorites.
    /// </summary>
    public class ScanFormatFavoriteList : DataObjectList<ScanFormatFavorite>
    {
    }
}
