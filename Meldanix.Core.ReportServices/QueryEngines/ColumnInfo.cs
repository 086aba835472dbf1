using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Services;
using System;

namespace Meldanix.Core.ReportServices.QueryEngines
{
    /// <summary>
    /// Represents a queryable column in the system
    /// 
    /// Since we want the queries to be "semi-static" and customizable through the config file, the SELECT statement entries 
    /// must be unchanging; in order to get the db model version right, we do dynamic SQL building for the WHERE clause. The SELECT entries
    /// can be reordered and omitted in the config file.
    /// 
    /// Therefore, we cannot use enums directly as they get renumbered every time a change is made in the DB, but instead need user-adapted
    /// unique identifiers, since we can change them in the config file to match wild changes in the underlying DB.
    /// </summary>
    public class ColumnInfo
    {
        private QueryColumn _queryColumn;

        /// <summary>
        /// Basic constructor to set up a new queryable column in the system
        /// </summary>
        public ColumnInfo(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType dataType, string id, string displayName,
                          bool addToXmlConfigOnInitNew, Meldanix.DisplayItemAttribute docQueryAttribute)
        {
            var reportDataTypeService = ReportingDashboardsProvider.GetRequiredService<IReportDataTypeCodeService>();

            // The name is passed as displayName here, whereas the other constructor takes a
            // strings key.
            _queryColumn = new Meldanix.Core.ReportServices.QueryEngines.Internal.DocumentQueryEngine.QueryColumnImpl(reportDataTypeService.GetReportDataTypeCode(dataType), id, displayName, null);
            FieldSource = Common.Core.ReportServices.Enumerations.FieldSource.ReportEntityProvider;
            InputDataType = dataType;
            AddToXmlConfigOnInitNew = addToXmlConfigOnInitNew;
            DocQueryAttribute = docQueryAttribute;
        }

        public ColumnInfo(string nameKey, Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType dataType, string id, bool addToXmlConfigOnInitNew, Meldanix.DisplayItemAttribute docQueryAttribute)
        {
            var reportDataTypeService = ReportingDashboardsProvider.GetRequiredService<IReportDataTypeCodeService>();
            _queryColumn = new Meldanix.Core.ReportServices.QueryEngines.Internal.DocumentQueryEngine.QueryColumnImpl(nameKey, reportDataTypeService.GetReportDataTypeCode(dataType), id, null);
            FieldSource = Common.Core.ReportServices.Enumerations.FieldSource.ReportEntityProvider;
            InputDataType = dataType;
            AddToXmlConfigOnInitNew = addToXmlConfigOnInitNew;
            DocQueryAttribute = docQueryAttribute;
        }

        /// <summary> Gets the Query Column </summary>
        public QueryColumn QueryColumn => _queryColumn;
        /// <summary> Gets the report data type </summary>
        public Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode ReportDataTypeCode => _queryColumn.ReportDataTypeCode;

        /// <summary>
        /// The data type of the column
        /// </summary>
        public Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType InputDataType { get; private set; }

        /// <summary>
        /// The unique ID of the column
        /// </summary>
        public string ColumnID => _queryColumn.ColumnID;

        /// <summary>
        /// The name (in display format) of the column
        /// </summary>
        public string DisplayName => _queryColumn.NameLocalized;

        public Common.Core.ReportServices.Enumerations.FieldSource FieldSource
        {
            get; private set;
        }
        /// <summary>
        /// If this is a Document property (as opposed to a custom/other field), this type is based on the value of the DisplayItemAttribute field.
        /// Otherwise, it is set to DisplayItemAttribute.Unsafe.
        /// </summary>
        public Meldanix.DisplayItemAttribute DocQueryAttribute { get; private set; }

        /// <summary>
        /// Determines whether to add this column by default into the XML DOM on New/InitNew.  Primarily for use with custom fields
        /// (those that are used to build custom fields/queries for specific customers).
        /// </summary>
        public bool AddToXmlConfigOnInitNew { get; private set; }

        /// <summary>
        /// Allows the column to be omitted from the list of populated parameters; typically only set to 'false' for columns
        /// that the plugin doesn't handle.  
        /// </summary>
        public bool AllowToBeParameter { get; set; }

        /// <summary>
        /// Specifies what products (if any) this column requires in order for it to be populated.
        /// This defaults to null, and column can be assumed to be licensed, otherwise license permissions are assumed to be in effect.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Meldanix.ProductType> RequiredLicenses
        {
            get; set;
        }

        public override string ToString()
        {
            return _queryColumn.ToString();
        }

        /// <summary>
        /// Determines whether the product is currently licensed for use
        /// </summary>
        public bool IsLicensed(Core.License.LicenseManager licenseManager)
        {
            // A column is licensed when it requires no product, or when any one of its required
            // products is licensed; an empty list gives false.
            return (RequiredLicenses == null || System.Linq.Enumerable.Any<ProductType>(RequiredLicenses, new Func<ProductType, bool>((prodType) => { return licenseManager.IsProductLicensed(prodType); })));
        }

        public bool IsLicensed(string dataSourceName)
        {
            // Skips looking up a license manager when no licenses are required.
            return (RequiredLicenses == null || IsLicensed(Meldanix.Core.License.LicenseManager.GetLicenseManager(dataSourceName)));
        }
    }

    /// <summary>
    /// A collection to interact with ColumnInfo objects, primarily to retrieve array information for a column
    /// </summary>
    public class ColumnInfoHandler : System.Collections.Generic.IEnumerable<ColumnInfo>
    {
        /// <summary>
        /// Used to establish whether we should use the DisplayItemAttribute dictionary when adding new columns
        /// </summary>
        readonly bool _useDisplayItemAttributeDictionary;

        /// <summary>
        /// Ids are matched with case-sensitive invariant-culture comparison, so "Name" and "name"
        /// are two distinct columns.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, ColumnInfo> _id2Column
            = new System.Collections.Generic.Dictionary<string, ColumnInfo>(StringComparer.InvariantCulture);

        private readonly System.Collections.Generic.Dictionary<Meldanix.DisplayItemAttribute, ColumnInfo> _docQueryAttribute2ColumnInfo
            = new System.Collections.Generic.Dictionary<Meldanix.DisplayItemAttribute, ColumnInfo>();        // Stores unique ID / column info per attribute, used primarily to determine whether a column is used in a certain WHERE clause, etc.

        /// <summary>
        /// Basic constructor for a column info handler
        /// </summary>
        /// <param name="useDisplayActionDictionary">True if this handler should use the DisplayItemAttribute</param>
        public ColumnInfoHandler(bool useDisplayActionDictionary = true)
        {
            _useDisplayItemAttributeDictionary = useDisplayActionDictionary;
        }

        /// <summary>
        /// Concats another <see cref="ColumnInfoHandler">ColumnInfoHander</see> object into a new collection. This does not copy in anything by reference.
        /// </summary>
        /// <param name="other">The <see cref="ColumnInfoHandler"/> to concat.</param>
        /// <returns>A new <see cref="ColumnInfoHandler"/> object.</returns>
        public ColumnInfoHandler Concat(ColumnInfoHandler other)
        {
            // Both handlers must agree on using the attribute dictionary; otherwise one side's
            // attribute entries would be ignored or the lookup would throw.
            if (_useDisplayItemAttributeDictionary != other._useDisplayItemAttributeDictionary)
            {
                throw new ArgumentException($"_useDisplayItemAttributeDictionary is {_useDisplayItemAttributeDictionary} for this object and {other._useDisplayItemAttributeDictionary} for the other");
            }
            var concatHandler = new ColumnInfoHandler(_useDisplayItemAttributeDictionary);
            //Add what we had.
            concatHandler._docQueryAttribute2ColumnInfo.AddRange(_docQueryAttribute2ColumnInfo);
            //Add what they had.
            concatHandler._docQueryAttribute2ColumnInfo.AddRange(other._docQueryAttribute2ColumnInfo);
            concatHandler._id2Column.AddRange(_id2Column);
            concatHandler._id2Column.AddRange(other._id2Column);
            return concatHandler;
        }

        /// <summary>
        /// Add a column to the collection
        /// </summary>
        /// <param name="dataType">The open application input data type (eg, used to determine if this is a date or object versus a string)</param>
        /// <param name="id">The id of the column (must be unique)</param>
        /// <param name="nameKey">The strings key for this column (must be unique)</param>
        /// <returns>The ColumnInfo object that was created</returns>
        public ColumnInfo AddColumnUnlocalized(
            Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType dataType,
            string id, string nameKey)
        {
            return AddColumnUnlocalized(dataType, id, nameKey, false);
        }

        /// <summary>
        /// Invalid (-1) means "no attribute"; such columns go only into the id dictionary.
        /// </summary>
        private ColumnInfo AddColumn(
                          Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType dataType,
                          string id, string displayName,
                          bool addToXmlConfigOnInitNew,
                          Meldanix.DisplayItemAttribute docQueryAttribute = Meldanix.DisplayItemAttribute.Invalid,
                          bool allowToBeParameter = true)
        {
            ColumnInfo column = new ColumnInfo(dataType, id, displayName, addToXmlConfigOnInitNew, docQueryAttribute);
            column.AllowToBeParameter = allowToBeParameter;

            // Add throws on a duplicate id, and that happens before the attribute dictionary is
            // touched, so a failed add leaves both dictionaries unchanged.
            _id2Column.Add(id, column);

            if (docQueryAttribute != Meldanix.DisplayItemAttribute.Invalid && _useDisplayItemAttributeDictionary)
            {
                // A duplicate attribute throws here after the id has already been added, which
                // leaves the column reachable by id only.
                _docQueryAttribute2ColumnInfo.Add(docQueryAttribute, column);
            }

            return column;
        }

        /// <summary>
        /// Add a column to the collection
        /// </summary>
        /// <param name="addToXmlConfigOnInitNew">Whether to keep this empty on InitNew() or to explicitly add this to the config file</param>
        /// <param name="dataType">The open application input data type (eg, used to determine if this is a date or object versus a string)</param>
        /// <param name="id">The id of the column (must be unique)</param>
        /// <param name="nameKey">The strings key for this column (must be unique)</param>
        /// <param name="docQueryAttribute">If this is a docquery attribute, specify it</param>
        /// <param name="allowToBeParameter">whether the column can be marked as a parameter (allow users to filter results) in the plugin; 
        /// if there is no way for users to access it in the plugin, you probably want to set this to false</param>
        /// <returns>The ColumnInfo object that was created</returns>
        public ColumnInfo AddColumnUnlocalized(
                                    Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType dataType,
                                    string id, string nameKey,
                                    bool addToXmlConfigOnInitNew,
                                    Meldanix.DisplayItemAttribute docQueryAttribute = Meldanix.DisplayItemAttribute.Invalid,
                                    bool allowToBeParameter = true)
        {
            ColumnInfo column = new ColumnInfo(nameKey, dataType, id, addToXmlConfigOnInitNew, docQueryAttribute);
            column.AllowToBeParameter = allowToBeParameter;

            _id2Column.Add(id, column);

            // Same rules as AddColumn: -1 means no attribute, and a duplicate attribute throws
            // after the id entry has already been stored.
            if (docQueryAttribute != Meldanix.DisplayItemAttribute.Invalid && _useDisplayItemAttributeDictionary)
            {
                _docQueryAttribute2ColumnInfo.Add(docQueryAttribute, column);
            }

            return column;
        }

        /// <summary>
        /// Retrieve a column based on its attribute the DocumentQuery Engine uses
        /// </summary>
        /// <param name="docQueryAttribute">The attribute</param>
        /// <param name="column">The column that was found (if any)</param>
        /// <returns>True if a column matching the attribute was found, false otherwise</returns>
        /// <exception cref="System.ArgumentException">Thrown when attempting to get a column for an unused DisplayItemAttribute dictionary</exception>
        public bool TryGetColumn(Meldanix.DisplayItemAttribute docQueryAttribute, out ColumnInfo column)
        {
            // Attribute lookup is refused instead of returning false when the handler was built
            // without the attribute dictionary, so a misconfigured handler is not mistaken for a
            // missing column.
            if (!_useDisplayItemAttributeDictionary)
            {
                throw new ArgumentException("The Display Item Attribute Dictionary is not being used.");
            }

            return _docQueryAttribute2ColumnInfo.TryGetValue(docQueryAttribute, out column);
        }

        /// <summary>
        /// Retrieve a column based on its unique ID
        /// </summary>
        /// <param name="id">The unique ID of the column</param>
        /// <param name="column">The column that was found (if any)</param>
        /// <returns>True if a column matching the ID was found, false otherwise</returns>
        public bool TryGetColumn(string id, out ColumnInfo column)
        {
            return _id2Column.TryGetValue(id, out column);
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerates in the dictionary's value order, with no guaranteed sort order.
        /// </summary>
        public System.Collections.Generic.IEnumerator<ColumnInfo> GetEnumerator()
        {
            return this._id2Column.Values.GetEnumerator();
        }


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
