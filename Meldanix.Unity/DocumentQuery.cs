using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Meldanix.Unity
{
	/// <summary>
	/// Represents a query object that allows building queries against the OnBase Document Database.
	/// </summary>
	public sealed class DocumentQuery : UnityObject
	{
		internal DocumentQuery(Application application)
			: base(application)
		{
		}

		#region "Public Methods"

		/// <summary>
		/// Add a Custom Query to the DocumentQuery.
		/// </summary>
		/// <remarks>
		/// While adding more than one Custom Query to the same DocumentQuery will not throw an Exception at the time of Adding, an Exception will be thrown from the
		/// ExecuteWorkListItemQuery, ExecuteCount, ExecuteQueryResults, and Execute methods if more than one Custom Query is added.
		/// </remarks>
		/// <param name="customQuery"><see cref="CustomQuery" /> to add to the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddCustomQuery(CustomQuery customQuery)
		{
			if(customQuery == null)
			{
				throw ArgumentExceptions.ObjectNull("customQuery");
			}
			CustomQueries.Add(new CustomQueryConstraint(customQuery));
			return this;
		}

		/// <summary>
		/// Adds a document date search range to the query.
		/// </summary>
		/// <param name="fromDate">The lower limit of the date range.</param>
		/// <param name="toDate">The upper limit of the date range.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddDateRange(DateTime fromDate, DateTime toDate)
		{
			DateRanges.Add(new DateRange(fromDate, toDate));
			return this;
		}

		/// <summary>
		/// Add a display column type to the DocumentQuery.
		/// </summary>
		/// <param name="type">An enum specifying the type of display column to add.</param>
		/// <note type="caution">
		/// <b>WARNING:</b> Adding display columns will retrieve additional data for each document requested.
		/// The performance of adding more than a handful of display columns may be affected by the Meldanix UnityÂ® Service.
		/// </note>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddDisplayColumn(DisplayColumnType type)
		{
			if(type == DisplayColumnType.Keyword)
			{
				// Keyword columns need a keyword type ID, so they are taken only through the
				// KeywordType overload.
				throw new InvalidOperationException("Keyword Display Columns must be added via AddDisplayColumn(KeywordType).");
			}
			// Rejects column types that do not apply to documents at the time of adding rather
			// than at execution.
			if(!DisplayColumn.IsValidDisplayColumnForDocument(type))
			{
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "DisplayColumnType type '{0}' is not valid for DocumentQuery", type));
			}
			DisplayFields.Add(new DisplayField(type));
			return this;
		}

		/// <summary>
		/// Add a keyword type display column to the DocumentQuery.
		/// </summary>
		/// <param name="keywordType">A <see cref="KeywordType"/> specifying the keyword type of the display column to add.</param>
		/// <note type="caution">
		/// <b>WARNING:</b> Adding display columns will retrieve additional data for each document requested.
		/// The performance of adding more than a handful of display columns may be affected by the Meldanix UnityÂ® Service.
		/// </note>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddDisplayColumn(KeywordType keywordType)
		{
			if(keywordType == null)
			{
				throw ArgumentExceptions.ObjectNull("keywordType");
			}
			DisplayFields.Add(new DisplayField(keywordType));
			return this;
		}

		/// <summary>
		/// Adds a document ID range to the query.
		/// </summary>
		/// <param name="startID">The lower limit of the Document ID range.</param>
		/// <param name="endID">The upper limit of the Document ID range.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddDocumentRange(long startID, long endID)
		{
			IDRange range = new IDRange(startID, endID);
			DocumentIdRanges.Add(range);

			return this;
		}

		/// <summary>
		/// Add a document type to the DocumentQuery.
		/// </summary>
		/// <param name="docType">A <see cref="DocumentType"/> that documents must have to appear in the query results.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddDocumentType(DocumentType docType)
		{
			if(docType == null)
			{
				throw ArgumentExceptions.ObjectNull("docType");
			}
			DocumentTypes.Add(docType);
			return this;
		}

		/// <summary>
		/// Add a document type group to the DocumentQuery.
		/// </summary>
		/// <param name="docTypeGroup"><see cref="DocumentTypeGroup"/> to add to the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddDocumentTypeGroup(DocumentTypeGroup docTypeGroup)
		{
			if(docTypeGroup == null)
			{
				throw ArgumentExceptions.ObjectNull("docTypeGroup");
			}
			DocumentTypeGroups.Add(docTypeGroup);
			return this;
		}

		/// <summary>
		/// Adds one keyword to the DocumentQuery.  All keywords in the query are
		/// combined with a group boolean operator.  For more complex boolean relationships,
		/// a <see cref="AddQueryKeywordRecord(QueryKeywordRecord)"/> object should be used.
		/// </summary>
		/// <param name="keyword">The <see cref="Keyword"/> to add to the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(Keyword keyword)
		{
			// Defaults to an equality match joined to the other keywords with AND.
			return AddKeyword(keyword, KeywordOperator.Equal, KeywordRelation.And);
		}

		/// <summary>
		/// Adds one keyword to the DocumentQuery, specifying the operator and relation. All keywords in the query are
		/// combined with a group boolean operator.  For more complex boolean relationships,
		/// a <see cref="AddQueryKeywordRecord(QueryKeywordRecord)"/> object should be used.
		/// </summary>
		/// <param name="keyword">The <see cref="Keyword"/> to add to the query.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(Keyword keyword, KeywordOperator op, KeywordRelation relation)
		{
			if(keyword == null)
			{
				throw ArgumentExceptions.ObjectNull("keyword");
			}
			QueryKeyword qk = new QueryKeyword(keyword, op, relation);
			Keywords.Add(qk);
			return this;
		}

		/// <summary>
		/// Adds one keyword with a string value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.AlphaNumeric"/>.
		/// </summary>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A string value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, string value)
		{
			// Throws if no keyword type has this ID; the keyword type's data type must accept the
			// value given.
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a decimal value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Currency"/>.
		/// </summary>
		/// <remarks>
		/// Search Currency Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A decimal value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, decimal value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a double value to the DocumentQuery. The keyword type's data type must be
		/// <see cref="KeywordDataType.Monetary"/> or <see cref="KeywordDataType.Float"/>.
		/// </summary>
		/// <remarks>
		///
		/// Search Monetary Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A double value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, double value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a datetime value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.DateTime"/> or <see cref="KeywordDataType.Date"/>.
		/// </summary>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A DateTime value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, DateTime value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a long value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Numeric"/>.
		/// </summary>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A long value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, long value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a string value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.AlphaNumeric"/>.
		/// </summary>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A string value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, string value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a decimal value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Currency"/>.
		/// </summary>
		/// <remarks>
		/// Search Currency Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A decimal value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, decimal value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a double value to the DocumentQuery. The keyword type's data type must be
		/// <see cref="KeywordDataType.Monetary"/> or <see cref="KeywordDataType.Float"/>.
		/// </summary>
		/// <remarks>
		///
		/// Search Monetary Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A double value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, double value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a datetime value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.DateTime"/> or <see cref="KeywordDataType.Date"/>.
		/// </summary>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A DateTime value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, DateTime value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a long value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Numeric"/>.
		/// </summary>
		/// <param name="keywordTypeID">A numeric identifier for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A long value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(long keywordTypeID, long value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a string value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.AlphaNumeric"/>.
		/// </summary>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A string value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, string value)
		{
			// Throws if the name is null or no keyword type has this name.
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a decimal value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Currency"/>.
		/// </summary>
		/// <remarks>
		/// Search Currency Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A decimal value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, decimal value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a double value to the DocumentQuery. The keyword type's data type must be
		/// <see cref="KeywordDataType.Monetary"/> or <see cref="KeywordDataType.Float"/>.
		/// </summary>
		/// <remarks>
		///
		/// Search Monetary Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A double value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, double value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a datetime value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.DateTime"/> or <see cref="KeywordDataType.Date"/>.
		/// </summary>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A DateTime value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, DateTime value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a long value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Numeric"/>.
		/// </summary>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A long value to assign to the <see cref="Keyword"/>.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, long value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds one keyword with a string value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.AlphaNumeric"/>.
		/// </summary>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A string value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, string value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a decimal value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Currency"/>.
		/// </summary>
		/// <remarks>
		/// Search Currency Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A decimal value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, decimal value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a double value to the DocumentQuery. The keyword type's data type must be
		/// <see cref="KeywordDataType.Monetary"/> or <see cref="KeywordDataType.Float"/>.
		/// </summary>
		/// <remarks>
		///
		/// Search Monetary Keywords as they are stored in OnBase's database, and not as they are displayed in the client.  For example:
		/// In Spain, OnBase considers a euro as using two decimal places. 1000 euros is stored as 100000.
		/// To find documents with 1000 euros, search for 100000.
		/// </remarks>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A double value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, double value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a datetime value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.DateTime"/> or <see cref="KeywordDataType.Date"/>.
		/// </summary>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A DateTime value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, DateTime value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one keyword with a long value to the DocumentQuery.  The keyword type's data type must be
		/// <see cref="KeywordDataType.Numeric"/>.
		/// </summary>
		/// <param name="keywordTypeName">A string name for the desired <see cref="KeywordType"/>.</param>
		/// <param name="value">A long value to assign to the <see cref="Keyword"/>.</param>
		/// <param name="op">The <see cref="KeywordOperator"/> to use on the keyword.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this keyword has with other keywords on the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddKeyword(string keywordTypeName, long value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds one note type to the DocumentQuery.
		/// </summary>
		/// <param name="noteType"><see cref="NoteType"/> that notes must have to appear in the results.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddNoteType(NoteType noteType)
		{
			if(noteType == null)
			{
				throw ArgumentExceptions.ObjectNull("noteType");
			}
			NoteTypes.Add(noteType);
			return this;
		}

		/// <summary>
		/// Adds a <see cref="QueryKeywordRecord"/> to the DocumentQuery.
		/// </summary>
		/// <param name="record">The <see cref="QueryKeywordRecord"/> to add to the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddQueryKeywordRecord(QueryKeywordRecord record)
		{
			// Records added without a relation are joined with AND.
			return AddQueryKeywordRecord(record, KeywordRelation.And);
		}

		/// <summary>
		/// Adds a <see cref="QueryKeywordRecord"/> to the DocumentQuery, specifying the boolean operator that should be applied.
		/// </summary>
		/// <param name="record">The <see cref="QueryKeywordRecord"/> to add to the query.</param>
		/// <param name="relation">The <see cref="KeywordRelation"/> this record should have to the rest of the keywords.</param>
		/// <returns><see cref="DocumentQuery"/> with the added search criterion.</returns>
		public DocumentQuery AddQueryKeywordRecord(QueryKeywordRecord record, KeywordRelation relation)
		{
			if(record == null)
			{
				throw ArgumentExceptions.ObjectNull("record");
			}
			// The relation is written onto the caller's record object itself, so adding the same
			// record twice with different relations leaves both entries with the last relation.
			record.Relation = relation;
			KeywordRecords.Add(record);
			return this;
		}

		/// <summary>
		/// Adds a sort field to the query.
		/// </summary>
		/// <remarks>
		/// While adding more than one sort field to the DocumentQuery will not throw an Exception at the time of Adding, an Exception will be thrown from the
		/// ExecuteWorkListItemQuery, ExecuteCount, ExecuteQueryResults, and Execute methods if more than one sort field is added.
		/// </remarks>
		/// <param name="attribute">The <see cref="SortAttribute"/> to sort by.</param>
		/// <param name="ascending">The <see cref="bool"/> to indicate whether we should sort ascending or descending</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddSort(SortAttribute attribute, bool ascending)
		{
			SortByFields.Add(new SortField(attribute, ascending));
			return this;
		}

		/// <summary>
		/// Adds a sort field to the query.
		/// </summary>
		/// <remarks>
		/// While adding more than one sort field to the DocumentQuery will not throw an Exception at the time of Adding, an Exception will be thrown from the
		/// ExecuteWorkListItemQuery, ExecuteCount, ExecuteQueryResults, and Execute methods if more than one sort field is added.
		/// </remarks>
		/// <param name="keywordType">The <see cref="KeywordType"/> to sort by.</param>
		/// <param name="ascending">The <see cref="bool"/> to indicate whether we should sort ascending or descending</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddSort(KeywordType keywordType, bool ascending)
		{
			if(keywordType == null)
			{
				throw ArgumentExceptions.ObjectNull("keywordType");
			}
			SortByFields.Add(new SortField(keywordType, ascending));
			return this;
		}

		/// <summary>
		/// Add a Full-Text search constraint to the query.  This will constrain the results of the document query
		/// to all documents that have a revision that has been indexed for full-text and matches the given search string.
		/// </summary>
		/// <remarks>
		/// While adding more than one full-text search constraint to the DocumentQuery will not throw an Exception at the time of Adding, an Exception will be thrown from the
		/// Execute, ExecuteCount, or ExecuteQueryResults methods if more than one full-text search constraint
		/// is added.
		/// </remarks>
		/// <param name="textSearchType">The <see cref="DocumentQuery.TextSearchType"/> to use for the query.  This
		/// determines which text search query language will be applied to the query.</param>
		/// <param name="textSearchString">The full text search query string to be used for the query.</param>
		/// <returns><see cref="DocumentQuery" /> with the added search criterion.</returns>
		public DocumentQuery AddTextSearchConstraint(DocumentQuery.TextSearchType textSearchType, string textSearchString)
		{
			if(String.IsNullOrEmpty(textSearchString))
			{
				throw ArgumentExceptions.StringNullOrEmpty("textSearchString", textSearchString);
			}
			// A second call replaces the earlier string and search type; only one full-text
			// constraint is kept per query.
			this.FullTextSearchString = textSearchString;
			// The search type is stored as its numeric enum value.
			this.SearchType = (long)textSearchType;
			return this;
		}

		/// <summary>
		/// Executes the query and populates a <see cref="DocumentList"/> with all documents in the database that match this DocumentQuery.
		/// </summary>
		/// <param name="maxDocuments">The maximum number of documents to retrieve. (Must be greater than or equal to 0)</param>
		/// <returns>A <see cref="DocumentList"/> containing document records matching this DocumentQuery.</returns>
		public DocumentList Execute(long maxDocuments)
		{
			return this.Application.CoreContext.DocumentServiceAccess.ExecuteDocumentQuery(this, maxDocuments, RetrievalOptions);
		}

		/// <summary>
		/// Executes the query and populates a <see cref="DocumentList"/> with all documents in the database that match this DocumentQuery.
		/// </summary>
		/// <param name="maxDocuments">The maximum number of documents to retrieve. (Must be greater than or equal to 0)</param>
		/// <param name="docRetrievalOptions">A <see cref="DocumentRetrievalOptions"/> object to specify additional parameters to apply to the document query.</param>
		/// <returns>A <see cref="DocumentList"/> containing document records matching this DocumentQuery.</returns>
		[Obsolete("Deprecated. Use the Execute(long maxDocuments) override in conjunction with the RetrievalOptions property.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DocumentList Execute(long maxDocuments, DocumentRetrievalOptions docRetrievalOptions)
		{
			// This overwrites RetrievalOptions on the query itself, so the options stay in effect
			// for later calls to Execute, ExecuteCount and ExecuteQueryResults.
			this.RetrievalOptions = docRetrievalOptions;
			return Execute(maxDocuments);
		}

		/// <summary>
		/// Executes the query and populates a long integer with the total number of documents that would be retrieved by the <see cref="Execute"/> method.
		/// </summary>
		/// <returns>A long integer representing the total number of documents in the database matching this query.</returns>
		public long ExecuteCount()
		{
			return Application.CoreContext.DocumentServiceAccess.ExecuteCountDocumentQuery(this);
		}

		/// <summary>
		/// Executes the query and returns a <see cref="QueryResult"/> object that can be used to iterate through the returned documents.
		/// This method does not cache the results of the query, meaning that if the first <see cref="QueryResult.GetDocumentPage(long)"/>
		/// call returns <i>N</i> documents when you have specified to retrieve more than N documents, the second
		/// call will re-execute the query and return up to N different documents from the head of the results.
		/// </summary>
		/// <param name="maxDocuments">The maximum number of documents to retrieve. (Must be greater than or equal to 0)</param>
		/// <returns>A <see cref="QueryResult"/> object allowing iteration over the results of the query.</returns>
		public QueryResult ExecuteQueryResults(long maxDocuments)
		{
			return ExecuteQueryResults(maxDocuments, true);
		}

		/// <summary>
		/// Executes the query and returns a <see cref="QueryResult"/> object that can be used to iterate through the returned documents.
		/// </summary>
		/// <param name="maxDocuments">The maximum number of documents to retrieve. (Must be greater than or equal to 0)</param>
		/// <param name="cacheQueryResults">
		/// True indicates that the query results will be cached such that multiple iterations of the result set
		/// are consistent. This option should only be specified as false when the potential result set will be very large and consistency is not required.
		/// </param>
		/// <returns>A <see cref="QueryResult"/> object allowing iteration over the results of the query.</returns>
		public QueryResult ExecuteQueryResults(long maxDocuments, bool cacheQueryResults)
		{
			long pageSize = maxDocuments;
			// Pages are capped at 100 documents; e.g. maxDocuments 250 gives pageSize 100 and a
			// total cap of 250, while maxDocuments 40 gives a single page size of 40.
			if(maxDocuments > 100)
			{
				pageSize = 100;
			}
			return Application.CoreContext.DocumentServiceAccess.ExecutePagedDocumentQuery(this, pageSize, maxDocuments, RetrievalOptions, cacheQueryResults);
		}
		#endregion

		#region  "Private Methods"

		internal static DocumentQuery FromXml(Application app, string inputXml)
		{
			DocumentRetrievalXmlParser parser = new DocumentRetrievalXmlParser(app, inputXml);
			return parser.GetQuery();
		}

		private static System.Xml.XmlElement CreateQueryCategoryElement(System.Xml.XmlDocument xmlDoc, string type)
		{
			System.Xml.XmlElement queryCategory = xmlDoc.CreateElement("QueryCategory");
			queryCategory.SetAttribute("NAME", type);
			return queryCategory;
		}

		private static System.Xml.XmlElement CreateQueryObjectElement(System.Xml.XmlDocument xmlDoc, long id)
		{
			System.Xml.XmlElement queryObject = xmlDoc.CreateElement("QueryObject");
			// IDs are formatted with the current culture.
			queryObject.SetAttribute("ID", Convert.ToString(id, CultureInfo.CurrentCulture));
			return queryObject;
		}

		private static System.Xml.XmlElement CreateSortAttributeElement(System.Xml.XmlDocument xmlDoc, string name)
		{
			System.Xml.XmlElement sortItem = xmlDoc.CreateElement("QuerySortItem");
			sortItem.SetAttribute("QuerySortType", "Attribute");
			sortItem.SetAttribute("NAME", name);
			return sortItem;
		}

		private static System.Xml.XmlElement CreateSortKeywordElement(System.Xml.XmlDocument xmlDoc, long id)
		{
			System.Xml.XmlElement sortItem = xmlDoc.CreateElement("QuerySortItem");
			sortItem.SetAttribute("QuerySortType", "Keyword");
			sortItem.SetAttribute("ID", Convert.ToString(id, CultureInfo.CurrentCulture));
			return sortItem;
		}

		private static string GetAttributeNameForDisplayColumnType(DisplayColumnType dct)
		{
			if(dct == DisplayColumnType.Keyword)
			{
				throw new InvalidOperationException("Keyword DisplayColumnTypes should use ID, not Name.");
			}

			switch(dct)
			{
				case DisplayColumnType.ArchivalDate:
					{
						return "datestored";
					}
				case DisplayColumnType.ArrivalTime:
					{
						return "arrivalTime";
					}
				case DisplayColumnType.AuthorID:
					{
						return "usernum";
					}
				case DisplayColumnType.AuthorName:
					{
						return "author";
					}
				case DisplayColumnType.Batch:
					{
						return "batchnum";
					}
				case DisplayColumnType.DocumentDate:
					{
						return "documentdate";
					}
				case DisplayColumnType.DocumentID:
					{
						return "documentid";
					}
				case DisplayColumnType.DocumentName:
					{
						return "name";
					}
				case DisplayColumnType.DocumentTypeGroup:
					{
						return "documenttypegroup";
					}
				case DisplayColumnType.DocumentTypeID:
					{
						return "documenttype";
					}
				case DisplayColumnType.DocumentTypeName:
					{
						return "documenttypename";
					}
				case DisplayColumnType.Institution:
					{
						return "institution";
					}
				case DisplayColumnType.NoteContents:
					{
						return "notecontents";
					}
				case DisplayColumnType.NoteCount:
					{
						return "notecount";
					}
				case DisplayColumnType.NoteTypeName:
					{
						return "notetypename";
					}
				case DisplayColumnType.RevisionCount:
					{
						return "revisionCount";
					}
				case DisplayColumnType.WorkflowQueue:
					{
						return "workflowQueue";
					}
				default:
					{
						// Unmapped display column types assert in debug builds and yield an empty
						// name in release builds.
						System.Diagnostics.Debug.Assert(false);
						return String.Empty;
					}
			}
		}

		private static string KeywordOperatorToString(KeywordOperator ko)
		{
			switch(ko)
			{
				case KeywordOperator.Equal:
					{
						return "=";
					}
				case KeywordOperator.GreaterThan:
					{
						return ">";
					}
				case KeywordOperator.GreaterThanEqual:
					{
						return ">=";
					}
				case KeywordOperator.LessThan:
					{
						return "<";
					}
				case KeywordOperator.LessThanEqual:
					{
						return "<=";
					}
				case KeywordOperator.Literal:
					{
						// Literal is written as a single quote in the OPERATOR attribute.
						return "'";
					}
				case KeywordOperator.NotEqual:
					{
						return "<>";
					}
				default:
					{
						// Unmapped operators assert in debug builds and yield an empty operator in
						// release builds.
						System.Diagnostics.Debug.Assert(false);
						return String.Empty;
					}
			}
		}

		private static string KeywordRelationToString(KeywordRelation kr)
		{
			switch(kr)
			{
				case KeywordRelation.And:
					{
						return "AND";
					}
				case KeywordRelation.Or:
					{
						return "OR";
					}
				case KeywordRelation.To:
					{
						return "TO";
					}
				default:
					{
						// Unmapped relations assert in debug builds and yield an empty connector
						// in release builds.
						System.Diagnostics.Debug.Assert(false);
						return string.Empty;
					}
			}
		}

		internal string GetXml()
		{
			// The resolver is cleared so building the document never resolves external resources.
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument { XmlResolver = null };
			System.Xml.XmlElement queryToken = xmlDoc.CreateElement("QueryToken");
			queryToken.SetAttribute("VERSION", "1.0");
			queryToken.SetAttribute("SOURCE", "DocumentQuery.GetXML()");
			xmlDoc.AppendChild(queryToken);
			System.Xml.XmlElement queryItem = xmlDoc.CreateElement("QueryItem");
			queryItem.SetAttribute("NAME", "Document");
			queryToken.AppendChild(queryItem);

			// These full-text checks run before anything else in the token is built, so GetXml
			// throws for any query that carries a full-text string, or a sort or display column
			// that is a full-text column, regardless of the other criteria.
			if(!String.IsNullOrEmpty(this.FullTextSearchString))
			{
				throw new InvalidOperationException("Full Text Queries are not supported by the Alt Document Select Control.");
			}
			if(this.SortByFields.Any(sf => DisplayColumn.IsFullTextDisplayColumn(sf.Attribute)))
			{
				throw new InvalidOperationException("Full Text Sort Columns are not supported by the Alt Document Select Control.");
			}
			if(this.DisplayFields.Any(df => DisplayColumn.IsFullTextDisplayColumn(df.Attribute)))
			{
				throw new InvalidOperationException("Full Text Display Columns are not supported by the Alt Document Select Control.");
			}

			//QueryCategories
			System.Xml.XmlElement queryCategories = xmlDoc.CreateElement("QueryCategories");
			queryToken.AppendChild(queryCategories);

			// Checked here, not when added, because AddCustomQuery accepts any number of custom
			// queries.
			if(this.CustomQueries.Count > 1)
			{
				throw new InvalidOperationException("No more than one custom query is allowed per document query.");
			}

			// With exactly one custom query its ID is the only object written under the
			// CustomQuery category.
			if(this.CustomQueries.Count == 1)
			{
				System.Xml.XmlElement queryCategory = CreateQueryCategoryElement(xmlDoc, "CustomQuery");
				queryCategories.AppendChild(queryCategory);

				System.Xml.XmlElement queryObject = CreateQueryObjectElement(xmlDoc, CustomQueries[0].ID);
				queryCategory.AppendChild(queryObject);
			}

			if(this.DocumentTypes.Count > 0)
			{
				System.Xml.XmlElement queryCategory = CreateQueryCategoryElement(xmlDoc, "DocumentType");
				queryCategories.AppendChild(queryCategory);

				foreach(DocumentType dt in this.DocumentTypes)
				{
					System.Xml.XmlElement queryObject = CreateQueryObjectElement(xmlDoc, dt.ID);
					queryCategory.AppendChild(queryObject);
				}
			}

			if(this.DocumentTypeGroups.Count > 0)
			{
				System.Xml.XmlElement queryCategory = CreateQueryCategoryElement(xmlDoc, "DocumentTypeGroup");
				queryCategories.AppendChild(queryCategory);

				foreach(DocumentTypeGroup dtg in this.DocumentTypeGroups)
				{
					System.Xml.XmlElement queryObject = CreateQueryObjectElement(xmlDoc, dtg.ID);
					queryCategory.AppendChild(queryObject);
				}
			}

			if(this.NoteTypes.Count > 0)
			{
				System.Xml.XmlElement queryCategory = CreateQueryCategoryElement(xmlDoc, "NoteType");
				queryCategories.AppendChild(queryCategory);

				foreach(NoteType nt in this.NoteTypes)
				{
					System.Xml.XmlElement queryObject = CreateQueryObjectElement(xmlDoc, nt.ID);
					queryCategory.AppendChild(queryObject);
				}
			}

			// The Server will reject a DocumentQuery that does not contain a QueryKeywords
			// element, so it is always included, even when there are no keywords in the query.
			System.Xml.XmlElement queryKeywords = xmlDoc.CreateElement("QueryKeywords");
			queryToken.AppendChild(queryKeywords);

			foreach(QueryKeyword qk in this.Keywords)
			{
				System.Xml.XmlElement queryKeyword = CreateQueryKeywordElement(xmlDoc, qk);

				queryKeywords.AppendChild(queryKeyword);
			}
			foreach(QueryKeywordRecord qkr in this.KeywordRecords)
			{
				// A record with no keywords is skipped rather than written as an empty
				// QueryRecord.
				if(qkr.Keywords.Count == 0)
				{
					continue;
				}

				System.Xml.XmlElement queryRecord = xmlDoc.CreateElement("QueryRecord");
				queryRecord.SetAttribute("ID", Convert.ToString(qkr.ID, CultureInfo.CurrentCulture));
				queryRecord.SetAttribute("CONNECTOR", KeywordRelationToString(qkr.Relation));

				foreach(QueryKeyword qk in qkr.Keywords)
				{
					System.Xml.XmlElement queryKeyword = CreateQueryKeywordElement(xmlDoc, qk);
					queryRecord.AppendChild(queryKeyword);
				}
				queryKeywords.AppendChild(queryRecord);
			}

			// The Server will reject queries without the QueryConstraints element.
			System.Xml.XmlElement queryConstraints = xmlDoc.CreateElement("QueryConstraints");
			queryToken.AppendChild(queryConstraints);

			// Only one document ID range fits in the token, written as an IDFrom and an IDTo
			// constraint.
			if(this.DocumentIdRanges.Count > 1)
			{
				throw new InvalidOperationException("Multiple Document Ranges are not supported by the Alt Document Select Control.");
			}
			if(this.DocumentIdRanges.Count == 1)
			{
				System.Xml.XmlElement constraint1 = xmlDoc.CreateElement("QueryConstraint");
				constraint1.SetAttribute("NAME", "IDFrom");
				constraint1.InnerText = System.Convert.ToString(this.DocumentIdRanges[0].FromID, CultureInfo.CurrentCulture);
				queryConstraints.AppendChild(constraint1);

				System.Xml.XmlElement constraint2 = xmlDoc.CreateElement("QueryConstraint");
				constraint2.SetAttribute("NAME", "IDTo");
				constraint2.InnerText = System.Convert.ToString(this.DocumentIdRanges[0].ToID, CultureInfo.CurrentCulture);
				queryConstraints.AppendChild(constraint2);
			}
			// Only one date range fits in the token, written as FromDate and ToDate constraints.
			if(this.DateRanges.Count > 1)
			{
				throw new InvalidOperationException("Multiple Date Ranges are not supported by the Alt Document Select Control.");
			}
			if(this.DateRanges.Count == 1)
			{
				// DateTime.MinValue and DateTime.MaxValue act as open ends: a range of MinValue to
				// a date writes only ToDate, and MinValue to MaxValue writes no date constraint at
				// all.
				if(this.DateRanges[0].From != DateTime.MinValue)
				{
					System.Xml.XmlElement constraint = xmlDoc.CreateElement("QueryConstraint");
					constraint.SetAttribute("NAME", "FromDate");
					// Dates are written as "yyyy-MM-dd HH:mm:ss", e.g. 2020-03-05 14:07:09; the
					// same pattern is used for date keyword values.
					constraint.InnerText = this.DateRanges[0].From.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
					queryConstraints.AppendChild(constraint);
				}
				if(this.DateRanges[0].To != DateTime.MaxValue)
				{
					System.Xml.XmlElement constraint = xmlDoc.CreateElement("QueryConstraint");
					constraint.SetAttribute("NAME", "ToDate");
					constraint.InnerText = this.DateRanges[0].To.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
					queryConstraints.AppendChild(constraint);
				}
			}
			// Distinct is added only when true; a false value writes no constraint.
			if(this.Distinct)
			{
				System.Xml.XmlElement constraint = xmlDoc.CreateElement("QueryConstraint");
				constraint.SetAttribute("NAME", "Distinct");
				constraint.InnerText = "TRUE";
				queryConstraints.AppendChild(constraint);
			}

			// The Server will reject queries without the QuerySortItems element.
			System.Xml.XmlElement querySortItems = xmlDoc.CreateElement("QuerySortItems");
			queryToken.AppendChild(querySortItems);

			foreach(SortField sf in this.SortByFields)
			{
				// Keyword sort items are written by ID and attribute sort items by name;
				// GetAttributeNameForDisplayColumnType throws for the Keyword type, so the
				// IsKeywordType check must come first.
				System.Xml.XmlElement sortItem = (sf.IsKeywordType ? CreateSortKeywordElement(xmlDoc, sf.KeywordTypeID) : CreateSortAttributeElement(xmlDoc, GetAttributeNameForDisplayColumnType(sf.Attribute)));
				string ascStr = (sf.Ascending ? "TRUE" : "FALSE");
				sortItem.SetAttribute("Ascending", ascStr);

				querySortItems.AppendChild(sortItem);
			}

			foreach(DisplayField df in this.DisplayFields)
			{
				// Display columns are written as QuerySortItem elements too, told apart from sort
				// fields only by DisplayOnly="TRUE" and by carrying no Ascending attribute; they
				// are appended after all real sort items.
				System.Xml.XmlElement sortItem = (df.IsKeywordType ? CreateSortKeywordElement(xmlDoc, df.KeywordTypeID) : CreateSortAttributeElement(xmlDoc, GetAttributeNameForDisplayColumnType(df.Attribute)));
				sortItem.SetAttribute("DisplayOnly", "TRUE");

				querySortItems.AppendChild(sortItem);
			}

			// The token is returned as a string; any failure while building it throws before
			// anything is returned.
			return xmlDoc.InnerXml;
		}

		private System.Xml.XmlElement CreateQueryKeywordElement(System.Xml.XmlDocument xmlDoc, QueryKeyword qk)
		{
			System.Xml.XmlElement queryKeyword = xmlDoc.CreateElement("QueryKeyword");
			queryKeyword.SetAttribute("ID", Convert.ToString(qk.ID, CultureInfo.CurrentCulture));
			queryKeyword.SetAttribute("OPERATOR", KeywordOperatorToString(qk.Operator));
			queryKeyword.SetAttribute("CONNECTOR", KeywordRelationToString(qk.Relation));

			if(qk.CurrencyFormat != null)
			{
				queryKeyword.SetAttribute("CURRENCYFORMAT", Convert.ToString(qk.CurrencyFormat.ID, CultureInfo.CurrentCulture));
			}
			// The keyword type is looked up again here by the keyword's ID so that date and
			// datetime keywords get the fixed date format instead of ToString; this throws if the
			// type is no longer found.
			KeywordType kwdType = GetKeywordType(qk.ID);
			if(kwdType.DataType == KeywordDataType.Date || kwdType.DataType == KeywordDataType.DateTime)
			{
				queryKeyword.InnerText = qk.DateTimeValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
			}
			else
			{
				queryKeyword.InnerText = qk.ToString();
			}

			return queryKeyword;
		}

		private KeywordType GetKeywordType(long keywordType)
		{
			// Lookup by ID; a missing type becomes an argument exception naming the ID that
			// failed.
			KeywordType kt = this.Application.Core.KeywordTypes.Find(keywordType);
			if(kt == null)
			{
				throw ArgumentExceptions.Custom("keywordType", string.Format(CultureInfo.CurrentCulture, "Unable to get keyword type due to an issue with {0} value: {1}", "keywordType", keywordType));
			}
			return kt;
		}

		private KeywordType GetKeywordType(string keywordType)
		{
			if(keywordType == null)
			{
				throw ArgumentExceptions.ObjectNull("keywordType");
			}
			// Lookup by name; a null name is rejected before the lookup and a missing type becomes
			// an argument exception naming the value.
			KeywordType kt = this.Application.Core.KeywordTypes.Find(keywordType);
			if(kt == null)
			{
				throw ArgumentExceptions.Custom("keywordType", "Unable to get keyword type due to an issue with keywordType value: " + keywordType);
			}
			return kt;
		}
		#endregion

		#region "Internal Classes"

		internal sealed class CustomQueryConstraint
		{
			public CustomQueryConstraint(CustomQuery cq)
			{
				// Only the ID of the custom query is kept, not the object.
				ID = cq.ID;
			}
			internal long ID
			{
				get;
			}
		}

		internal sealed class DateRange
		{
			public DateRange(DateTime from, DateTime to)
			{
				From = from;
				To = to;
			}
			internal DateTime From
			{
				get;
			}
			internal DateTime To
			{
				get;
			}
		}

		internal sealed class DisplayField
		{
			private readonly Int64 _attribute;

			public DisplayField(DisplayColumnType type)
			{
				// The attribute is stored as its integer value and cast back to DisplayColumnType
				// on read, so the enum value must round-trip unchanged.
				this._attribute = (int)type;
				// -1 marks "not a keyword column"; IsKeywordType relies on this sentinel, so a
				// real keyword type with ID -1 would be read as an attribute column.
				this.KeywordTypeID = -1;
			}

			public DisplayField(KeywordType kwdType)
			{
				// The attribute slot is unused for keyword columns; Attribute returns
				// DisplayColumnType.Keyword instead of reading this value.
				this._attribute = -1;
				this.KeywordTypeID = kwdType.ID;
			}

			internal DisplayColumnType Attribute
			{
				get
				{
					if(IsKeywordType)
					{
						return DisplayColumnType.Keyword;
					}
					return (DisplayColumnType)this._attribute;
				}
			}

			internal bool IsKeywordType
			{
				get
				{
					// A keyword type ID of -1 is the only thing separating attribute columns from
					// keyword columns, so any constructor must set it to -1 for attribute columns.
					return KeywordTypeID != -1;
				}
			}

			internal long KeywordTypeID
			{
				get;
			}
		}

		internal sealed class IDRange
		{
			public IDRange(long from, long to)
			{
				FromID = from;
				ToID = to;
			}

			internal long FromID
			{
				get;
			}

			internal long ToID
			{
				get;
			}
		}

		internal sealed class SortField
		{
			private readonly Int64 _attribute;

			public SortField(SortAttribute attribute, bool ascending)
			{
				// Sort attributes are stored as their integer value and read back as a
				// DisplayColumnType, so GetXml maps them through
				// GetAttributeNameForDisplayColumnType; a SortAttribute value with no matching
				// DisplayColumnType case in that switch yields an empty attribute name in the
				// query token.
				this._attribute = (int)attribute;
				this.KeywordTypeID = -1;
				this.Ascending = ascending;
			}
			public SortField(KeywordType kwdType, bool ascending)
			{
				this._attribute = -1;
				this.KeywordTypeID = kwdType.ID;
				this.Ascending = ascending;
			}

			internal bool Ascending
			{
				get;
			}

			internal DisplayColumnType Attribute
			{
				get
				{
					if(IsKeywordType)
					{
						return DisplayColumnType.Keyword;
					}
					return (DisplayColumnType)this._attribute;
				}
			}

			internal bool IsKeywordType
			{
				get
				{
					// Same sentinel rule as DisplayField: -1 means the field sorts by an
					// attribute, any other value means it sorts by that keyword type ID.
					return KeywordTypeID != -1;
				}
			}

			internal long KeywordTypeID
			{
				get;
			}
		}
		#endregion

		#region "Internal Fields"

		internal string FullTextSearchString
		{
			get; set;
		}

		/// <summary>
		/// Each criterion list starts empty so GetXml and the Add methods can use them without null
		/// checks.
		/// </summary>
		internal List<CustomQueryConstraint> CustomQueries { get; set; } = new List<CustomQueryConstraint>();
		internal List<DateRange> DateRanges { get; set; } = new List<DateRange>();
		internal List<DisplayField> DisplayFields { get; set; } = new List<DisplayField>();
		internal List<IDRange> DocumentIdRanges { get; set; } = new List<IDRange>();
		internal DocumentTypeGroupList DocumentTypeGroups { get; set; } = new DocumentTypeGroupList();
		internal DocumentTypeList DocumentTypes { get; set; } = new DocumentTypeList();
		internal List<QueryKeywordRecord> KeywordRecords { get; set; } = new List<QueryKeywordRecord>();
		internal List<QueryKeyword> Keywords { get; set; } = new List<QueryKeyword>();
		internal NoteTypeList NoteTypes { get; set; } = new NoteTypeList();
		internal List<SortField> SortByFields { get; set; } = new List<SortField>();
		internal long SearchType { get; private set; }
		/// <summary>
		/// Determines whether distinct query methods should be used.
		/// </summary>
		/// <remarks>
		/// The Distinct values are reset with each query execution.  They are NOT persisted in any way across
		/// query executions.
		/// </remarks>
		public bool Distinct { get; set; }

		/// <summary>
		/// Retrieval options
		/// </summary>
		/// <remarks>
		/// Allows changing the behavior of the document query for retrieving document revisions and additional ways to sort the documents retrieved.
		/// </remarks>
		/// <see cref="DocumentRetrievalOptions"/>
		public DocumentRetrievalOptions RetrievalOptions { get; set; }
		#endregion

		/// <summary>
		/// The type of text search to use for a full-text query.
		/// </summary>
		public enum TextSearchType
		{
			/// <summary>
			/// No text search string is included in this query.
			/// </summary>
			None = 0,

			/// <summary>
			/// The string is an Autonomy query.
			/// </summary>
			IDOLFullTextSearch = 1,

			/// <summary>
			/// The string is a Lucene query.
			/// </summary>
			OnBaseFullTextSearch = 2
		}

		/// <summary>
		/// The attribute of a document by which to sort query results.
		/// </summary>
		public enum SortAttribute
		{
			/// <summary>
			/// Sorts by the Document ID of the documents.
			/// </summary>
			DocumentID = 1,

			/// <summary>
			/// Sorts by the Document Name of the documents.
			/// </summary>
			DocumentName = 2,

			/// <summary>
			/// Sorts by the Document Type ID of the documents.
			/// </summary>
			DocumentType = 3,

			/// <summary>
			/// Sorts by the Document Date of the documents.
			/// </summary>
			DocumentDate = 4,

			/// <summary>
			/// Sorts by the Archival Date of the documents.
			/// </summary>
			ArchivalDate = 5,

			/// <summary>
			/// Sorts by the Institution ID of the documents.
			/// </summary>
			Institution = 6,

			/// <summary>
			/// Sorts by the Author ID of the documents.
			/// </summary>
			AuthorID = 7,

			/// <summary>
			/// Sorts by the Batch ID of the documents.
			/// </summary>
			Batch = 8,

			/// <summary>
			/// Sorts by the Revision Count of the documents.
			/// </summary>
			RevisionCount = 9,

			/// <summary>
			/// Sorts by the Document Type Group ID of the documents.
			/// </summary>
			DocumentTypeGroup = 10,

			/// <summary>
			/// Sorts by the Document Type Name of the documents.
			/// </summary>
			DocumentTypeName = 11,

			/// <summary>
			/// Sorts by the Author Name of the documents.
			/// </summary>
			AuthorName = 12,

			/// <summary>
			/// Sorts by the Note Contents of the documents.
			/// </summary>
			NoteContents = 13,

			/// <summary>
			/// Sorts by the Note Count of the documents.
			/// </summary>
			NoteCount = 14,

			/// <summary>
			/// Sorts by the Note Type Name of the documents.
			/// </summary>
			NoteTypeName = 15,

			/// <summary>
			/// Sorts by the name of the workflow queue the documents are currently in.
			/// </summary>
			WorkflowQueue = 16,

			/// <summary>
			/// Sorts by the time documents are stored into the database.
			/// </summary>
			ArrivalTime = 18
		}
	}
}
