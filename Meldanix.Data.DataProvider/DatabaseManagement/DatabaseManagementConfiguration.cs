namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// The DatabaseManagement configuration properties used when interacting with a database
    /// or schema.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class exists strictly for use internally in the data provider infrastructure,
    /// not by normal application code.
    /// </para>
    /// <para>
    /// Note that when deriving a custom configuration object, it's important to always provide
    /// the required configuration objects otherwise SQL construction and execution will fail -
    /// especially for Unicode and Use64BitIntegers.  Failure to provide these values will
    /// typically surface as exceptions coming out of calls to ExecutionCoontext.GenerateQuery
    /// </para>
    /// </remarks>
    /// <seealso cref="DatabaseContext.GenerateQuery{T}(System.Linq.Expressions.Expression{System.Func{T, bool}})"/>
    public sealed class DatabaseManagementConfiguration
    {
        /// <summary>
        /// When true, the database establishes an assumption that there is support for
        /// a 64-bit column type that has long (e.g. Int64 in .NET) values.  When false,
        /// these columns are assumed to only have 32-bit support and things like long
        /// Itemnums will not be supported.
        /// </summary>
        /// <remarks>
        /// In terms of OnBase, this value is the same as enabling the keytable12 flag.
        /// </remarks>
        public bool Use64BitIntegers { get; internal set; }

        /// <summary>
        /// When true, the database model presumes support for Unicode for strings.
        /// When false, strings are stored in 8-bit text.
        /// </summary>
        /// <remarks>
        /// In Oracle, this will invoke setting nvarchar separately - this property value
        /// does not directly set an Oracle character set of NAT or ZWT - the database administrator
        /// should have already configured the correct character set when the database was originally
        /// created.
        /// </remarks>
        public bool UseUnicode { get; internal set; }

        /// <summary>
        /// True if assuming this model is based on an actual OnBase database.  When false,
        /// it's assumed the database is a vanilla database.
        /// </summary>
        public bool IsOnBaseDatabase { get; internal set; }

        /// <summary>
        /// Supports operations where a value should be defaulted from a sequence in the database.
        /// The exact behavior of this may vary amongst database vendors.
        /// </summary>
        public IIdentityCache IdentityCache { get; internal set; }

        /// <summary>
        /// The name of the database to perform all of the database management operations on.
        /// </summary>
        public string DatabaseName { get; internal set; }
    }
}
