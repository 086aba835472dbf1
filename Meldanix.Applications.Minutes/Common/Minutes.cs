/*
 * A list of minutes; Item.Minutes starts as an empty one.
 */
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class Minutes : List<Minute> {
    }
}
