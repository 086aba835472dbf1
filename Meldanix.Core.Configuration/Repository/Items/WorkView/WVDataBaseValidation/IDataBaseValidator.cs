using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Meldanix;

using System.Threading;
using Meldanix.Data.Legacy;
using System.Globalization;
using Meldanix.Data;
using Meldanix.Common.Core;
using Meldanix.WorkView;
using Schema = FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation
{
    /// <summary>
    /// Represents an abstraction for validators that will validate for errors in database.
    /// </summary>
    public abstract class IDataBaseValidator : DataAccessBase, IDisposable
    {
        /// <summary>
        /// Session against which the validations will be done.
        /// </summary>
        protected Session _session;

        /// <summary>
        /// Table and column names cannot be passed as query parameters, so they are spliced into
        /// the SQL text; this pattern admits only a letter or underscore followed by letters,
        /// digits or underscores, e.g. "rm_class1" passes and "dranerel.x" or "a b" fails.
        /// </summary>
        private static readonly Regex _identifierPattern = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        #region Public Members
        /// <summary>
        /// A function to run validation routine for the database with the choice to generate report and fix the errors found the database.
        /// </summary>
        /// <param name="applicationID">Application ID against which the validations will be done.</param>
        /// <param name="generateReport">A flag indicating if the report needs to be generated.</param>
        public abstract Tuple<long, bool> ValidateDataBaseConsistency(long applicationID, bool generateReport, CancellationToken cancellation);

        /// <summary>
        /// A function to run validation routine for the database with the choice to generate report and fix the errors found the database.
        /// </summary>
        /// <param name="applicationID">Application ID against which the validations will be done.</param>
        public abstract Tuple<long, bool> FixDataBaseInConsistencies(long applicationID, CancellationToken cancellation);

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor function to asssign the datasource for the validator.
        /// </summary>
        /// <param name="datasource">Datasource against which the validations will be done.</param>
        public IDataBaseValidator(string datasource)
          : base(datasource)
        {
        }

        /// <summary>
        /// Constructor function to asssign the session for the validator.
        /// </summary>
        /// <param name="session">Session against which the validations will be done.</param>
        public IDataBaseValidator(Session session)
          : base(session.DataSourceName)
        {
            // Kept for derived validators; the constructor taking only a data source leaves this
            // null.
            _session = session;
        }
        #endregion

        #region Protected Members

        //Gets the count of the number of rows in a column
        protected Int64 GetColumnDataCount(string tableName, string columnName)
        {
            // The table name is checked before anything else so that no transaction is opened for
            // a name that would be rejected.
            VerifyIdentifier(tableName, nameof(tableName));
            Int64 dataCount = 0;
            using (TransactionScope scope = ObtainTransactionScope())
            {
                DatabaseProvider dbProvider = Database.Properties.DatabaseProvider;
                CompiledOperation compiledQuery = null;
                string queryString=string.Empty;
                // An empty or null column name means count(*), which counts every row; a named
                // column uses count(column), which skips rows where that column is null.
                if (StringUtils.IsNullOrEmpty(columnName))
                {
                    queryString = string.Format(CultureInfo.InvariantCulture, " select count(*) from dranerel.{0}", tableName);
                }
                else
                {
                    // The column is checked only here because the count(*) branch places no column
                    // name in the query.
                    VerifyIdentifier(columnName, nameof(columnName));
                    queryString = string.Format(CultureInfo.InvariantCulture, " select count({0}) from dranerel.{1}", columnName, tableName);
                }

                compiledQuery = new CompiledOperation(queryString, Array.Empty<ParameterInfo>());

                if (compiledQuery != null)
                {
                    // The query returns a single row, so the first value is read and the loop
                    // stops; if no row comes back the count stays 0.
                    using (var reader = NewDataOperation().ExecuteReader(compiledQuery))
                    {
                        while (reader.Read())
                        {
                            dataCount = Convert.ToInt64(reader.GetValue(0));
                            break;
                        }
                    }
                }
                // The scope is committed even though the query only reads, so the transaction ends
                // as completed rather than being rolled back on dispose.
                scope.Commit();
            }
            return dataCount;
        }

        //Get count of number of rows in a table
        protected Int64 GetTableDataCount(string tableName)
        {
            // Passing an empty column name selects the count(*) form.
            return GetColumnDataCount(tableName, string.Empty);
        }

        //Only plain identifiers may be placed into the query text
        private static void VerifyIdentifier(string name, string paramName)
        {
            // A null name is rejected here as well, since IsMatch would throw on null.
            if (name == null || !_identifierPattern.IsMatch(name))
            {
                throw new ArgumentException("Invalid database identifier.", paramName);
            }
        }

        /// <summary>
        /// Built once and shared by all instances; the single Value placeholder is filled with the
        /// class ID at each execution.
        /// </summary>
        static Meldanix.Data.StaticQuery.IQuery _allAttributesOfAClass =
                Meldanix.Data.StaticQuery.Select.
                    From<Schema.rmattribute>().
                    LeftOuterJoin<Schema.rmclassattributes>().
                        On.Column(Schema.rmclassattributes.Columns.ATTRIBUTEID).Equals.Column(Schema.rmattribute.Columns.ATTRIBUTEID).
                    LeftOuterJoin<Schema.rmclass>().
                        On.Column(Schema.rmclass.Columns.CLASSID).Equals.Column(Schema.rmclassattributes.Columns.CLASSID).
                    Where.
                        Column(Schema.rmclass.Columns.CLASSID).Equals.
                        Value.
                    EndQuery;

        /// <summary>
        /// Gets all WV attributes for class.
        /// </summary>
        /// <param name="classID">The class identifier.</param>
        internal Meldanix.WorkView.IAttribute[] GetAllWVAttributesForClass(long classID)
        {
            var dataOperation = NewDataOperation();
            List<IAttribute> foundAttributes = new List<IAttribute>();
            // Each result row is turned into an attribute bound to this validator's data source.
            foreach (var result in _allAttributesOfAClass.ExecuteList(dataOperation, classID))
            {
                Schema.rmattribute aDataObject = result.GetDataObject<Schema.rmattribute>();
                foundAttributes.Add(new Meldanix.WorkView.Core.Attribute(DataSourceName, aDataObject, Common.Core.ServiceProvider.GetRequiredService<IDataObjectHelper>()));
            }
            return foundAttributes.ToArray();
        }

        #endregion

        #region IDisposable Support
        private bool disposed;
        /// <summary>
        /// Marks the validator as disposed.
        /// </summary>
        /// <param name="disposing">
        /// Dispose the managed resources
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are ignored, so Dispose may be called more than once.
            if (disposed)
                return;

            disposed = true;
        }

        /// <summary>
        /// Releases the validator by calling the function 'Dispose'.
        /// </summary>
        public void Dispose()
        {
            // Call the clean-up members.
            Dispose(true);
            // Stops the finalizer from running again after an explicit Dispose.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes the current instance of the object
        /// </summary>
        ~IDataBaseValidator()
        {
            // Passes false because managed objects may already be finalized when this runs.
            Dispose(false);
        }
        #endregion
    }
}
