using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System.Data;
using System.Data.Common;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  /// Data Access class for accessing the plan review type Data Objects
  /// </summary>
  public class EPlanReviewTypeDataAccess : DataAccessBase
  {
    /// <summary>
    /// Kept so that objects loaded through this class can be attached to the same session.
    /// </summary>
    private Session _session = null;

    #region Constructors

    public EPlanReviewTypeDataAccess(Session session)
        : base(session.DataSourceName)
    {
      _session = session;
    }

    #endregion

    protected internal override void OnSessionAttach(ISessionState obj)
    {
      // Attaches the session only when one was given; otherwise the object keeps whatever session
      // state it already has.
      if (_session != null)
        obj.SessionObject = _session;
    }

    #region Public Methods

    /// <summary>
    /// Get plan review type with the provided ID.
    /// </summary>
    /// <param name="reviewTypeID">The ID of the review type to get.</param>
    /// <returns>The plan review type with the specified ID.</returns>
    public EPlanReviewType GetReviewType(long reviewTypeID)
    {
      WhereClause where = new WhereClause();
      where.Add(eplanreviewtype.Columns.EPREVIEWTYPENUM, reviewTypeID);
      // Filters on the review type number only, so at most one row is expected.
      return NewDataOperation().Select<EPlanReviewType>(where);
    }

    /// <summary>
    /// Get all plan review types stored within the database in alphabetical order.
    /// </summary>
    /// <returns>All of the plan review types stored in the database.</returns>
    public PlanReviewTypeList GetAllReviewTypes()
    {
      OrderClause order = new OrderClause();
      order.Add(eplanreviewtype.Columns.EPREVIEWTYPENAME, OrderType.Ascending);
      // A null where clause selects every row in the table.
      return NewDataOperation().SelectList<PlanReviewTypeList>(null, order);
    }
    #endregion
  }
}
