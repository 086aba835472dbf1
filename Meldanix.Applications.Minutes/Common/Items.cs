/*
 * A list of items that adds nothing to List<Item>.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class Items : List<Item> {
    }
}
