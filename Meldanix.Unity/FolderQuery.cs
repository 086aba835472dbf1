using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
	/// <summary>
	/// A query that allows specifying certain search parameters to locate folders in Content Server.
	/// </summary>
	public sealed class FolderQuery : UnityObject
	{
		/// <summary>
		/// Each criteria list starts empty; an empty list puts no limit of that kind on the query.
		/// </summary>
		internal List<DateRange> DateRanges { get; set; } = new List<DateRange>();
		/// <summary>
		/// Built with the parameterless constructor, so this list has no application attached.
		/// </summary>
		internal FolderTypeList FolderTypes { get; set; } = new FolderTypeList();
		internal List<IDRange> IDRanges { get; set; } = new List<IDRange>();
		internal List<QueryKeywordRecord> KeywordRecords { get; set; } = new List<QueryKeywordRecord>();
		internal List<QueryKeyword> Keywords { get; set; } = new List<QueryKeyword>();

		internal FolderQuery(Application application)
			: base(application) { }

		/// <summary>
		/// Adds a folder creation date range that will be used to limit the folders returned by this FolderQuery.
		/// <para>If more than one span is added to a query, they are treated as being union together.</para>
		/// </summary>
		/// <param name="fromDate"></param>
		/// <param name="toDate"></param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddDateRange(DateTime fromDate, DateTime toDate)
		{
			DateRanges.Add(new DateRange(fromDate, toDate));
			return this;
		}

		/// <summary>
		/// Adds a folder ID range that will be used to limit the folders returned by FolderQuery.Execute.
		/// <para>If more than one span is added to a query, they are treated as being union together.</para>
		/// </summary>
		/// <param name="startID">the start ID for the ID range to search</param>
		/// <param name="endID">the end ID for the ID range to search</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddFolderRange(long startID, long endID)
		{
			var range = new IDRange(startID, endID);
			IDRanges.Add(range);
			return this;
		}

		/// <summary>
		/// Adds a folder type that will be used to limit the folders returned by FolderQuery.Execute
		/// </summary>
		/// <param name="folderType"></param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddFolderType(FolderType folderType)
		{
			FolderTypes.Add(folderType);
			return this;
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an exception
		/// </summary>
		/// <param name="keyword"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(Keyword keyword)
		{
			// Equal and And are the defaults used by all the overloads without an operator.
			return AddKeyword(keyword, KeywordOperator.Equal, KeywordRelation.And);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The Keyword constructed from value does NOT exist in the system, it can be added to documents as ad-hoc keywords.
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// </summary>
		/// <param name="keyword"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(Keyword keyword, KeywordOperator op, KeywordRelation relation)
		{
			// A null keyword is rejected before anything is added, so the query is left as it was.
			if (keyword == null)
				throw ArgumentExceptions.ObjectNull("keyword");

			var newKwQuery = new QueryKeyword(keyword, op, relation);
			Keywords.Add(newKwQuery);
			return this;
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(long keywordTypeID, string value)
		{
			// GetKeywordType throws when the type is not found, so no keyword is created for an
			// unknown ID.
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(long keywordTypeID, decimal value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(long keywordTypeID, double value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(long keywordTypeID, DateTime value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(long keywordTypeID, long value)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(long keywordTypeID, string value, KeywordOperator op, KeywordRelation relation)
		{
			// The value is turned into a keyword by the keyword type, which decides how a string
			// fits its data type.
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type. Otherwise it is treated as a string keyword.
		public FolderQuery AddKeyword(long keywordTypeID, decimal value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(long keywordTypeID, double value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(long keywordTypeID, DateTime value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type IDs are used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeID"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(long keywordTypeID, long value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(string keywordTypeName, string value)
		{
			// Name lookups go through the string overload of GetKeywordType, which also rejects a
			// null name.
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(string keywordTypeName, decimal value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(string keywordTypeName, double value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(string keywordTypeName, DateTime value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// The constraint of keyword == value is used. If nothing is set, this method will throw an ArgumentExceptions.Custom exception if the keyword type cannot be found.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddKeyword(string keywordTypeName, long value)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(string keywordTypeName, string value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type. Otherwise it is treated as a string keyword.
		public FolderQuery AddKeyword(string keywordTypeName, decimal value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(string keywordTypeName, double value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(string keywordTypeName, DateTime value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword constraint to this query.
		/// <para>Keywords added to a query are combined at the top level using the AND operator.</para>
		/// The keyword type name is used to create a new Keyword to search for, using the provided value and the current DataType of the keyword type.
		/// </summary>
		/// <param name="keywordTypeName"> The keyword type to create the keyword off.</param>
		/// <param name="value"> the keyword to search for.</param>
		/// <param name="op"> The operator for the conditional statement. (i.e. =, <>, less than, etc.)</param>
		/// <param name="relation">The relationship to the keyword. This is used when combining keywords</param>
		/// <returns>this FolderQuery object</returns>
		/// If nothing is set for operator or relation, the Equal and And operators are used respectively.
		/// If the operator is set to type string and the keyword type data type is date, double, long, or numeric, the string is concreted to the type associated with the keyword type.
		public FolderQuery AddKeyword(string keywordTypeName, long value, KeywordOperator op, KeywordRelation relation)
		{
			return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value), op, relation);
		}

		/// <summary>
		/// Adds a keyword record constraint to this query
		/// <para>A folder matches if it contains at least one record of this query</para>
		/// <para>Keyword records added to a query are combined at the groupLevel level using the AND operator.</para>
		/// </summary>
		/// <param name="record"></param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddQueryKeywordRecord(QueryKeywordRecord record)
		{
			return AddQueryKeywordRecord(record, KeywordRelation.And);
		}

		/// <summary>
		/// Adds a keyword record constraint to this query
		/// <para>A folder matches if it contains at least one record of this query</para>
		/// <para>Keyword records added to a query are combined at the groupLevel level with the given relation</para>
		/// </summary>
		/// <param name="record"></param>
		/// <param name="relation"></param>
		/// <returns>this FolderQuery object</returns>
		public FolderQuery AddQueryKeywordRecord(QueryKeywordRecord record, KeywordRelation relation)
		{
			if (record == null)
			{
				throw ArgumentExceptions.ObjectNull("record");
			}
			// The caller's record is changed in place rather than copied.
			record.Relation = relation;
			this.KeywordRecords.Add(record);
			return this;
		}

		/// <summary>
		/// Executes the query and returns a FolderList of Folder objects.
		/// </summary>
		/// <param name="maxFolders">the maximum number of folders to return</param>
		/// <param name="options">the options which parts of the folder to load</param>
		/// <returns>a list of folder objects</returns>
		public FolderList Execute(long maxFolders, FolderRetrievalOptions options)
		{
			// The whole query object goes to the service; only the LoadKeywords flag is taken from
			// options.
			return this.Application.CoreContext.FolderServiceAccess.ExecuteFolderQuery(this, maxFolders, (options & FolderRetrievalOptions.LoadKeywords) == FolderRetrievalOptions.LoadKeywords);
		}

		/// <summary>
		/// Executes the query and returns a FolderList of Folder objects.
		/// </summary>
		/// <param name="maxFolders">the maximum number of folders to return</param>
		/// <returns>a list of folder objects</returns>
		/// Uses FolderRetrievalOptions.None for the retrieval options
		public FolderList Execute(long maxFolders)
		{
			// Folders come back without keywords, which load later on first access to
			// KeywordRecords.
			return Execute(maxFolders, FolderRetrievalOptions.None);
		}

		/// <summary>
		/// Gets the KeywordType object for the given keyword type ID
		/// </summary>
		/// <param name="keywordType">The keyword type we want to get</param>
		/// <returns>The resolved KeywordType object</returns>
		private KeywordType GetKeywordType(long keywordType)
		{
			var type = this.Application.Core.KeywordTypes.Find(keywordType);
			if (type == null)
				throw ArgumentExceptions.Custom("keywordType", string.Format("Unable to get keyword type due to an issue with {0} value: {1}", "keywordType", keywordType));
			return type;
		}

		/// <summary>
		/// Gets the KeywordType object for the given keyword type name
		/// </summary>
		/// <param name="keywordType">The keyword type we want to get</param>
		/// <returns>The resolved KeywordType object</returns>
		private KeywordType GetKeywordType(string keywordType)
		{
			// Checked before lookup so a null name gives a null argument error rather than a
			// not-found error.
			if (keywordType == null) throw ArgumentExceptions.ObjectNull("keywordType");
			var type = this.Application.Core.KeywordTypes.Find(keywordType);
			if (type == null)
				throw ArgumentExceptions.Custom("keywordType", "Unable to get keyword type due to an issue with keywordType value: " + keywordType);
			return type;
		}

		/// <summary>
		/// Plain holder for one creation date span; several spans are joined as a union.
		/// </summary>
		internal sealed class DateRange
		{
			public DateTime From { get; set; }
			public DateTime To { get; set; }

			public DateRange(DateTime from, DateTime to)
			{
				this.From = from;
				this.To = to;
			}
		}

		/// <summary>
		/// Plain holder for one folder ID span; several spans are joined as a union.
		/// </summary>
		internal sealed class IDRange
		{
			public long From { get; set; }
			public long To { get; set; }

			public IDRange(long from, long to)
			{
				From = from;
				To = to;
			}
		}
	}
}
