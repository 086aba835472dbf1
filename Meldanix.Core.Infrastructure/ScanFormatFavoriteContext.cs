using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads and replaces per-user favourite scan formats for a workstation.
    /// </summary>
    public class ScanFormatFavoriteContext : IScanFormatFavoriteContext
    {
        private DatabaseContext _context;

        /// <summary>
        /// Internal so callers go through Create; the context passed in is stored as given.
        /// </summary>
        internal ScanFormatFavoriteContext(DatabaseContext context)
        {
            _context = context;
        }
        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the context will execute queries on</param>
        /// <returns>Newly created context</returns>
        public static IScanFormatFavoriteContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="context"> context to create with</param>
        /// <returns>Newly created context</returns>
        public static IScanFormatFavoriteContext Create(DatabaseContext context)
        {
            return new ScanFormatFavoriteContext(context);
        }

        /// <summary>
        /// Get the users scanformats favorites for indexing.
        /// </summary>
        /// <param name="workStationID">the current workstation id.</param>
        /// <param name="userId">the current userid.</param>
        public IEnumerable<regxuserxscanfmt> GetScanFormatFavoriteList(long workStationID, long userId)
        {
            // Arguments are passed as userId then workStationID to match the query's USERNUM then
            // REGISTERNUM order, the reverse of this method's parameter order.
            return _context.Execute(_getScanFormatFavorites, userId, workStationID)
                .Select(x => x.GetDataObject<regxuserxscanfmt>());
        }

        /// <summary>
        /// Save the users current favorites to the database.
        /// </summary>
        /// <param name="regxUserxScanfmt">the users list of <see cref="regxuserxscanfmt"/></param>
        public bool SaveScanFormatFavorites(IEnumerable<regxuserxscanfmt> regxUserxScanfmt)
        {
            // Only inserts. Existing favourites are not removed here, so replacing a list needs
            // DeleteUserScanFormatFavs first or rows add up.
            return _context.BulkInsert(regxUserxScanfmt);
        }

        /// <summary>
        /// Delete a users scanformat favorites
        /// </summary>
        /// <param name="userId">the user id</param>
        /// <param name="workStationID">the current workstation id</param>
        public void DeleteUserScanFormatFavs(long userId, long workStationID)
        {
            // Same userId then workStationID order as the query; the count the query returns is
            // discarded.
            _context.Execute(_deleteScanFormatFavorites, userId, workStationID);
        }


        #region Queries 

        /// <summary>
        /// Get All Selected For GetScanFormatFavorites
        /// </summary>
        private static IQuery _getScanFormatFavorites =
           Select
              .From<regxuserxscanfmt>()
              .Where
              .Column(regxuserxscanfmt.Columns.USERNUM)
                .Equals
              .Value
              .And
              .Column(regxuserxscanfmt.Columns.REGISTERNUM)
                .Equals
              .Value
           .EndQuery;

        /// <summary>
        /// Query to Delete
        /// </summary>
        private static IModifierQuery _deleteScanFormatFavorites =
           Delete<regxuserxscanfmt>.Where
              .Column(regxuserxscanfmt.Columns.USERNUM)
                .Equals
              .Value
              .And
              .Column(regxuserxscanfmt.Columns.REGISTERNUM)
                .Equals
              .Value
           .EndQuery;

        #endregion
    }
}
