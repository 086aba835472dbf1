using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
    /// <summary>
    /// Enables the provided date's day to be used as a filter during a query against the OnBase documents database
    /// </summary>
    internal class StoredDateQueryElement : CustomQueryElementBase, IEquatable<StoredDateQueryElement>
    {
        private readonly string _dataSourceName;
        private readonly DateTime _documentStoredDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredDateQueryElement" /> class.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource against which the query will execute.</param>
        /// <param name="docdate">Document stored date to filter the results.</param>
        public StoredDateQueryElement(string dataSourceName, DateTime docdate)
        {
            Guard.DoNotVerify(dataSourceName);

            _documentStoredDate = docdate;
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Gets the table alias.
        /// </summary>
        /// <value>The table alias.</value>
        public override string Alias
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether to join to the primary element.
        /// </summary>
        public override bool JoinToPrimary
        {
            get { return false; }
        }

        /// <summary>
        /// Creates a copy of this query element.
        /// </summary>
        /// <returns>A shallow copy of this <see cref="CustomQueryElementBase" />.</returns>
        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Get the set of FROM clauses applicable to this element.
        /// </summary>
        /// <param name="queryState">The current state of the query.</param>
        /// <param name="desc">The definition of the current query.</param>
        /// <returns>Returns true if any FROM clauses were added to the database, false otherwise.</returns>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            return false;
        }

        /// <summary>
        /// Get the set of WHERE clauses applicable to the current element.
        /// </summary>
        /// <param name="queryState">The current state of the query.</param>
        /// <param name="desc">The definition of the current query.</param>
        /// <returns>Returns true if any WHERE clauses were added to the database, false otherwise.</returns>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            var dbProps = OnBaseDatabase.GetOnBaseDatabaseProperties(_dataSourceName);
            // Example: a stored date of 2020-05-03 14:20 gives a range from 2020-05-03
            // 00:00:00.000 to 23:59:59.997. The time of day in the input is ignored.
            var storedDateStart = new DateTime(_documentStoredDate.Year,
                _documentStoredDate.Month, _documentStoredDate.Day,
                0, 0, 0, 0); // Give day's beginning.
            // The range ends at .997 and not .999, so that database types with about 3 ms
            // precision do not round the bound up to the next midnight and pull in the next day.
            var storedDateEnd = new DateTime(_documentStoredDate.Year,
                _documentStoredDate.Month, _documentStoredDate.Day,
                23, 59, 59, 997); // Give day's end. Avoid midnigth new-day type conversion problems.
            // Only a WHERE fragment is added, against the primary element's alias. GetFromClause
            // adds no table, and Alias and TableName are empty.
            queryState.Builder.AppendFormat(
                "{0}.datestored >= {1} AND {0}.datestored <= {2}",
                PrimaryElement.Alias,
                DBUtils.GetSQLValue(dbProps, storedDateStart),
                DBUtils.GetSQLValue(dbProps, storedDateEnd));

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="StoredDateQueryElement" />.</returns>
        public override int GetHashCode()
        {
            // Equality and hashing use only the full stored date, including its time. Elements
            // from two times on the same day are unequal even though they filter the same day.
            return _documentStoredDate.GetHashCode();
        }

        /// <summary>
        /// Provides an equality comparison against another object.
        /// </summary>
        /// <param name="obj">An object to test for equality.</param>
        /// <returns>True if the objects are considered equal, false if they are not.</returns>
        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);
            return obj is StoredDateQueryElement && Equals((StoredDateQueryElement)obj);
        }

        /// <summary>
        /// Provides an equality comparison against another StoredDateQueryElement.
        /// </summary>
        /// <param name="other">another StoredDateQueryElement to test for equality.</param>
        /// <returns>True if the objects are considered equal, false if they are not.</returns>
        public bool Equals(StoredDateQueryElement other)
        {
            Guard.DoNotVerify(other);
            // A null other argument throws NullReferenceException here.
            return _documentStoredDate == other._documentStoredDate;
        }
    }
}
