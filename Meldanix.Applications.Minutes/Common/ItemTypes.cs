/*
 * A list of item types that adds nothing to List<ItemType>.
 */
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class ItemTypes : List<ItemType> {
    }
}
