/*
 * Holds a person assigned to a role on a plan, together with personal and company contact details.
 * It is a plain holder with no database access.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using static Meldanix.Data.Legacy.DataOperation;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.PlanReview.Data
{
  public class PlanAssignedRole
  {
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public PlanAssignedRole()
    {
      // Both addresses use the parameterless PlanAddress constructor, so they carry no session.
      // Until they are replaced, their instance Add returns -1 and Update returns false, and their
      // string fields are not set to empty strings.
      this.Address = new PlanAddress();
      this.CompanyAddress = new PlanAddress();
    }

    #endregion Constructor

    public long RoleID { get; set; }
    public long OrgID { get; set; }
    public string OrgName { get; set; }
    public long PersonID { get; set; }
    public string FirstName { get; set; }
    public string MiddleName { get; set; }
    public string LastName { get; set; }

    public PlanAddress Address { get; set; }
    public string BusinessPhone { get; set; }
    public string CellPhone { get; set; }
    public string Email { get; set; }

    public PlanAddress CompanyAddress { get; set; }
    public string CompanyPhone { get; set; }
  }
}
