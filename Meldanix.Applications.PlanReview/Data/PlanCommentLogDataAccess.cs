using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  /// Data Access class for accessing the plan comment log Data Objects
  /// </summary>
  public class PlanCommentLogDataAccess : DataAccessBase
  {
    private Session _session = null;

    #region Constructors

    public PlanCommentLogDataAccess(Session session)
        : base(session.DataSourceName)
    {
      _session = session;
    }

    #endregion

    #region Public Methods

    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (_session != null)
        obj.SessionObject = _session;
    }

    /// <summary>
    /// Get the comment log entries for the provided comment.
    /// </summary>
    /// <param name="commentID">The comment to get the log entries for.</param>
    /// <returns>The log entries with the user names, oldest first.</returns>
    public IEnumerable<AggregateDataObject> GetCommentLogEntriesForComment(long commentID)
    {
      // The comment ID fills the single Value placeholder in the query.
      return _commentLogQueryForComment.ExecuteList(NewDataOperation(), commentID);
    }

    /// <summary>
    /// Inner join: log entries whose user has no useraccount row are left out.
    /// </summary>
    static private IQuery _commentLogQueryForComment =
        Select.Columns(eplancommentlog.Columns.LOGDATE, eplancommentlog.Columns.ACTIONNUM, eplancommentlog.Columns.USERNUM, eplancommentlog.Columns.EPCOMMENTNUM, useraccount.Columns.USERNUM, useraccount.Columns.USERNAME)
        .From<eplancommentlog>(null)
        .InnerJoin<useraccount>(null)
        .On.Column(eplancommentlog.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
        .Where.Column(eplancommentlog.Columns.EPCOMMENTNUM).Equals.Value
        .OrderAscendingBy.Column(eplancommentlog.Columns.LOGDATE)
        .EndQuery;

    #endregion
  }
}
