/*
 * Declares a read, a bulk save and a delete of regxuserxscanfmt favorites for a workstation and
 * user pair. The delete takes the user first, and the read takes the workstation first.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanFormatFavoriteContext
    {
        IEnumerable<regxuserxscanfmt> GetScanFormatFavoriteList(long workStationID, long userId);

        bool SaveScanFormatFavorites(IEnumerable<regxuserxscanfmt> regxUserxScanFmt);

        void DeleteUserScanFormatFavs(long userId, long workStationID);
    }
}
