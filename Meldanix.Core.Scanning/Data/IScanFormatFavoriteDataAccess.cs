/*
 * Reads, saves and deletes scan format favorites for the user, without taking a user parameter.
 */
namespace Meldanix.Core.Scanning.Data
{
    public interface IScanFormatFavoriteDataAccess
    {
        ScanFormatFavoriteList GetUserScanFormatFavs();

        void SaveScanFormatFavorites(ScanFormatFavoriteList favsList);

        void DeleteUserScanFormatFavs();
    }
}
