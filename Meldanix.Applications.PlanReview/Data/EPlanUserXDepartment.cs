/*
 * Holds one user-to-department row, with each property passing straight through to the
 * eplanuserxdepartment data object. The list type groups such rows.
 */
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  ///  Mapping that associated a user to their assigned departments.
  /// </summary>
  public class EPlanUserxDepartment
     : DataObjectContainer<eplanuserxdepartment>
  {
    public long UserID
    {
      get { return this.dataObject.usernum; }
      set { this.dataObject.usernum = value; }
    }

    public long DepartmentID
    {
      get { return this.dataObject.epdepartmentnum; }
      set { this.dataObject.epdepartmentnum = value; }
    }

    /// <summary>
    /// The value is a long taken as-is from the isdefault column, not a bool, and this class
    /// defines no meaning for its values.
    /// </summary>
    public long IsDefault
    {
      get { return this.dataObject.isdefault; }
      set { this.dataObject.isdefault = value; }
    }

    #region Constructors

    /// <summary>
    /// Sets nothing in this class, not even a session.
    /// </summary>
    public EPlanUserxDepartment()
    { }


    #endregion
  }

  public class EPlanUserxDepartmentList
    : DataObjectList<EPlanUserxDepartment>
  { }
}
