/*
 * Holds one eplanorgxaddress row and exposes its address number and organization number as
 * AddressID and OrganizationID, reading and writing the row's fields directly;
 * PlanAddressxOrganizationList collects such rows.
 */
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using static Meldanix.Data.Legacy.DataOperation;
using Meldanix.Types;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  /// Link row between an address and an organization.
  /// </summary>
  public class PlanAddressxOrganization
      : DataObjectContainer<eplanorgxaddress>
  {
    public long AddressID
    {
      get { return dataObject.epaddressnum; }
      set { dataObject.epaddressnum = value; }
    }

    public long OrganizationID
    {
      get { return dataObject.eporgnum; }
      set { dataObject.eporgnum = value; }
    }
  }

  /// <summary>
  /// Declares no members of its own; all list behaviour comes from DataObjectList.
  /// </summary>
  public class PlanAddressxOrganizationList
    : DataObjectList<PlanAddressxOrganization>
  {
  }
}
