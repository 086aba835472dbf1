using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Scanning.Data
{
  /// <summary>
  /// DataAccess layer for ScanFormatFavorite
  /// </summary>
  public class ScanFormatFavoriteDataAccess : DataAccessBase, IScanFormatFavoriteDataAccess
  {
    #region Private Fields
    /// Gets all the ScanFormatFavorites for a user and workstation
    private static readonly Meldanix.Data.StaticQuery.IQuery _getScanFormatFavorites =
      Select.From<regxuserxscanfmt>().Where.Column(regxuserxscanfmt.Columns.USERNUM).Equals.Value
        .And.Column(regxuserxscanfmt.Columns.REGISTERNUM).Equals.Value
        .EndQuery;

    // deletes all user scanfmt favorites
    private static readonly IModifierQuery<regxuserxscanfmt> _deleteScanFormatFavorites = 
      Meldanix.Data.Delete<regxuserxscanfmt>.Where
        .Column(regxuserxscanfmt.Columns.USERNUM).Equals.Value.And
        .Column(regxuserxscanfmt.Columns.REGISTERNUM).Equals.Value
        .EndQuery;
    #endregion

    /// <summary>
    /// The session supplies the user and workstation IDs used as the key of every query here.
    /// </summary>
    private Session _session;

    #region Construction
    ///<summary>
    /// Constructor for creating ScanFormatFavoritesDataAccess objects
    ///</summary>
    public ScanFormatFavoriteDataAccess(Session session)
      : base(session.DataSourceName)
    {
      _session = session;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// <para>Returns all the favorite scan formats of the session's user and workstation in a ScanFormatFavorites listing.</para>
    /// <para>Not all users will have favorites saved so the listing returned may contain no elements.</para>
    /// <para>This is normal behavior and not to be considered an error.</para>
    /// </summary>
    /// <returns>Object containing the list of a users favorite scan formats</returns>
    public ScanFormatFavoriteList GetUserScanFormatFavs()
    {
      // Filtered by both user and workstation, so the same user gets separate favorites on each
      // workstation.
      ScanFormatFavoriteList favList = (ScanFormatFavoriteList)_getScanFormatFavorites.ExecuteListAs<ScanFormatFavoriteList>(
        this.NewDataOperation(),
        _session.User.ID,
        _session.Workstation.ID);
      return favList;
    }

    /// <summary>
    /// <para>Takes a ScanFormatFavorites listing and inserts all favorites into the database.</para>
    /// <para>Assumes that the user mode settings was deleted at some point prior to this method was called.</para>
    /// </summary>
    /// <param name="favsList">List of favorite scan formats for a user/workstation</param>
    public void SaveScanFormatFavorites(ScanFormatFavoriteList favsList)
    {
      // Only inserts; callers clear the old rows with DeleteUserScanFormatFavs first or the rows
      // are added next to the existing ones.
      this.NewDataOperation().Insert(favsList);
    }

    /// <summary>
    /// <para>Deletes all favorite scan formats associated with the session's user and workstation</para>
    /// </summary>
    public void DeleteUserScanFormatFavs()
    {
      // Removes rows only for the session's user on the session's workstation.
      _deleteScanFormatFavorites.Execute(
        this.NewDataOperation(),
        _session.User.ID,
        _session.Workstation.ID);
    }
    #endregion
  }
}
