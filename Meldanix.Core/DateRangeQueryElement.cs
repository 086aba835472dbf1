/*
 * Builds WHERE conditions that restrict documents or folders to one or more date ranges, depending
 * on the DateRangeQueryType chosen at construction. GetWhereClause first writes a group of ranges
 * for each qualifying keyword record type alias in the description. It then always writes a group
 * against the item or folder table, joining the groups with AND through a shared added flag. The
 * dates are inlined as SQL literals formatted for the data source, not bound as parameters.
 * Equality and hashing depend on the query type and on the order of the ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.Data.Legacy;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Common.Core.Keywords;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// This class is returned by the QueryGenerator.CreateDateRangeQuery
    /// method and is not meant to be implemented or directly called by the API user. 
	/// Truncated for SDK documentation purposes.
    /// </summary>
	internal class DateRangeQueryElement : CustomQueryElementBase, IEquatable<DateRangeQueryElement>
	{
        /// <summary>
        /// Document is 1 and Folder follows as 2. The type picks the table aliases and, for the
        /// main table, the date column.
        /// </summary>
        internal enum DateRangeQueryType : long { Document = 1, Folder };

        // Member Variables
        string _dataSourceName;
        /// <summary>
        /// Callers fill this list directly through DateRanges. An empty list makes GetWhereClause
        /// write nothing and return false.
        /// </summary>
        List<DateRange> _dateRanges = new List<DateRange>(4);
        DateRangeQueryType _dateRangeQueryType = DateRangeQueryType.Document;

        internal DateRangeQueryElement(string dataSourceName, DateRangeQueryType drqt)
		{
            _dateRangeQueryType = drqt;
			_dataSourceName = dataSourceName;
		}

        internal List<DateRange> DateRanges { get { return _dateRanges; } }

        #region System.ICloneable Members

        public override object Clone()
        {
            // Only the list is new; it holds the same entries, so adding or removing ranges on the
            // clone leaves this element unchanged.
            DateRangeQueryElement arSet = MemberwiseClone() as DateRangeQueryElement;
            arSet._dateRanges = new List<DateRange>();
            arSet._dateRanges.AddRange(this._dateRanges);
            return arSet;
        }

        #endregion

		#region QueryElement implementation

        public override string TableName
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			return false;
		}

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			if (_dateRanges.Count == 0)
				return false;

			bool added = false;

            //Get the applicable keyword tables
            string keywordTablePrefix = "kg";
            //If we are querying folders, use the folder keyword mapping table
            if (_dateRangeQueryType == DateRangeQueryType.Folder)
                keywordTablePrefix = "fkg";
            if (desc.KeywordRecordTypes.Count > 0)
			{
                Dictionary<long, long> keywordRecordTypeTracker = new Dictionary<long, long>();
				foreach (KeywordRecordType krt in desc.KeywordRecordTypes)
				{
                    // Only record types with a positive ID and IncludeDate set get a date
                    // condition.
                    if (krt.ID > 0 && krt.IncludeDate)
					{
                        long aliasNumber = 0;
                        long val = 0;
                        // The tracker counts how often each record type ID has been seen and uses
                        // that count as the alias suffix. For example, IDs 5, 5, 7 with prefix kg
                        // yield kg5_0, kg5_1 and kg7_0.
                        if (keywordRecordTypeTracker.TryGetValue(krt.ID, out val))
                        {
                            val++;
                            aliasNumber = val;
                            //Reset number
                            keywordRecordTypeTracker.Remove(krt.ID);
                            keywordRecordTypeTracker.Add(krt.ID, val);
                        }
                        else
                        {
                            aliasNumber = 0;
                            keywordRecordTypeTracker.Add(krt.ID, 0);
                        }
                        String krtAlias = keywordTablePrefix + krt.ID.ToString() + "_" + aliasNumber.ToString();
                        // Ranges are written for an alias only when queryState.CanAddAlias returns
                        // false for it; other aliases are skipped.
                        if (!queryState.CanAddAlias(krtAlias))
						{
                            writeRanges(krtAlias, true, queryState.Builder, ref added);
						}
					}
				}
			}

            //This case is for document date ranges or folder modified date ranges
            string tableName = "itd";
            if (_dateRangeQueryType == DateRangeQueryType.Folder)
                tableName = "ft";
            // This group is written in every case, so with a non-empty range list the method
            // always returns true.
            writeRanges(tableName, false, queryState.Builder, ref added);

			return added;
		}

		private void writeRanges(string tableName, bool keywordTable, StringBuilder clauseBuilder, ref bool added)
		{
			// Each call writes one parenthesised group, prefixed with AND when an earlier group
			// exists. Keyword tables keep the item date column even in folder mode; only the main
			// table switches to the folder column.
			if (added)
                clauseBuilder.Append(" AND ((");
			else
                clauseBuilder.Append("((");

            //Use correct database columns for itemdate in Keyword Record Type Date ranges
            String queryColumnName = (string)itemdata.Columns.ITEMDATE;
            //For Folders the column name is lastmodifieddatetime
            if (!keywordTable && _dateRangeQueryType == DateRangeQueryType.Folder)
                queryColumnName = (string)folder.Columns.DATEMODIFIED;    

			bool first = true;
			foreach (DateRange range in _dateRanges)
			{
                if (first)
                    first = false;
				else
                    clauseBuilder.Append(") OR (");
                DatabaseProperties dbProperties = OnBaseDatabase.GetOnBaseDatabaseProperties(this._dataSourceName);
                // Start is moved to midnight and end to 23:59:59.997, whatever times the inputs
                // held. A range from the 3rd to the 5th therefore covers all of the 5th.
                DateTime start = new DateTime(range.Start.Year, range.Start.Month, range.Start.Day, 0, 0, 0, 0);
                DateTime end = new DateTime(range.End.Year, range.End.Month, range.End.Day, 23, 59, 59, 997);
				// DateTime.MinValue as start and DateTime.MaxValue as end mark open sides. Two
				// bounded sides give BETWEEN, and an open end gives >= start. Every other case
				// gives <= end, including a range open on both sides.
				if (range.Start.Ticks != DateTime.MinValue.Ticks && range.End.Ticks != DateTime.MaxValue.Ticks)
				{
					clauseBuilder.AppendFormat("{2}.{3} BETWEEN {0} AND {1}",DBUtils.GetSQLValue(dbProperties, start), DBUtils.GetSQLValue(dbProperties, end), tableName, queryColumnName);
				}
				else if(range.Start.Ticks != DateTime.MinValue.Ticks)
				{
                    clauseBuilder.AppendFormat("{1}.{2} >= {0}", DBUtils.GetSQLValue(dbProperties, start), tableName, queryColumnName);
				}
				else
				{
                    clauseBuilder.AppendFormat("{1}.{2} <= {0}", DBUtils.GetSQLValue(dbProperties, end), tableName, queryColumnName);
				}
			}
			// Closes the last range and the group, so two ranges come out as "((a) OR (b))".
			clauseBuilder.Append("))");
			added = true;
		}

		#endregion

		#region Object hashing and equality

		public override int GetHashCode()
		{
			int hash = 0;
			int shift = 1;
            // The multiplier grows by 29 per value, so swapping two ranges changes the hash,
            // matching the order-sensitive Equals.
            hash ^= _dateRangeQueryType.GetHashCode() * shift;
            shift *= 29;
			foreach (DateRange range in _dateRanges)
			{
				hash ^= range.Start.GetHashCode() * shift;
				shift *= 29;
				hash ^= range.End.GetHashCode() * shift;
				shift *= 29;
			}
			return hash;
		}

		public override bool Equals(object obj)
		{
			return Equals<DateRangeQueryElement>(obj, this);
		}

		/// <summary>
		/// The query types must match, then both elements must hold the same ranges in the same
		/// order.
		/// </summary>
		public bool Equals(DateRangeQueryElement other)
		{
            if (this._dateRangeQueryType != other._dateRangeQueryType)
                return false;

            if (this._dateRanges.Count != other._dateRanges.Count)
                return false;

			for (int i = 0; i < this._dateRanges.Count; i++)
			{
				DateRange range = this._dateRanges[i];
				DateRange otherRange = other._dateRanges[i];
				if (range.Start != otherRange.Start || range.End != otherRange.End)
					return false;
			}
			return true;
		}

		#endregion
    }
}
