using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
  /// <summary>
  /// Container for ExtSystemDef definition.
  /// </summary>
  public class ExtSystemDef : DataObjectContainer<extsystemdef>
  {
    /// <summary>
    /// The ID of the external system object that has actions just for the system.
    /// </summary>
    public long ExternalSystemID
    {
      // External system number stored on the definition row.
      get
      {
        return dataObject.extsystemnum;
      }
      set
      {
        dataObject.extsystemnum = value;
      }
    }

    /// <summary>
    /// The ID of the facility the definition applies to.
    /// </summary>
    public long FacilityID
    {
      get
      {
        return dataObject.facilitynum;
      }
      set
      {
        dataObject.facilitynum = value;
      }
    }

    /// <summary>
    /// Actions supported by the external system.
    /// </summary>
    public long SupportedActions
    {
      // Bit flags stored as a long; callers cast this to SystemsOfRecord.
      get
      {
        return dataObject.supextactions;
      }
      set
      {
        dataObject.supextactions = value;
      }
    }
  }
}
