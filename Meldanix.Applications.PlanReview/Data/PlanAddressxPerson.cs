/*
 * Holds one eplanpersonxaddress row and exposes its address number and person number as AddressID
 * and PersonID, reading and writing the row's fields directly; PlanAddressxPersonList collects
 * such rows.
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
  /// Link row between an address and a person.
  /// </summary>
  public class PlanAddressxPerson
      : DataObjectContainer<eplanpersonxaddress>
  {
    public long AddressID
    {
      get { return dataObject.epaddressnum; }
      set { dataObject.epaddressnum = value; }
    }

    public long PersonID
    {
      get { return dataObject.eppersonnum; }
      set { dataObject.eppersonnum = value; }
    }
  }

  /// <summary>
  /// Declares no members of its own; all list behaviour comes from DataObjectList.
  /// </summary>
  public class PlanAddressxPersonList
    : DataObjectList<PlanAddressxPerson>
  {
  }
}
