using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;


namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  /// Data Access class for accessing the plan address Data Objects
  /// </summary>
  public class PlanAddressDataAccess : DataAccessBase
  {
    private Session _session = null;

    #region Constructors

    /// <summary>
    /// Create a new PlanAddressDataAccess object
    /// </summary>
    public PlanAddressDataAccess(Session session)
        : base(session.DataSourceName)
    {
      _session = session;
    }

    #endregion
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (_session != null)
        obj.SessionObject = _session;
    }
    /// <summary>
    /// Add an address to the eplanaddress table.
    /// </summary>
    /// <param name="address">PlanAddress</param>
    /// <returns>PlanAddress ID of inserted row.</returns>
    public long Add(PlanAddress address)
    {
      this.NewDataOperation().Insert(address);
      // Relies on the insert writing the new key back into address.ID; otherwise this returns the
      // value the address held before.
      return address.ID;
    }

    /// <summary>
    /// Add addresses to the eplanaddress table.
    /// </summary>
    /// <param name="addresses">The addresses to add.</param>
    public void AddAll(PlanAddressList addresses)
    {
      // Inserts every address in the list in one operation.
      this.NewDataOperation().Insert<PlanAddress>(addresses);
    }

    /// <summary>
    /// Updates the address with the provided ID with the values for the provided
    /// address
    /// </summary>
    /// <param name="address">The address with updated values</param>
    /// <returns>Always true.</returns>
    public bool Update(PlanAddress address)
    {
      WhereClause where = new WhereClause();
      where.Add(eplanaddress.Columns.EPADDRESSNUM, address.ID);
      this.NewDataOperation().Update<PlanAddress>(address, where);

      // Returned whether or not any row matched.
      return true;
    }

  }
}
