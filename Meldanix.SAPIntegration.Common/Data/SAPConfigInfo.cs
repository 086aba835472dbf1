/*
 * Represents the configuration table as name/value items, each wrapping one sapconfig record, held
 * in a list inside SAPConfigInfo. Lookups by name ignore case and take the first match. The string
 * indexer reads and writes values through Find, and it adds a new item when a name is not yet
 * present.
 */
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class SAPConfigInfoItem
    {
        private sapconfig dataObject;

        public SAPConfigInfoItem(sapconfig dataObject)
        {
            this.dataObject = dataObject;
        }

        public SAPConfigInfoItem()
        {
            this.dataObject = new sapconfig();
        }

        public SAPConfigInfoItem(string Property, string Value)
        {
            this.dataObject = new sapconfig();
            dataObject.property = Property;
            dataObject.propvalue = Value;
        }

        public string Name
        {
            get { return (string)dataObject.property; }
            set { dataObject.property = value; }
        }

        public string Value
        {
            get { return (string)dataObject.propvalue; }
            set { dataObject.propvalue = value; }
        }

        public sapconfig DataObject
        {
            get { return dataObject; }
            set { dataObject = value; }
        }

    }

    public class SAPConfigInfo
    {
        private List<SAPConfigInfoItem> configInfoItemList;

        public SAPConfigInfo()
        {
            configInfoItemList = new List<SAPConfigInfoItem>();
        }

        public void AddConfigInfoItemList(List<SAPConfigInfoItem> obj)
        {
            // Replaces the backing list with obj rather than appending to it.
            configInfoItemList = obj;
        }

        public List<SAPConfigInfoItem> GetConfigInfoItemList()
        {
            return configInfoItemList;
        }

        /// <summary>
        /// Indexer into the Database config table.
        /// For an "OnBase" return the OnBase connect string assembled from the configuration parms.
        /// </summary>
        public string this[string key]
        {
            get
            {
                // This name, in any case, is never read from the table. It is built from the
                // datasource, username and password entries: values db1, u1 and p1 give
                // "datasource=db1;username=u1;password=p1".
                if (key.ToUpper().CompareTo("ONBASECONNECTSTRING") == 0)
                {
                    return string.Format("datasource={0};username={1};password={2}", this["datasource"], this["username"], this["password"]);
                }

                // Find returns null for an unknown name, so reading a missing key throws instead
                // of returning null.
                return Find(key).Value;
            }
            set
            {
                // Writing a new name appends an item, while writing an existing one, in any case,
                // updates the first match in place.
                if (Find(key) == null)
                {
                    configInfoItemList.Add(new SAPConfigInfoItem(key, value));
                }
                else
                {
                    Find(key).Value = value;
                }
            }
        }

        public void Add(SAPConfigInfoItem item)
        {
            configInfoItemList.Add(item);
        }

        public int Count
        {
            get
            {
                return configInfoItemList.Count;
            }
        }

        public void Clear()
        {
            configInfoItemList.Clear();
        }

        public SAPConfigInfoItem Find(string key)
        {
            foreach (SAPConfigInfoItem item in configInfoItemList)
            {
                if (item.Name.ToUpper().Equals(key.ToUpper()))
                {
                    return item;
                }
            }

            return null;
        }
    }
}
