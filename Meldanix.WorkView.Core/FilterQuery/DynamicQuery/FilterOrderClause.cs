/*
 * Turns one filter sort into an ORDER BY term. The constructor builds the dotted address right
 * away and picks the sort column from the address's last attribute. If the attribute before it
 * belongs to an external class, that earlier attribute is used instead.
 */
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.Data;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class FilterOrderClause : DynamicOrderClause
    {
        private string _dataAddress;
        private string _dataSourceName;
        private IDottedAddress? _dottedAddress;
        private IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// Reads the address, order and data source through the sort's interfaces and passes class
        /// ID 0 to the main constructor.
        /// </summary>
        public FilterOrderClause(IDataObjectHelper dataObjectHelper, IFilterSort filterSort) : this(dataObjectHelper, ((IFilterSortProperties)filterSort).DataAddress,
             filterSort.MeldanixDataOrder, ((IDataObjectContainer<FenteLor.rmfiltersort>)filterSort).DataSourceName, 0)
        { }

        public FilterOrderClause(IDataObjectHelper dataObjectHelper, string dataAddress, Meldanix.Data.OrderType order, string dataSourceName,long classID) : base(order)
        {
            _dataObjectHelper = dataObjectHelper;
            // An address of exactly "97" is stored as "99"; every other address is kept as given.
            _dataAddress = dataAddress == "97" ? "99" : dataAddress;
            _dataSourceName = dataSourceName;
            // Default column taken from the whole dotted address; it is replaced below whenever an
            // attribute is found.
            _databaseColumn = DynamicQueryUtility.GetDottedAddressColumnName(_dataObjectHelper, dataSourceName, dataAddress, classID);          

            _dottedAddress = _dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_dataSourceName, null!, _dataAddress);
            IAttribute? lastAtt = _dottedAddress.GetLastAttribute();
            // The second-to-last attribute of the address replaces the last one when it belongs to
            // an ODBC, Unity Script, LOB or WCF external class.
            IAttribute prevAtt = DynamicQueryUtility.GetLastNthAttributesFromDottedAdress(_dataObjectHelper, dataSourceName, dataAddress, 2);
            if (DynamicQueryUtility.IsAttributeRelatedToODBCExternalClass(_dataObjectHelper,dataSourceName,prevAtt) || DynamicQueryUtility.IsAttributeRelatedToUnityScriptExternalClass(_dataObjectHelper, dataSourceName, prevAtt)
                || DynamicQueryUtility.IsAttributeRelatedToLOBExternalClass(_dataObjectHelper,dataSourceName,prevAtt)
                || DynamicQueryUtility.IsAttributeRelatedToWCFExternalClass(_dataObjectHelper,dataSourceName,prevAtt))
                lastAtt = prevAtt;

            if (lastAtt != null)
            {
                // Long alphanumeric text attributes sort on their own column name, placed in the
                // instance table of the class found by classID, instead of going through the
                // generic column lookup.
                if (DynamicQueryUtility.IsAttributeTypeLongAlphaNumericText(lastAtt))
                {
                    string col = lastAtt.ColumnName;
                    TableDefinition table = new DynamicInstanceTable(_dataObjectHelper, _dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, classID)).TableDefinition;
                    _databaseColumn = DatabaseColumn.Create(col, table);
                }
                else
                    _databaseColumn = DynamicQueryUtility.GetColumnName(_dataObjectHelper, dataSourceName, lastAtt, classID);
            }
        }

        public string DataAddress
        {
            get { return _dataAddress; }
        }

        public IDottedAddress DottedAddress
        {
            get
            {
                if (_dottedAddress == null)
                {
                    _dottedAddress = _dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_dataSourceName, null!, _dataAddress);
                }
                return _dottedAddress;
            }
        }
    }
}
