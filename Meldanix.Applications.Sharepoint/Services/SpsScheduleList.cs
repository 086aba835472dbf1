/*
 * Holds a list of SpsSchedule records and adds nothing to its base list.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsScheduleList : DataObjectList<SpsSchedule>
  {
    public SpsScheduleList()
    { }
  }
}
