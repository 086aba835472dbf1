namespace Meldanix.Unity
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Represents a record containing set of keywords to be used as a search constraint.
    /// </summary>
    /// <seealso cref="Meldanix.Unity.KeywordRecordType"/>
    /// <seealso cref="Meldanix.Unity.KeywordType"/>
    /// <seealso cref="Meldanix.Unity.Keyword"/>
    public sealed class QueryKeywordRecord : UnityObject
    {
        /// <summary>
        /// The KeywordRecordType that defines the keyword types that can be applied to this object.
        /// </summary>
        public KeywordRecordType KeywordRecordType
        {
            // Resolved from ID on every read rather than cached, so it reflects the current
            // contents of the core's KeywordRecordTypes.
            get { return Application.Core.KeywordRecordTypes.Find(ID); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal long ID { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<QueryKeyword> Keywords { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal KeywordRelation Relation { get; set; }

        /// <summary>
        /// Only the record type's ID is stored. Relation starts at the enum's default value until
        /// set.
        /// </summary>
        internal QueryKeywordRecord(Application application, KeywordRecordType recordType)
            : base(application)
        {
            this.ID = recordType.ID;
            Keywords = new List<QueryKeyword>();
        }

        /// <summary>
        /// Seeds the record from an existing keyword list. Each keyword is cloned, so later changes
        /// to the source list do not reach this record. Every entry uses Equal and And.
        /// </summary>
        internal QueryKeywordRecord(Application application, KeywordRecordType recordType, KeywordList keywords)
            : base(application)
        {
            ID = recordType.ID;
            Keywords = new List<QueryKeyword>();
            foreach (Keyword k in keywords)
            {
                // `as Keyword` gives null if Clone returns another type.
                Keywords.Add(new QueryKeyword(k.Clone() as Keyword, KeywordOperator.Equal, KeywordRelation.And));
            }
        }

        /// <summary>
        /// Adds a keyword to the constraint record using the specified criteria.
        /// </summary>
        /// <param name="keyword">The <see cref="Meldanix.Unity.Keyword"/> to be added to the record.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        /// <example>
        /// This example takes a <see cref="Meldanix.Unity.Keyword"/> and
        /// applies it to this query record. This is equivalent to creating
        /// a record of type AND EQ where the EQ operator is applied to the
        /// specified keyword.
        ///
        /// <code source="..\Unity_Examples\Retrieval\SearchForDocumentsUsingQueryKeywordRecord_Ex.cs" lang="cs" />
        /// </example>
        public QueryKeywordRecord AddKeyword(Keyword keyword)
        {
            // Shorthand for Equal and And.
            return AddKeyword(keyword, KeywordOperator.Equal, KeywordRelation.And);
        }

        /// <summary>
        /// Adds a keyword to the query with the equal constraint using the specified relation.
        /// </summary>
        /// <param name="keyword">The keyword to add to the constraints.</param>
        /// <param name="relation">The relation to apply to the constraint.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        /// <example>
        /// The following example demonstrates creating a query keyword
        /// record on an invoice and then creating a string keyword against
        /// both the InvoiceNumber and InvoiceDate keyword types.  These two
        /// keywords are then added to the defined keyword record with the
        /// containing relation of a logical OR.  This keyword record is
        /// then associated with the document query using a standard
        /// <see cref="Meldanix.Unity.KeywordRelation.And"/>.
        ///
        /// <code source="..\Unity_Examples\Retrieval\SearchForDocumentsUsingMultipleQueryKeywordRecords_Ex.cs" lang="cs" />
        /// </example>
        public QueryKeywordRecord AddKeyword(Keyword keyword, KeywordRelation relation)
        {
            // Operator fixed to Equal.
            return AddKeyword(keyword, KeywordOperator.Equal, relation);
        }

        /// <summary>
        /// Adds a keyword to the query using the specified operator.
        /// </summary>
        /// <param name="keyword">The keyword to add to the constraints.</param>
        /// <param name="op">The operator to apply to the keyword constraint.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        /// <remarks>
        /// It is assumed that all keywords have a relationship of
        /// <see cref="Meldanix.Unity.KeywordRelation.And"/>.
        /// </remarks>
        /// <example>
        /// This example takes a string <see cref="Meldanix.Unity.Keyword"/>,
        /// applies it to a
        /// <see cref="Meldanix.Unity.KeywordOperator.GreaterThan"/> operator,
        /// and applies this constraint to the entire query.
        ///
        /// <code source="..\Unity_Examples\Retrieval\SearchForDocumentsUsingKeywordWithDifferentOperator_Ex.cs" lang="cs" />
        /// </example>
        public QueryKeywordRecord AddKeyword(Keyword keyword, KeywordOperator op)
        {
            // Relation fixed to And.
            return AddKeyword(keyword, op, KeywordRelation.And);
        }

        /// <summary>
        /// Adds a keyword to the query using the specified operator and relationship.
        /// </summary>
        /// <param name="keyword">The keyword to add to the constraints.</param>
        /// <param name="op">The operator to apply to the keyword constraint.</param>
        /// <param name="relation">The relation to apply to the constraint.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        /// <seealso cref="Meldanix.Unity.KeywordRelation"/>
        /// <seealso cref="Meldanix.Unity.KeywordOperator"/>
        public QueryKeywordRecord AddKeyword(Keyword keyword, KeywordOperator op, KeywordRelation relation)
        {
            // Every overload funnels into this method, so this check and the type check below
            // guard all of them.
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull("keyword");
            }

            // Rejects keywords whose type is not part of this record's type. KeywordRecordType is
            // looked up again here on every call.
            if (KeywordRecordType.KeywordTypes.Find(keyword.KeywordType.ID) == null)
            {
                throw new InvalidOperationException("The keyword type is invalid for this record type.");
            }

            // Keywords are appended in call order. Duplicates are not detected, so adding the same
            // keyword twice stores two entries.
            QueryKeyword searchKeyword = new QueryKeyword(keyword, op, relation);
            Keywords.Add(searchKeyword);

            return this;
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.String"/>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, string value)
        {
            // The ID and name overloads resolve the type only within this record's keyword types.
            // An unknown type throws before any keyword is created, and the created keyword then
            // goes through the same checks as a caller-supplied one.
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.Decimal"/>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, decimal value)
        {
            // The value's type must suit the keyword type's data type. Whether a mismatch is
            // rejected is decided by CreateKeyword.
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.Double"/>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, double value)
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.DateTime"/>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, DateTime value)
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.Int64"/>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        /// <example>
        /// Once we have <see cref="Meldanix.Unity.KeywordType">keyword types</see>
        /// and <see cref="Meldanix.Unity.KeywordRecordType">keyword record types</see>
        /// for our document, we can start building our search.  In this example,
        /// we want to discover all of the objects with InvoiceID of 3000 and
        /// Amount of $2,301.00.  Since we are searching on one document type,
        /// we can get the <see cref="Meldanix.Unity.KeywordType">keyword types</see>
        /// and <see cref="Meldanix.Unity.KeywordRecordType">keyword record types</see>
        /// by name: "Invoice_ID", "Invoice_Amount", and "Invoice_Details" (notice
        /// how the record type name is Invoice_<b>Details</b> - .
        ///
        /// <code source="..\Unity_Examples\Retrieval\SearchForDocumentsUsingQueryKeywordRecord_Ex.cs" lang="cs" />
        /// </example>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, long value)
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.String"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, string value, KeywordOperator op, KeywordRelation relation)
        {
            // Same as the two-argument form, but with the caller's operator and relation instead
            // of Equal and And.
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.Decimal"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, decimal value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.Double"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, double value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.DateTime"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, DateTime value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type ID and the specified creation value of type <see cref="System.Int64"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeID">The ID for the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(long keywordTypeID, long value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and specified creation value of type <see cref="System.String"/>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, string value)
        {
            // A null name throws from GetKeywordType before any lookup.
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.Decimal"/>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, decimal value)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.Double"/>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, double value)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.DateTime"/>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, DateTime value)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.Int64"/>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, long value)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and specified creation value of type <see cref="System.String"/>, <see cref="Meldanix.Unity.KeywordOperator">operator</see>, and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, string value, KeywordOperator op, KeywordRelation relation)
        {
            // Name-based overloads behave like their ID-based counterparts. Only the type lookup
            // differs.
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.Decimal"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, decimal value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.Double"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, double value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.DateTime"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, DateTime value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// Adds a keyword constraint to the query using the supplied keyword type name and the specified creation value of type <see cref="System.Int64"/> with a specific <see cref="Meldanix.Unity.KeywordOperator">operator</see> and <see cref="Meldanix.Unity.KeywordRelation">relation</see>.
        /// </summary>
        /// <param name="keywordTypeName">The name of the keyword type to use for the keyword creation.</param>
        /// <param name="value">The value of the keyword to use during keyword creation.</param>
        /// <param name="op">The keyword constraint operator.</param>
        /// <param name="relation">The keyword constraint relation.</param>
        /// <returns>This <see cref="Meldanix.Unity.QueryKeywordRecord"/> object.</returns>
        public QueryKeywordRecord AddKeyword(string keywordTypeName, long value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
        }

        /// <summary>
        /// The lookup is limited to this record's keyword types, so a type that exists in the core
        /// but not in this record still throws.
        /// </summary>
        private KeywordType GetKeywordType(long keywordType)
        {
            KeywordType keywordTypeObj = this.KeywordRecordType.KeywordTypes.Find(keywordType);
            if (keywordTypeObj == null)
            {
                // The message carries the rejected ID so the caller can see which value failed.
                string nameOrValue =
                    string.Format("Unable to get keyword type due to an issue with {0} value: {1}", "keywordType", keywordType);
                throw ArgumentExceptions.Custom("keywordType", nameOrValue);
            }

            return keywordTypeObj;
        }

        /// <summary>
        /// Null is rejected explicitly so that Find is never called with a null name.
        /// </summary>
        private KeywordType GetKeywordType(string keywordType)
        {
            if (keywordType == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordType");
            }

            KeywordType keywordTypeObj = this.KeywordRecordType.KeywordTypes.Find(keywordType);
            if (keywordTypeObj == null)
            {
                string nameOrValue =
                    "Unable to get keyword type due to an issue with keywordType value: " + keywordType;
                throw ArgumentExceptions.Custom("keywordType", nameOrValue);
            }

            return keywordTypeObj;
        }
    }
}
