/*
 * Declares the reads and writes for per-user canvas data: favorites and their properties, user
 * options with their property lists, and grid and layout settings carried as streams. Callers get
 * an implementation from the factory by data source name, then call members keyed mostly by user
 * number.
 */
using System.IO;

namespace Meldanix.Core.Data.Canvas
{
    public interface ICanvasDataAccess
    {
        Meldanix.Core.Canvas.FavoriteList GetFavorites(long usernum);
        void DeleteFavorite(long favoriteid, long usernum);
        void RenameFavorite(long favoriteid, string newname, long usernum);
        Meldanix.Core.Canvas.FavoritePropertyList GetFavoriteProperties(long favoritenum);
        Meldanix.Core.Canvas.UserOptionList GetOptions(long usernum);
        void SetOption(Meldanix.Core.Canvas.UserOption opt, Meldanix.Core.Canvas.UserOptionPropertyList properties);
        Meldanix.Core.Canvas.UserOptionPropertyList GetUserOptionProperties(long usernum, string optionname);
        Stream GetUserGridSettings(long userNum, string context, string contextKey);
        /// <summary>
        /// Reports with a bool whether grid settings exist for the user, context and context key,
        /// and hands back the settings object through the out parameter, so one call both tests and
        /// reads.
        /// </summary>
        bool ExistSettings(long userNum, string context, string contextKey, out FenteLor.cvsusrgridsettings outSettings);
        Stream GetUserLayoutSettings(long userNum, string context);
        bool ExistLayoutSettings(long userNum, string context, out FenteLor.cvsuserlayoutsettings outSettings);
        void WriteLayoutSettings(long userNum, string context, Stream stream);
        bool InsertCvsFavorites(Meldanix.Core.Canvas.Favorite favorite);
        bool InsertCvsFavoritesProps(Meldanix.Core.Canvas.FavoriteProperty favoriteProperty);
        bool InsertcvsUsrGridSettings(FenteLor.cvsusrgridsettings cvsUsrGridSettings);
    }

    public interface ICanvasDataAccessFactory
    {
        /// <summary>
        /// Returns an accessor bound to the named data source.
        /// </summary>
        ICanvasDataAccess Create(string dataSourceName);
    }
}
