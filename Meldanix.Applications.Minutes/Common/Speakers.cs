/*
 * A plain list of Speaker objects that adds nothing to List<Speaker>.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class Speakers : List<Speaker> {
    }
}
