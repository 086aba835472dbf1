/*
 * Wraps one spscolumnsearch row linking an action, by ActionID, to a mapping, by MappingID, with
 * its own ID and Flags; every property reads or writes the data object directly.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsColumnSearch : DataObjectContainer<spscolumnsearch>
  {
    public long ID
    {
      get { return dataObject.spscolsearchnum; }
      set { dataObject.spscolsearchnum = value; }
    }

    public long ActionID
    {
      get { return dataObject.spsblaqactionnum; }
      set { dataObject.spsblaqactionnum = value; }
    }

    public long MappingID
    {
      get { return dataObject.spsmappingnum; }
      set { dataObject.spsmappingnum = value; }
    }

    public long Flags
    {
      get { return dataObject.flags; }
      set { dataObject.flags = value; }
    }
  }
}  
