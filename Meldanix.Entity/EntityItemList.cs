/*
 * Keeps entity items in list order while also indexing those whose type has a primary key by ID,
 * so Find is a dictionary lookup and FindByLongValue a linear scan.
 */
using Meldanix.Public;
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Entity
{
    public class EntityItemList : List<EntityItem>
    {
        private Dictionary<long, EntityItem> _mapByID = new Dictionary<long, EntityItem>();
        private bool _mapEntriesByID = true;

        public EntityItemList()
        {
        }

        /// <summary>
        /// Passing false turns off the ID map, so Find then returns null for every ID.
        /// </summary>
        public EntityItemList(bool mapEntriesByID)
        {
            this._mapEntriesByID = mapEntriesByID;
        }

        /// <summary>
        /// Add and Remove hide rather than override the List methods, so the map stays in step only
        /// when they are called through an EntityItemList reference. A later item with the same ID
        /// replaces the earlier one in the map.
        /// </summary>
        public void Add(EntityItem obj)
        {
            base.Add(obj);
            if (obj.Type.PrimaryKey == null || !this._mapEntriesByID)
                return;
            this._mapByID[obj.ID] = obj;
        }

        public EntityItem Find(long id)
        {
            EntityItem entityItem = null;
            this._mapByID.TryGetValue(id, out entityItem);
            return entityItem;
        }

        /// <summary>
        /// Returns the first match in list order, or null.
        /// </summary>
        public EntityItem FindByLongValue(string fieldName, long id)
        {
            foreach (EntityItem entityItem in this)
            {
                if (entityItem.GetLongValue(fieldName) == id)
                    return entityItem;
            }
            return (EntityItem)null;
        }

        public bool Remove(EntityItem obj)
        {
            if (this._mapEntriesByID)
                this._mapByID.Remove(obj.ID);
            return base.Remove(obj);
        }

        public ElementList ToElementList() => this.ToElementList("l");

        public ElementList ToElementList(string name)
        {
            ElementList elementList = new ElementList(name);
            foreach (EntityItem entityItem in this)
                elementList.Add(entityItem.ToElement());
            return elementList;
        }
    }
}
