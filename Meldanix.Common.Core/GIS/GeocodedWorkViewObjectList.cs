/*
 * A list of geocoded objects, adding no members to List.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.GIS {
    public class GeocodedWorkViewObjectList : List<GeocodedWorkViewObject> {
    }
}
