/*
 * Restricts a generated query to items whose itemdate falls on one calendar day. It adds no table
 * or join of its own: GetFromClause writes nothing and returns false. GetWhereClause compares the
 * primary element's itemdate against the start and end of the stored date's day. Both bounds are
 * formatted for the database behind the given data source name.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Keywords;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
    /// <summary>
    /// Custom query element for the document date.
    /// </summary>
    internal class DocumentDateQueryElement : CustomQueryElementBase, IEquatable<DocumentDateQueryElement>
    {
        private string _dataSourceName;
        private DateTime _documentDate;

        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        /// <param name="docdate">Document date.</param>
        public DocumentDateQueryElement(string dataSourceName, DateTime docdate)
        {
            Workflow.Shared.Guard.DoNotVerify(dataSourceName);
            this._documentDate = docdate;
            this._dataSourceName = dataSourceName;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // A shallow copy is enough because the fields are a string and a DateTime, neither of
            // which can be changed in place.
            return this.MemberwiseClone();
        }

        #region Overrides

        /// <inheritdoc />
        public override string Alias
        {
            get { return string.Empty; }
        }

        /// <inheritdoc />
        public override string TableName
        {
            get { return string.Empty; }
        }

        /// <inheritdoc />
        public override bool JoinToPrimary
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Workflow.Shared.Guard.DoNotVerify(queryState);
            Workflow.Shared.Guard.DoNotVerify(desc);

            // Nothing is appended here; the filter only needs a column of the primary element.
            return false;
        }

        /// <inheritdoc />
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Workflow.Shared.Guard.DoNotVerify(queryState);
            Workflow.Shared.Guard.DoNotVerify(desc);

            // The database properties of the data source decide how DBUtils renders the two
            // DateTime bounds as SQL literals.
            DatabaseProperties dbInfo = OnBaseDatabase.GetOnBaseDatabaseProperties(this._dataSourceName);
            // The time of day is dropped. A stored value of 14:30 yields the bounds 00:00:00.000
            // and 23:59:59.997 of that same day, and both comparisons are inclusive.
            var standardBegin = new DateTime(this._documentDate.Year, this._documentDate.Month, this._documentDate.Day, 0, 0, 0, 0);
            var standardEnd = new DateTime(this._documentDate.Year, this._documentDate.Month, this._documentDate.Day, 23, 59, 59, 997);

            queryState.Builder.AppendFormat("{0}.itemdate >= {1} AND {0}.itemdate <= {2}",
                                         this.PrimaryElement.Alias,
                                         DBUtils.GetSQLValue(dbInfo, standardBegin),
                                         DBUtils.GetSQLValue(dbInfo, standardEnd));
            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashing and equality use the full stored DateTime, time included. Two elements for
            // the same day but different times are therefore not equal, even though they write the
            // same SQL.
            return this._documentDate.GetHashCode();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            Workflow.Shared.Guard.DoNotVerify(obj);
            return Equals<DocumentDateQueryElement>(obj, this);
        }

        /// <inheritdoc />
        public bool Equals(DocumentDateQueryElement other)
        {
            Workflow.Shared.Guard.DoNotVerify(other);
            return this._documentDate == other._documentDate;
        }
        #endregion
    }
}
