/*
 * Builds SQL text for WorkView object lookups: IDs and class IDs of objects with a given active
 * status, distinct attribute values from a class's instance table, and a select over an ODBC
 * external table. The first two methods collect text and positional parameters in the nested
 * ObjectOperationBuilder and return a CompiledOperation. The ODBC method returns only the
 * builder's text, with every key written as a literal. External objects are addressed by negative
 * IDs, so the ODBC select negates both the key column it returns and each requested ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{

    /// <summary>
    /// Each method creates its own ObjectOperationBuilder, so no text or parameters carry over from
    /// one call to the next.
    /// </summary>
    internal class ObjectQueryBuilder : IObjectQueryBuilder
    {
        #region Variables

        private Hashtable _rmMemoH = new Hashtable();
        private Hashtable _rmTextH = new Hashtable();
        private Hashtable _rmFormattedTextH = new Hashtable();

        #endregion

        #region Constructors

        public ObjectQueryBuilder()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Selects OBJECTID and CLASSID from rmobject where activestatus equals 1. The result can
        /// be narrowed by creator, by an ID list, and by a creation date later than the given date.
        /// Placeholders are positional, so parameters must be added in the order their ? marks
        /// appear in the text.
        /// </summary>
        public CompiledOperation GetInactiveObjectsForUser(string userID, string inList, bool constrainByDate, DateTime date)
        {
            var builder = new ObjectOperationBuilder();

            builder.Append("Select ")
                .Append(rmobject.Columns.OBJECTID).Append(", ")
                .Append(rmobject.Columns.CLASSID);

            builder.Append(" from dranerel.rmobject");
            builder.Append(" where activestatus = ?");

            // The creator is written into the SQL text rather than bound: quotes are escaped
            // first, then the value is wrapped in single quotes.
            if (userID.IsNotNullOrEmpty())
            {
                builder.Append(" and ");
                builder.Append(rmobject.Columns.RMCREATEDBY);
                builder.Append(" = ");
                builder.Append("'");
                builder.Append(WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(userID));
                builder.Append("'");
            }

            // inList is inserted verbatim between parentheses, so it must already be a
            // comma-separated list of IDs such as 12,15,20. A null or empty list adds no filter.
            if (inList.IsNotNullOrEmpty())
            {
                builder.Append(" and ");
                builder.Append(rmobject.Columns.OBJECTID);
                builder.Append(" in ");
                builder.Append("(");
                builder.Append(inList);
                builder.Append(")");
            }

            // Both branches add the activestatus value 1 first, because its ? comes before the
            // date's ?. Adding the date first would bind it to activestatus.
            if (constrainByDate)
            {
                builder.Append(" and ");
                builder.Append(rmobject.Columns.CREATEDDATE);
                builder.Append(" > ?");

                builder.AddParamInteger(1L);
                builder.AddParamDate(date);
            }
            else
            {
                builder.AddParamInteger(1L);
            }

            return builder.CreateOperation();
        }

        /// <summary>
        /// Returns the distinct values of distinctAttribute from the class's instance table, for
        /// rows with activestatus 0 whose whereAttribute column holds one of the given object IDs.
        /// For example, class ID 607472 reads from rmobjectinstance607472.
        /// </summary>
        public CompiledOperation GetAssociatedObjects(
            IClass wvClass,
            IAttribute distinctAttribute,
            IAttribute whereAttribute,
            IEnumerable<IObject> inClauseObjects)
        {
            // An empty sequence is rejected because it would produce 'in ()', which is not valid
            // SQL. inClauseObjects is enumerated twice: once here and once in the loop.
            Guard.VerifyArgumentNotFalse(inClauseObjects.Any(), "inClauseObjects", "inClauseObjects must have at least one item");
            var builder = new ObjectOperationBuilder();

            builder.Append("Select distinct ").Append(distinctAttribute.ColumnName);
            builder.Append(" from dranerel.rmobjectinstance").Append(wvClass.ID);
            builder.Append(" where activestatus = ?").AddParamInteger(0L);

            builder.Append(" and ").Append(whereAttribute.ColumnName);
            builder.Append(" in (");

            var sep = ",";
            // Each ID is written followed by a comma, and the last comma is then cut by shortening
            // the StringBuilder. IDs 5 and 7 therefore give 'in (5,7)'.
            foreach (var currObj in inClauseObjects)
            {
                builder.Append(currObj.ID);
                builder.Append(sep);
            }

            builder.Builder.Length -= sep.Length;
            builder.Append(")");

            return builder.CreateOperation();
        }

        /// <summary>
        /// Gets the select odbc external objects string with aliases of the columns
        /// </summary>
        /// <param name="iwvClass"></param>
        /// <param name="objectIds"></param>
        /// <returns></returns>
        internal string GetSelectOdbcExternalObjects(IClass iwvClass, HashSet<long> objectIds, bool setADummyObjectID = false)
        {
            // An empty set is rejected before any work, because the where clause below needs at
            // least one key.
            if (objectIds.Count == 0)
            {
                throw new Exception("Object ID list is empty");
            }
            StringBuilder sb = new StringBuilder(200);
            string keyColumnName = string.Empty;

            var database = DatabaseFactory.CreateExternalDatabase(iwvClass.ODBCSourceName, iwvClass.ODBCUserName,
                iwvClass.NormalizedODBCPassword);
            DatabaseProvider eDP = database.Properties.DatabaseProvider;

            // Every attribute becomes ',inst.<column> as "<alias>"'; the leading comma works
            // because the '_1' column is always written first. Names that need escaping are
            // escaped. An attribute with IndexType above zero marks the key column, and if several
            // do, the last one wins.
            foreach (Attribute iwva in iwvClass.Attributes)
            {
                string extColumnName = iwva.ExtColumnName;

                if (WorkViewUtilities.DBIdentifierShouldBeEscaped(extColumnName))
                {
                    extColumnName = WorkViewUtilities.EscapeDBNameParts(extColumnName);
                }

                if (iwva.IndexType > 0L)
                {
                    keyColumnName = extColumnName;
                }

                sb.AppendFormat(",inst.{0} as \"{1}\"", extColumnName, iwva.Alias);
            }

            // Without a key column neither the ID column nor the where clause can be written, so
            // the method throws.
            if (keyColumnName.Length == 0)
            {
                throw new Exception("External table PRIMARY KEY not configured");
            }

            var opBuilder = new ObjectOperationBuilder();
            // setADummyObjectID writes the constant 0 as '_1'. Otherwise '_1' is the negated key,
            // so key 42 comes back as object ID -42.
            if (setADummyObjectID)
            {
                opBuilder.Append(@"select 0 as ""_1""");
            }
            else
            {
                opBuilder.Append("select 0-inst.").Append(keyColumnName).Append(" as \"_1\"");
            }
            opBuilder.Append(sb.ToString());
            opBuilder.Append(" from ").Append(iwvClass.ExtTableName).Append(" inst");
            // The enumerator is advanced once to reach the first ID, which exists because the set
            // is non-empty. Each ID is negated back to its key: {-3, -8} gives 'in (3,8)' and a
            // single -3 gives '= 3'.
            var keysEnumerator = objectIds.GetEnumerator();
            keysEnumerator.MoveNext();
            if (objectIds.Count == 1)
            { 
                opBuilder.Append(" where inst.").Append(keyColumnName).Append(" = ").Append(0 - keysEnumerator.Current);
            }
            else
            {
                opBuilder.Append(" where inst.").Append(keyColumnName).Append(" in (").Append(0 - keysEnumerator.Current);
                while (keysEnumerator.MoveNext())
                {
                    opBuilder.Append(",").Append(0 - keysEnumerator.Current);
                }
                opBuilder.Append(")");
            }

            // Only the text is returned; no parameters were added, since every value is a literal.
            return opBuilder.ToString();
        }
        #endregion

        #region Helper Classes
        /// <summary>
        /// Pairs a Join with its JoinWhereClause so both can be handed back together.
        /// </summary>
        public class GetSelectObjectResult
        {
            public Join Join { get; set; }
            public JoinWhereClause JoinWhereClause { get; set; }
        }

        /// <summary>
        /// Collects SQL text in Builder and positional parameters in _parameters. Parameters must
        /// be added in the same order as the ? placeholders they bind. The Append overloads return
        /// the builder so calls can be chained.
        /// </summary>
        private class ObjectOperationBuilder
        {
            private List<ParameterInfo> _parameters = new List<ParameterInfo>();
            internal StringBuilder Builder = new StringBuilder(200);

            /// <summary>
            /// Each AddParam method binds a null value as DBNull.Value while keeping the same data
            /// type, so callers can pass nullable values directly. The length argument is 0 for
            /// every numeric and date type.
            /// </summary>
            internal void AddParamDecimal(decimal? value)
            {
                if (value.HasValue)
                {
                    _parameters.Add(new ParameterInfo(DataType.DECIMAL, 0L, value.Value));
                }
                else
                {
                    _parameters.Add(new ParameterInfo(DataType.DECIMAL, 0L, DBNull.Value));
                }
            }

            internal void AddParamDate(DateTime? value)
            {
                if (value.HasValue)
                {
                    _parameters.Add(new ParameterInfo(DataType.DATETIME, 0L, value.Value));
                }
                else
                {
                    _parameters.Add(new ParameterInfo(DataType.DATETIME, 0L, DBNull.Value));
                }
            }

            internal void AddParamFloat(double? value)
            {
                if (value.HasValue)
                {
                    _parameters.Add(new ParameterInfo(DataType.DOUBLE, 0L, value.Value));
                }
                else
                {
                    _parameters.Add(new ParameterInfo(DataType.DOUBLE, 0L, DBNull.Value));
                }
            }

            internal void AddParamInteger(long? value)
            {
                if (value.HasValue)
                {
                    _parameters.Add(new ParameterInfo(DataType.INTEGER, 0L, value.Value));
                }
                else
                {
                    _parameters.Add(new ParameterInfo(DataType.INTEGER, 0L, DBNull.Value));
                }
            }

            /// <summary>
            /// Booleans are bound as one-character strings from NormalizeBooleanLiteral, not as a
            /// boolean type.
            /// </summary>
            internal void AddParamBoolean(bool? value)
            {
                if (value.HasValue)
                {
                    _parameters.Add(new ParameterInfo(DataType.STRING, 1L, WorkViewUtility.NormalizeBooleanLiteral(value.Value)));
                }
                else
                {
                    _parameters.Add(new ParameterInfo(DataType.STRING, 1L, DBNull.Value));
                }
            }

            /// <summary>
            /// The length passed on is the attribute's DataLen only for Alpha attributes; for every
            /// other type it is 0.
            /// </summary>
            internal void AddParamString(string value, IAttribute attribute)
            {
                var nCharLength = 0L;
                if (attribute.Type == AttributeType.Alpha)
                {
                    nCharLength = attribute.DataLen;
                }

                if (value != null)
                {
                    _parameters.Add(new ParameterInfo(DataType.STRING, nCharLength, value));
                }
                else
                {
                    _parameters.Add(new ParameterInfo(DataType.STRING, nCharLength, DBNull.Value));
                }
            }
            internal ObjectOperationBuilder Append(string val)
            {
                Builder.Append(val);
                return this;
            }

            internal ObjectOperationBuilder Append(long val)
            {
                Builder.Append(val);
                return this;
            }

            internal ObjectOperationBuilder Append(char val)
            {
                Builder.Append(val);
                return this;
            }

            /// <summary>
            /// Wraps the collected text and parameter list in a CompiledOperation.
            /// </summary>
            internal CompiledOperation CreateOperation()
            {
                return new CompiledOperation(Builder, _parameters);
            }

            /// <summary>
            /// Returns the text alone, without any parameters that were added.
            /// </summary>
            public override string ToString()
            {
                return Builder.ToString();
            }
        }
        #endregion
    }
}
