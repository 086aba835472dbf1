/*
 * Reads and writes a user's canvas favorites, favorite property rows, options with their property
 * rows, grid settings and layout settings through one DatabaseContext. Select and delete queries
 * are built once as static fields with Value slots. Each method fills those slots with its
 * arguments, in slot order, when it calls Execute. Updates whose SET values come from a data
 * object are built on each call instead. Reads map rows to typed objects with GetDataObject, and
 * inserts hand objects straight to the context.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class CanvasContext: ICanvasContext
    {
        /// <summary>
        /// Every query runs through this context, so instances created from the same
        /// DatabaseContext share it.
        /// </summary>
        private DatabaseContext _context;

        internal CanvasContext(DatabaseContext context)
        {
            _context = context;
        }

        public static ICanvasContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ICanvasContext Create(DatabaseContext context)
        {
            return new CanvasContext(context);
        }


        /// <summary>
        /// Built once for all instances: the single Value slot takes the user number, and rows come
        /// back sorted by title A to Z.
        /// </summary>
        private static IQuery _getFavorites = Select
                .From<cvsfavorites>()
                .Where.Column(cvsfavorites.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(cvsfavorites.Columns.CVSTITLE)
            .EndQuery;

        public IEnumerable<cvsfavorites> GetFavorites(long usernum)
        {
            var result = _context.Execute(_getFavorites, usernum);
            // The mapping is deferred, so each row becomes a cvsfavorites only as the caller
            // enumerates.
            return result.Select(x => x.GetDataObject<cvsfavorites>());
        }

        /// <summary>
        /// Matching both the favorite number and the user number means a favorite id owned by
        /// another user matches no row. Property rows in cvsfavoritesprops are not touched here;
        /// DeleteFavoriteProperties removes those.
        /// </summary>
        private static IModifierQuery _deleteFavorite = Delete<cvsfavorites>.Where
                .Column(cvsfavorites.Columns.CVSFAVORITENUM).Equals.Value.And
                .Column(cvsfavorites.Columns.USERNUM).Equals.Value
            .EndQuery;

        public long DeleteFavorite(long favoriteid, long usernum)
        {
            return _context.Execute(_deleteFavorite, favoriteid, usernum);
        }

        /// <summary>
        /// Filters only by favorite number, so every property row of that favorite is removed at
        /// once.
        /// </summary>
        private static IModifierQuery _deleteFavoriteProperties = Delete<cvsfavoritesprops>.Where
                .Column(cvsfavoritesprops.Columns.CVSFAVORITENUM).Equals.Value
            .EndQuery;

        public long DeleteFavoriteProperties(long favoriteid)
        {
            return _context.Execute(_deleteFavoriteProperties, favoriteid);
        }

        private static IModifierQuery _renameFavorite = Update<cvsfavorites>.Set.Column(cvsfavorites.Columns.CVSTITLE).Equals.Value
                .Where.Column(cvsfavorites.Columns.CVSFAVORITENUM).Equals.Value.And
                .Column(cvsfavorites.Columns.USERNUM).Equals.Value
            .EndQuery;

        public long RenameFavorite(long favoriteid, string newname, long usernum)
        {
            // Arguments follow slot order: the new title fills the SET slot first, then the
            // favorite number and the user number fill the WHERE slots.
            return _context.Execute(_renameFavorite, newname, favoriteid, usernum);
        }

        private static IQuery _getFavoriteProperties = Select
                .From<cvsfavoritesprops>()
                .Where.Column(cvsfavoritesprops.Columns.CVSFAVORITENUM).Equals.Value
            .EndQuery;

        public IEnumerable<cvsfavoritesprops> GetFavoriteProperties(long favoritenum)
        {
            var result = _context.Execute(_getFavoriteProperties, favoritenum);
            return result.Select(x => x.GetDataObject<cvsfavoritesprops>());
        }

        /// <summary>
        /// A left outer join, so an option with no property rows still yields one row with empty
        /// property columns. An option with three property rows yields three rows, each repeating
        /// the option columns.
        /// </summary>
        private static IQuery _userOptionQuery = Select
            .Columns(cvsuseroptionsprops.Columns.All, cvsuseroptions.Columns.All)
            .From<cvsuseroptions>()
                .LeftOuterJoin<cvsuseroptionsprops>().On
                    .Column(cvsuseroptions.Columns.USERNUM).Equals.Column(cvsuseroptionsprops.Columns.USERNUM).And
                    .Column(cvsuseroptions.Columns.OPTIONNAME).Equals.Column(cvsuseroptionsprops.Columns.OPTIONNAME)
            .Where.Column(cvsuseroptions.Columns.USERNUM).Equals.Value
            .EndQuery;

        public IEnumerable<AggregateDataObject> GetOptions(long usernum)
        {
           // Rows are returned unmapped, since each one combines columns of two tables.
           return  _context.Execute(_userOptionQuery, usernum);
        }

        private static IQuery _getCVSUserOptions = Select
                .From<cvsuseroptions>()
                .Where.Column(cvsuseroptions.Columns.OPTIONNAME).Equals.Value.And
                .Column(cvsuseroptions.Columns.USERNUM).Equals.Value
            .EndQuery;

        public cvsuseroptions GetCVSUserOptions(string optionName, long userNum)
        {
            var result = _context.Execute(_getCVSUserOptions, optionName, userNum);
            // Returns the first match, or the default when the user has no option of that name.
            return result.Select(x => x.GetDataObject<cvsuseroptions>()).FirstOrDefault();
        }

        public bool InsertCVSUserOptions(cvsuseroptions cvsUserOptions)
        {
            return _context.Insert(cvsUserOptions);
        }

        /// <summary>
        /// Removes the property rows of one option for one user; the matching cvsuseroptions row is
        /// left in place.
        /// </summary>
        private static IModifierQuery _deleteOption = Delete<cvsuseroptionsprops>.Where
            .Column(cvsuseroptionsprops.Columns.OPTIONNAME).Equals.Value.And
            .Column(cvsuseroptionsprops.Columns.USERNUM).Equals.Value.EndQuery;

        public long UpdateOption(cvsuseroptions cvsUserOptions)
        {
            // Built per call because Set.DataObject takes its SET values from the given object.
            // The WHERE slots are then filled from that same object's optionname and usernum, so
            // those two fields select the row and must match an existing one.
            var query = Update<cvsuseroptions>
                .Set.DataObject(cvsUserOptions)
                .Where.Column(cvsuseroptions.Columns.OPTIONNAME).Equals.Value.And.Column(cvsuseroptions.Columns.USERNUM).Equals.Value
                .EndQuery;
            return _context.Execute(query, cvsUserOptions.optionname, cvsUserOptions.usernum);
        }

        public long DeleteOption(string optionName, long userName)
        {
            // userName holds the user number and fills the second slot, after optionName.
            return _context.Execute(_deleteOption, optionName, userName);
        }

        private static IQuery _getUserOptionProperties = Select
            .From<cvsuseroptionsprops>()
            .Where.Column(cvsuseroptionsprops.Columns.USERNUM).Equals.Value.And.Column(cvsuseroptionsprops.Columns.OPTIONNAME).Equals.Value
            .EndQuery;

        public bool InsertOption(List<cvsuseroptionsprops> cvsUserOptionsProps)
        {
            return _context.BulkInsert(cvsUserOptionsProps);
        }

        public IEnumerable<cvsuseroptionsprops> GetUserOptionProperties(long usernum, string optionname)
        {
            // Slot order here is user number first, then option name, the reverse of
            // _getCVSUserOptions.
            var result = _context.Execute(_getUserOptionProperties, usernum, optionname);
            return result.Select(x => x.GetDataObject<cvsuseroptionsprops>());
        }

        /// <summary>
        /// Grid settings are keyed by user, context name and grid context key, and GetGridSettings
        /// fills the three slots in that order.
        /// </summary>
        private static IQuery _getQuerySettings = Select
            .From<cvsusrgridsettings>()
            .Where
                .Column(cvsusrgridsettings.Columns.USERNUM).Equals.Value.And
                .Column(cvsusrgridsettings.Columns.CONTEXTNAME).Equals.Value.And
                .Column(cvsusrgridsettings.Columns.GRIDCONTEXTKEY).Equals.Value
            .EndQuery;

        public cvsusrgridsettings GetGridSettings(long usernum, string context, string contextkey)
        {
            var result = _context.Execute(_getQuerySettings, usernum, context, contextkey);
            return result.Select(x => x.GetDataObject<cvsusrgridsettings>()).FirstOrDefault();
        }

        private static IQuery _getQueryLayoutSettings = Select
            .From<cvsuserlayoutsettings>()
            .Where
                .Column(cvsuserlayoutsettings.Columns.USERNUM).Equals.Value.And
                .Column(cvsuserlayoutsettings.Columns.CONTEXTNAME).Equals.Value
            .EndQuery;

        public cvsuserlayoutsettings GetLayoutSettings(long usernum, string context)
        {
            var result = _context.Execute(_getQueryLayoutSettings, usernum, context);
            return result.Select(x => x.GetDataObject<cvsuserlayoutsettings>()).FirstOrDefault();
        }

        public bool InsertCVSUserLayoutSettings(cvsuserlayoutsettings cvsUserLayoutSettings)
        {
            return _context.Insert(cvsUserLayoutSettings);
        }

        public bool InsertCvsFavorites(cvsfavorites cvsFavorites)
        {
            return _context.Insert(cvsFavorites);
        }

        public bool InsertCvsFavoritesProps(cvsfavoritesprops cvsFavoritesProps)
        {
            return _context.Insert(cvsFavoritesProps);
        }

        public bool InsertcvsUsrGridSettings(cvsusrgridsettings cvsUsrGridSettings)
        {
            return _context.Insert(cvsUsrGridSettings);
        }

    }
}
