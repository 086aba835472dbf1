using Meldanix.Data.Database;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents a ruleDataSet object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC)
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IDataSet : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// The name of the Data Set.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets DataSourceName.
        /// </summary>
        /// <returns>
        /// string data source name
        /// </returns>
        string DataSourceName { get; }

        /// <summary>
        /// The DataSet's attributes.
        /// </summary>
        ICoreObjectList<IAttribute> Attributes { get; }

        /// <summary>
        /// True if this data set is external.
        /// </summary>
        bool IsExternal { get; }
        /// <summary>
        /// True when the values of this data set come from a filter. FilterID then names that
        /// filter, and GetDataSetValuesFromFilter reads through it.
        /// </summary>
        bool IsFilterDataSet { get; }
        /// <summary>
        /// Flag read by value lookups that controls whether a constraint for the current value is
        /// placed ahead of the others.
        /// </summary>
        bool PrependConstraintForCurrentValue { get; }
        /// <summary>
        /// Upper bound on the length of an entry in this data set.
        /// </summary>
        int MaxEntryLength { get; }
        /// <summary>
        /// ID of the parent used by cascading data sets; the parentDataId overloads of
        /// GetDataSetValues filter on it.
        /// </summary>
        long ParentID { get; }
        /// <summary>
        /// ID of the source filter; it is only meaningful when IsFilterDataSet is true.
        /// </summary>
        long FilterID { get; }

        /// <summary>
        /// True if user should get distinct results.
        /// </summary>
        bool GetDistinctResults { get; }

        /// <summary>
        /// Field that can have options from DataSetFlags.
        /// </summary>
        DataSetFlags Flags { get; }

        /// <summary>
        /// Will be either a table or a file.
        /// </summary>
        string ExtTableName { get; }

        /// <summary>
        /// Together with ExtTableName, names where external values are read from.
        /// </summary>
        string ExtColumnName { get; }
        /// <summary>
        /// Linked-server name and database name for data sets read through a linked server.
        /// </summary>
        string LinkedServerName { get; }
        string LinkedServerDBName { get; }
        /// <summary>
        /// ODBC DSN and login name for ODBC-sourced data sets; the password comes from
        /// GetPlainTextPassword.
        /// </summary>
        string OdbcSourceName { get; }
        string OdbcUserName { get; }

        /// <summary>
        /// Returns a list of IDataSetValue based on the data source.
        /// </summary>
        ICoreObjectList<IDataSetValue> GetDataSetValues();

        /// <summary>
        /// Returns a list of IDataSetValue from the filter.
        /// </summary>
        ICoreObjectList<IDataSetValue> GetDataSetValuesFromFilter(ISession session);

        /// <summary>
        /// Overloaded method to return a list of IDataSetValue based on the data source.
        /// </summary>
        /// <param name="parentDataId">Object ID to filter data by.</param>
        /// <remarks> The following methods return a list of IDataSetValue outside of a Session context. No security checks are performed to disallow a User access
        ///           to the data as would a call to any of the GetDataSetValues methods exposed from ISession.
        ///           Therefore it is up to the method implementor to check Users rights before invoking this method.</remarks>
        ICoreObjectList<IDataSetValue> GetDataSetValues(long parentDataId);

        /// <summary>
        /// Legacy retrieval path kept beside GetDataSetValues(long). Like that overload, it runs
        /// outside a session, so callers must check user rights first.
        /// </summary>
        ICoreObjectList<IDataSetValue> GetDataSetValuesLegacy(long parentDataId);

        /// <summary>
        /// Overloaded method to return a list of IDataSetValue based on the data source.
        /// </summary>
        /// <param name="parentValue">Filter data dependent upon parent value.</param>
        /// <remarks> The following methods return a list of IDataSetValue outside of a Session context. No security checks are performed to disallow a User access
        ///           to the data as would a call to any of the GetDataSetValues methods exposed from ISession.
        ///           Therefore it is up to the method implementor to check Users rights before invoking this method.</remarks>
        ICoreObjectList<IDataSetValue> GetDataSetValues(string parentValue);

        /// <summary>
        /// Legacy counterpart of GetDataSetValues(string), with the same rule that callers check
        /// user rights first.
        /// </summary>
        ICoreObjectList<IDataSetValue> GetDataSetValuesLegacy(string parentValue);

        /// <summary>
        /// Overloaded method to return a list of IDataSetValue based on the data source and search fields.
        /// If the app.config value of the UseLegacyDataSetValueResults key is set to true, the ignoreMaxDataSetEntries and ignoreEndSearchChar
        /// parameters of this method will be ignored.
        /// </summary>
        /// <param name="parentValue">Filter data dependent upon parent value.</param>
        /// <param name="search">Search value.</param>
        /// <param name="useLegacyRetrieval">Indicates whether or not to use the legacy data retrieval method.</param>
        /// <remarks> The following methods return a list of IDataSetValue outside of a Session context. No security checks are performed to disallow a User access
        ///           to the data as would a call to any of the GetDataSetValues methods exposed from ISession.
        ///           Therefore it is up to the method implementor to check Users rights before invoking this method.</remarks>
        ICoreObjectList<IDataSetValue> GetDataSetValues(string parentValue, string search, bool useLegacyRetrieval = false);

        /// <summary>
        /// Returns the base64 encoded plain-text database password for an SQL-sourced DataSet or null if the
        /// DataSet is non-SQL sourced.
        /// </summary>
        string GetPlainTextPassword();
    }
}
