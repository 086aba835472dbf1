/*
 * Holds one row of an attribute key-type map, wrapping a single rmattributekeytype data object
 * that backs every property. A row links a dotted data address or a constant value to a keyword
 * type through an operator. WVAttributeKeyTypeMap builds rows from loaded data through the
 * internal constructor and writes their data objects back before serializing, while callers build
 * new rows through the public constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items
{
    public class WVAttributeKeyTypeMapItem
    {
        /// <summary>
        /// Sole store of the row's persisted values; the map serializes exactly this object for
        /// each row.
        /// </summary>
        private rmattributekeytype _dataObject;
        /// <summary>
        /// Not kept in the data object; it only decides which kind of ItemID KeywordTypeID wraps
        /// around the stored number.
        /// </summary>
        private RepositoryItemType _itemType = RepositoryItemType.FolderType;
        /// <summary>
        /// Only the internal constructor sets this; the public constructors leave it null.
        /// </summary>
        private Repository __repository;

        internal WVAttributeKeyTypeMapItem(Repository repository, rmattributekeytype dbObject, RepositoryItemType itemType)
        {
            _dataObject = dbObject;
            __repository = repository;
            _itemType = itemType;
        }

        public WVAttributeKeyTypeMapItem(ItemID keywordTypeID, wvOperator oper, string constantValue)
        {
            _itemType = RepositoryItemType.FolderType;
            _dataObject = new rmattributekeytype() { keytypenum = keywordTypeID.DatabaseID, rmoperator = (long)oper, usevalue = constantValue };
            _itemType = keywordTypeID.Type;
        }

        public WVAttributeKeyTypeMapItem(IEnumerable<long> dataAddress, wvOperator oper, ItemID keywordTypeID)
        {
            _itemType = RepositoryItemType.FolderType;
            _dataObject = new rmattributekeytype() { dataaddress = ConvertDataAddressToString(dataAddress), rmoperator = (long)oper, keytypenum = keywordTypeID.DatabaseID };
            _itemType = keywordTypeID.Type;
        }

        public WVAttributeKeyTypeMapItem(IEnumerable<long> dataAddress, wvOperator oper, string constantValue)
        {
            _itemType = RepositoryItemType.FolderType;
            // No keyword type is assigned here; while keytypenum is 0, KeywordTypeID returns
            // ItemID.None.
            _dataObject = new rmattributekeytype() { dataaddress = ConvertDataAddressToString(dataAddress), rmoperator = (long)oper, usevalue = constantValue };
        }

        internal rmattributekeytype dataObject
        {
            get
            {
                return _dataObject;
            }
        }

        public ItemID KeywordTypeID
        {
            get
            {
                // Zero means no keyword type, so ItemID.None is returned instead of an ID with
                // number 0.
                if (_dataObject.keytypenum == 0)
                    return ItemID.None;
                return new ItemID(_itemType, dataObject.keytypenum);
            }
        }

        public IEnumerable<long> DataAddress
        {
            get
            {
                // Null or whitespace text gives an empty sequence; otherwise "3.17.42" becomes 3,
                // 17, 42, and a segment that is not a whole number makes Convert.ToInt64 throw.
                if (String.IsNullOrWhiteSpace(dataObject.dataaddress))
                    return Enumerable.Empty<long>();
                return _dataObject.dataaddress.Split('.').Convert(o => Convert.ToInt64(o));
            }
        }

        public string ConstantValue
        {
            get
            {
                return dataObject.usevalue;
            }
        }

        public wvOperator Operator
        {
            get
            {
                return (wvOperator)dataObject.rmoperator;
            }
        }

        /// <summary>
        /// Inverse of DataAddress: [3, 17, 42] gives "3.17.42", and an empty sequence gives an
        /// empty string.
        /// </summary>
        private string ConvertDataAddressToString(IEnumerable<long> dataAddress)
        {
            var sb = new StringBuilder();
            foreach (var addressSegment in dataAddress)
            {
                if (sb.Length > 0)
                {
                    sb.Append(".");
                }
                sb.Append(addressSegment);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The same instance counts as a duplicate and null never does; addresses are parsed and
        /// rejoined before comparing, so stored "03.5" and "3.5" match, and flags are read from the
        /// raw data objects.
        /// </summary>
        public bool IsDuplicate(WVAttributeKeyTypeMapItem other)
        {
            if (ReferenceEquals(this, other))
                return true;

            if (other == null)
                return false;

            // Compare the DataAddress
            if (ConvertDataAddressToString(this.DataAddress).Equals(other.ConvertDataAddressToString(other.DataAddress)) == false)
                return false;

            // Compare the KeywordTypeID
            if (KeywordTypeID.CompareTo(other.KeywordTypeID) != 0)
                return false;

            // Compare the value being mapped
            if (String.Equals(ConstantValue, other.ConstantValue) == false)
                return false;

            // Compare the operator being used
            if (this.Operator != other.Operator)
                return false;

            // Compare the flags
            if (this.dataObject.flags != other.dataObject.flags)
                return false;

            return true;
        }
    }
}
