/*
 * A plain list of GIS configuration groups, one object per entry.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.GIS {
    public class GISConfigGroupObjectList : List<GISConfigGroupObject> {
        public bool ContainsKey(object arg1) { throw new NotImplementedException(); }
    }
}
