using System.Collections.Generic;

using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Manages management of Perceptive Content Canvas database tables and their entries.
    /// </summary>
    public interface ICanvasContext
    {
        /// <summary>
        /// Returns the favorites saved by the given user.
        /// </summary>
        IEnumerable<cvsfavorites> GetFavorites(long usernum);

        /// <summary>
        /// The user number is part of the match, so a favorite owned by another user is not deleted
        /// and zero rows come back.
        /// </summary>
        long DeleteFavorite(long favoriteid, long usernum);

        /// <summary>
        /// Removes only the property rows of a favorite, not the favorite itself; it takes no user
        /// number, so ownership must be checked by the caller.
        /// </summary>
        long DeleteFavoriteProperties(long favoriteid);

        /// <summary>
        /// Renames only when the favorite belongs to the given user; the result is the count of
        /// rows changed.
        /// </summary>
        long RenameFavorite(long favoriteid, string newname, long usernum);

        /// <summary>
        /// Returns the properties stored for one favorite.
        /// </summary>
        IEnumerable<cvsfavoritesprops> GetFavoriteProperties(long favoritenum);

        /// <summary>
        /// Returns a list of all user options for a given user.
        /// </summary>
        /// <param name="usernum"></param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetOptions(long usernum);

        /// <summary>
        /// Get a cvsuseroptions object.
        /// </summary>
        /// <param name="optionName"></param>
        /// <returns></returns>
        cvsuseroptions GetCVSUserOptions(string optionName, long userNum);

        /// <summary>
        /// Shared wrapper to insert a cvsuseroptions object into the database.
        /// </summary>
        /// <param name="cvsUserOptions"></param>
        /// <returns></returns>
        bool InsertCVSUserOptions(cvsuseroptions cvsUserOptions);

        /// <summary>
        /// Commit any changes to a cvsuseroptions object back to the database
        /// </summary>
        /// <param name="cvsUserOptions"></param>
        long UpdateOption(cvsuseroptions cvsUserOptions);

        /// <summary>
        /// Delete a cvsuseroptions object from the database
        /// </summary>
        /// <param name="optionName"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        long DeleteOption(string optionName, long userName);

        /// <summary>
        /// Shared wrapper to insert a cvsuseroptionsprops object into the database.
        /// </summary>
        bool InsertOption(List<cvsuseroptionsprops> cvsUserOptionsProps);

        /// <summary>
        /// Get all user option properties
        /// </summary>
        /// <param name="usernum"></param>
        /// <param name="optionname"></param>
        /// <returns></returns>
        IEnumerable<cvsuseroptionsprops> GetUserOptionProperties(long usernum, string optionname);

        /// <summary>
        /// Get a cvsusrgridsettings for the given user and context
        /// </summary>
        /// <param name="usernum">A user identifier</param>
        /// <param name="context">Grid context</param>
        /// <param name="contextkey">Context key</param>
        /// <returns></returns>
        cvsusrgridsettings GetGridSettings(long usernum, string context, string contextkey);

        /// <summary>
        /// Get a cvsUserLayoutSettings for the given user and context
        /// </summary>
        /// <param name="usernum">A user identifier</param>
        /// <param name="context">Layout context</param>
        /// <returns></returns>
        cvsuserlayoutsettings GetLayoutSettings(long usernum, string context);

        /// <summary>
        /// Shared commit venue for inserting a cvsuserlayoutsettings object into the database
        /// </summary>
        /// <param name="cvsUserLayoutSettings">object to be inserted</param>
        bool InsertCVSUserLayoutSettings(cvsuserlayoutsettings cvsUserLayoutSettings);

        /// <summary>
        /// Commit wrapper for a new canvas favorite
        /// </summary>
        /// <param name="cvsFavorites">cvsFavorites to insert</param>
        bool InsertCvsFavorites(cvsfavorites cvsFavorites);

        /// <summary>
        /// Commit wrapper for a new canvas favorite properties object
        /// </summary>
        /// <param name="cvsFavoritesProps">cvsFavoritesProps to insert</param>
        bool InsertCvsFavoritesProps(cvsfavoritesprops cvsFavoritesProps);

        /// <summary>
        /// Commit wrapper for inserting a new usersrcgridsettings object
        /// </summary>
        /// <param name="cvsUsrGridSettings">grid settings to insert</param>
        bool InsertcvsUsrGridSettings(cvsusrgridsettings cvsUsrGridSettings);
    }
}
