using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
  /// <summary>
  /// GeotLocation DataObject List
  /// </summary>
  public class GeoLocationList : DataObjectList<GeoLocation>
  {
      /// <summary>
      /// Constructor
      /// </summary>
      public GeoLocationList()
        : base()
    {
    }
  }
}
