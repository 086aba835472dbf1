using Meldanix.Core.Scanning.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents a favorite saved by a <see cref="User"/> for a <see cref="ScanFormat"/>.
    /// </summary>
    public class ScanFormatFavorite : CoreDataObjectContainerDataSourceBased<regxuserxscanfmt>
    {
        /// <summary>
        /// The ID of the <see cref="Workstation"/>.
        /// </summary>
        public long WorkstationID
        {
            // The workstation ID is stored in the registernum column of the underlying record.
            get { return dataObject.registernum; }
            set { dataObject.registernum = value; }
        }

        /// <summary>
        /// The ID of the <see cref="User"/> that owns the favorite.
        /// </summary>
        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// The ID of the favorite <see cref="ScanFormat"/>
        /// </summary>
        public long ScanFormatID
        {
            get { return dataObject.scanformatnum; }
            set { dataObject.scanformatnum = value; }
        }

        /// <summary>
        /// Used to update the user's scanner favorites for the specified <see cref="Session.Workstation"/>.
        /// </summary>
        /// <param name="session">The <see cref="Meldanix.Core.Session"/> for which this method will be executed.</param>
        /// <param name="scanFormatFavorites">The list of scan format favorites to be saved.</param>
        public static void UpdateUserScanFormatFavs(Session session, ScanFormatFavoriteList scanFormatFavorites)
        {
            // The delete runs first so the saved set ends up exactly equal to the given list;
            // favorites missing from it are removed, and an empty list leaves none.
            DeleteUserScanFormatFavs(session);
            // The delete and the save are separate calls, so if the save fails the earlier
            // favorites are already gone.
            SaveUserScanFormatFavs(session, scanFormatFavorites);
        }

        private static void DeleteUserScanFormatFavs(Session session)
        {
            ScanFormatFavoriteDataAccessRegistry.Instance.GetService().Create(session).DeleteUserScanFormatFavs();
        }

        private static void SaveUserScanFormatFavs(Session session, ScanFormatFavoriteList scanFormatFavorites)
        {
            ScanFormatFavoriteDataAccessRegistry.Instance.GetService().Create(session).SaveScanFormatFavorites(scanFormatFavorites);
        }
    }
}
