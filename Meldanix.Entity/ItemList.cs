/*
 * Plain list of entity items, with no added members or ID map.
 */
using System.Collections.Generic;

namespace Meldanix.Entity
{
    public class ItemList : List<EntityItem>
    {
    }
}
