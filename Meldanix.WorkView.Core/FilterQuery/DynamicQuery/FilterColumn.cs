/*
 * Describes one selected column of a dynamic filter query by its data address and data source. The
 * database column is resolved when the object is built, and the dotted address is created only
 * when it is first requested.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;

#nullable enable
namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class FilterColumn : DynamicColumn
    {
        private string _dataAddress;
        private string _dataSourceName;
        private IDottedAddress? _dottedAddress;
        private IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// Delegates with WVSQLFunction.None, so the column is selected without a SQL function.
        /// </summary>
        public FilterColumn(IDataObjectHelper dataObjectHelper, string dataAddress, string dataSourceName, long classID)
            : this(dataObjectHelper, dataAddress, WVSQLFunction.None, dataSourceName, classID)
        {
        }

        public FilterColumn(IDataObjectHelper dataObjectHelper, string dataAddress, WVSQLFunction selectFunction, string dataSourceName, long classID) : base(selectFunction)
        {
            _dataObjectHelper = dataObjectHelper;
            _dataAddress = dataAddress;
            _dataSourceName = dataSourceName;
            // The class ID only feeds this lookup and is not kept in a field.
            _databaseColumn = DynamicQueryUtility.GetDottedAddressColumnName(_dataObjectHelper, dataSourceName, dataAddress, classID);
        }

        public string DataAddress
        {
            get { return _dataAddress; }
        }

        public IDottedAddress DottedAddress
        {
            get
            {
                // Built on first read and then cached, so the provider runs at most once for each
                // column.
                if (_dottedAddress == null)
                {
                    _dottedAddress = _dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_dataSourceName, null!, _dataAddress);
                }
                return _dottedAddress;
            }
        }

        public ColumnAlias ColumnAlias { get; set; } = null!;
        
        public IAttribute LastAttribute { get; set; }
    }
}
