/*
 * A list of item sponsors that adds nothing to List<ItemSponsor>.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class ItemSponsors : List<ItemSponsor> {
    }
}
