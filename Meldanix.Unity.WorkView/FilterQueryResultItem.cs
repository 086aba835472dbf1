using System;
using System.Collections.Generic;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a single result item from FilterQuery
    /// </summary>
    public class FilterQueryResultItem : UnityObject
    {
        /// <summary>
        /// Keys are the full dotted addresses given when the columns were added, and lookup uses
        /// the exact same string.
        /// </summary>
        internal Dictionary<string, object> Values;

        /// <summary>
        /// The class of this result item
        /// </summary>
        internal Class WVClass { get; set; }

        /// <summary>
        /// The ObjectId of this result item
        /// </summary>
        public long ObjectID { get; internal set; }

        internal FilterQueryResultItem(Meldanix.Unity.Application app, Dictionary<string, object> values, Class wvClass, long objectID) : base(app)
        {
            Values = values;
            WVClass = wvClass;
            ObjectID = objectID;
        }

        /// <summary>
        /// Returns the <see cref="FilterColumnValue"/> corresponding to this address.
        /// </summary>
        /// <param name="dottedAddress">The address of the column. see <see cref="FilterQueryBase.AddColumn(string dottedAddress)"/></param>
        /// <returns></returns>
        public FilterColumnValue GetFilterColumnValue(string dottedAddress)
        {
            if (string.IsNullOrEmpty(dottedAddress))
            {
                throw ArgumentExceptions.StringNullOrEmpty("dottedAddress", dottedAddress);
            }

            string attributeAddress = string.Empty;
            // Only the last segment names the attribute. For example, "Owner.Address.City"
            // resolves "City" against the stock attributes and then this item's class.
            attributeAddress = dottedAddress.Contains(".") ?
                dottedAddress.Substring(dottedAddress.LastIndexOf(".") + 1) : dottedAddress;

            // Stock attributes come first, so a class attribute with the same name as a stock one
            // is never chosen.
            AttributeBase attributeBase = StockAttribute.FromName(attributeAddress);
            if (attributeBase == null)
            {
                // This searches the result item's own class even when the address goes through
                // relationships, so a related class's attribute may not be found and stays null.
                attributeBase = WVClass.Attributes.Find(attributeAddress);
            }
            // The indexer throws KeyNotFoundException when the address was not one of the query's
            // columns.
            return new FilterColumnValue(Values[dottedAddress], attributeBase);
        }
    }
}
