using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// The CustomQuery class contains the attributes of a single custom query.
	/// </summary>
	public sealed class CustomQuery : CoreDataObjectContainerDataSourceBased<customquery>, ICustomQuery
	{
		/// <summary>
		/// Custom Query CustomQueryProperties.
		/// </summary>
		public class CustomQueryProperties : ICustomQueryProperties, ICoreObject
		{
			private HashSet<KeywordType> _keywordTypes = new HashSet<KeywordType>();
			private HashSet<KeywordRecordType> _krtList = new HashSet<KeywordRecordType>();

			private List<Tuple<DisplayItemAttribute, DisplayItemOrder>> _sortAttrItems =
				new List<Tuple<DisplayItemAttribute, DisplayItemOrder>>();

			private List<Tuple<KeywordType, DisplayItemOrder>> _sortKeyTypeItems =
				new List<Tuple<KeywordType, DisplayItemOrder>>();

			private List<object> _sortItems = new List<object>();
			private HashSet<QueryDisplayItem> _displayItems = new HashSet<QueryDisplayItem>();

			private HashSet<DocumentType> _documentTypes = new HashSet<DocumentType>();
			private HashSet<DocumentTypeGroup> _documentTypeGroups = new HashSet<DocumentTypeGroup>();

			private List<object> _values = new List<object>();
			private object _syncLock = new object();


			private CQFlags _flags;
			private long _defaultDate = 0L;

			private long _previousID = 0L;
			private bool _previousRecord = false;
			private bool _previousOr = false;

			/// <summary>
			/// Custom Query Name
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// Date Options
			/// </summary>
			public CQDateConstant DateOptions { get; set; }

			/// <summary>
			/// CQ Flags
			/// </summary>
			public CQFlags Flags
			{
				get => _flags;
				// The setter ORs the new value into the stored flags, so flags pile up and cannot
				// be cleared through this property. Setting AllowText (0x2) and then AllowPrint
				// (0x8) leaves 0x0A. Assigning 0 changes nothing.
				set => _flags |= value;
			}

			/// <summary>
			/// Add a keyword type to the CustomQueryProperties
			/// </summary>
			/// <param name="type">
			/// The keyword type to add
			/// </param>
			public void AddKeywordTypes(KeywordType type)
			{
				_keywordTypes.Add(type);
			}

			/// <summary>
			/// Gets the keyword types within the property list.
			/// </summary>
			/// <returns>
			/// IEnumerable of keyword types
			/// </returns>
			public IEnumerable<KeywordType> GetKeywordTypes()
			{
				return _keywordTypes;
			}

			/// <summary>
			/// Add a keyword record types to the CustomQueryProperties
			/// </summary>
			/// <param name="type">
			/// The keyword record type to add
			/// </param>
			public void AddKeywordRecordTypes(KeywordRecordType type)
			{
				_krtList.Add(type);
			}

			/// <summary>
			/// Gets the keyword record types within the property list.
			/// </summary>
			/// <returns>
			/// IEnumerable of keyword record types
			/// </returns>
			public IEnumerable<KeywordRecordType> GetKeywordRecordTypes()
			{
				return _krtList;
			}

			/// <summary>
			/// Add an attribute and order to the CustomQueryProperties
			/// </summary>
			/// <param name="attribute">
			/// The attribute
			/// </param>
			/// <param name="order">
			/// The order
			/// </param>
			public void AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
			{
				// Sort entries are kept in one list, in the order they were added, as two kinds of
				// tuple. Callers of GetSortItems have to test each item's type. The typed lists
				// _sortAttrItems and _sortKeyTypeItems are never filled here.
				_sortItems.Add(new Tuple<DisplayItemAttribute, DisplayItemOrder>(attribute, order));
			}

			/// <summary>
			/// Add a keyword type and order to the CustomQueryProperties
			/// </summary>
			/// <param name="keyType">
			/// The keyword type
			/// </param>
			/// <param name="order">
			/// The order
			/// </param>
			public void AddSortAttribute(KeywordType keyType, DisplayItemOrder order)
			{
				_sortItems.Add(new Tuple<KeywordType, DisplayItemOrder>(keyType, order));
			}

			/// <summary>
			/// Gets the sort items within the property list.
			/// </summary>
			/// <returns>
			/// IEnumerable of DisplayItemAttribute and DisplayItemOrder or KeywordType and DisplayItemOrder
			/// </returns>
			public IEnumerable<object> GetSortItems()
			{
				return _sortItems;
			}

			/// <summary>
			/// Add an attribute to the CustomQueryProperties
			/// </summary>
			/// <param name="attribute">
			/// The attribute to add
			/// </param>
			public void AddDisplayAttribute(DisplayItemAttribute attribute)
			{
				// The display items are a HashSet, so adding an equal item again is ignored and
				// iteration order is not the order of adding.
				QueryDisplayItem dispItem = new QueryDisplayItem(attribute);

				_displayItems.Add(dispItem);
			}

			/// <summary>
			/// Add a keyword type to the CustomQueryProperties
			/// </summary>
			/// <param name="keyType">
			/// The keyword type to add
			/// </param>
			public void AddDisplayAttribute(KeywordType keyType)
			{
				QueryDisplayItem dispItem = new QueryDisplayItem(keyType);

				_displayItems.Add(dispItem);
			}

			/// <summary>
			/// Gets the display items within the property list.
			/// </summary>
			/// <returns>
			/// IEnumerable of QueryDisplayItem
			/// </returns>
			public IEnumerable<QueryDisplayItem> GetDisplayItems()
			{
				return _displayItems;
			}

			/// <summary>
			/// Add a document type to the CustomQueryProperties
			/// </summary>
			/// <param name="docType">
			/// The document type to add
			/// </param>
			public void AddDocumentType(DocumentType docType)
			{
				_documentTypes.Add(docType);
			}

			/// <summary>
			/// Gets the document types within the property list.
			/// </summary>
			/// <returns>
			/// IEnumerable of DocumentType.
			/// </returns>
			public IEnumerable<DocumentType> GetDocumentTypes()
			{
				return _documentTypes;
			}

			/// <summary>
			/// Add a document type group to the CustomQueryProperties
			/// </summary>
			/// <param name="docTypeGroup">
			/// The document type group to add
			/// </param>
			public void AddDocumentTypeGroup(DocumentTypeGroup docTypeGroup)
			{
				_documentTypeGroups.Add(docTypeGroup);
			}

			/// <summary>
			/// Gets the document type groups within the property list.
			/// </summary>
			/// <returns>
			/// IEnumerable of DocumentTypeGroup
			/// </returns>
			public IEnumerable<DocumentTypeGroup> GetDocumentTypeGroups()
			{
				return _documentTypeGroups;
			}

			/// <summary>
			/// Adds a keyword to the CustomQueryProperties
			/// </summary>
			/// <param name="keyword">
			/// The keyword to add.
			/// </param>
			public void AddKeywordValue(QueryKeyword keyword)
			{
				// Rule for Or chains: once an item with the Or relation has been added, the next
				// item must be a plain keyword of the same keyword type. A record, or a keyword of
				// another type, is rejected before any state changes.
				if (_previousOr)
				{
					if (_previousRecord)
					{
						throw new Exception(
							"The previous item added was a Query Record with an Or relation. The next item must be a Query Record of the same type."
						);
					}
					if (_previousID != keyword.KeywordType.ID)
					{
						throw new Exception(
							"The previous item added was a Query Keyword with an Or relation. The next item must be a Query Keyword of the same type."
						);
					}
				}

				AddKeywordTypes(keyword.KeywordType);
				_values.Add(keyword);

				// These three fields describe the item just added, and the next Add call checks
				// against them. They must be updated after the item has been stored and the checks
				// have passed.
				_previousID = keyword.KeywordType.ID;
				_previousRecord = false;
				_previousOr = (keyword.Relation == KeywordRelation.Or);
			}

			/// <summary>
			/// Gets the keywords within the property list.
			/// </summary>
			/// <returns>
			/// IEnumerable of QueryKeyword
			/// </returns>
			public IEnumerable<object> GetKeywordValues()
			{
				return _values;
			}

			/// <summary>
			/// Adds a keyword record to the CustomQueryProperties
			/// </summary>
			/// <param name="keywordRecord">
			/// The keyword record to add.
			/// </param>
			public void AddKeywordRecordValue(QueryRecord keywordRecord)
			{
				// This mirrors the rule in AddKeywordValue. After an Or item, the next item must
				// be a record of the same keyword group.
				if (_previousOr)
				{
					if (!_previousRecord)
					{
						throw new Exception(
							"The previous item added was a Query Keyword with an Or relation. The next item must be a Query Keyword of the same type."
						);
					}
					if (_previousID != keywordRecord.KeywordGroup.ID)
					{
						throw new Exception(
							"The previous item added was a Query Record with an Or relation. The next item must be a Query Record of the same type."
						);
					}
				}

				// A record with id 0 is an ungrouped keyword record.
				// Add the keywords to the list normally, so that each keyword is applied without any grouping.
				if (keywordRecord.KeywordGroup.ID == 0L)
				{
					foreach (var keyword in keywordRecord.Keywords)
					{
						AddKeywordValue(keyword);
					}
				}
				else
				{
					// Get the list of QueryKeywords in the record.
					var records = keywordRecord.Keywords;
					// The sort puts keywords of the same type next to each other, so the duplicate
					// check below only needs to compare neighbours. It sorts the list that
					// Keywords returns, in place.
					records.Sort((p, q) => p.KeywordType.ID.CompareTo(q.KeywordType.ID));

					// Iterate through each keyword and make sure there is only one keyword with the same keyword type.
					// Also, throw if any keyword in the record uses the Or relation.
					long prevKeywordID = 0L;

					foreach (var keyword in records)
					{
						// prevKeywordID starts at 0, so a first keyword whose type ID is 0 is also
						// reported as a duplicate.
						if (keyword.KeywordType.ID == prevKeywordID)
						{
							throw (new Exception(
								"Keyword Record cannot contain multiple keywords of the same type."
							));
						}

						prevKeywordID = keyword.KeywordType.ID;

						// The Or check on each child runs before the loop below overwrites the
						// child relations. That is why validation has to come first.
						if (keyword.Relation == KeywordRelation.Or)
						{
							throw (new Exception(
								"Keyword Record cannot contain keywords using the Or relation."
							));
						}
					}

					// Every child takes the record's relation. An Or on the record therefore
					// reaches each child after validation has passed.
					foreach (var keyword in keywordRecord.Keywords)
					{
						// Set their parent Keyword Record relation on each of this group's child keywords
						keyword.Relation = keywordRecord.Relation;
					}

					AddKeywordRecordTypes(keywordRecord.KeywordGroup);
					// A grouped record is stored as one item in _values. GetKeywordValues can
					// return a mix of QueryKeyword and QueryRecord objects.
					_values.Add(keywordRecord);

					_previousID = keywordRecord.KeywordGroup.ID;
					_previousRecord = true;
					_previousOr = (keywordRecord.Relation == KeywordRelation.Or);
				}
			}

			/// <summary>
			/// Sets the default date type to the CustomQueryProperties
			/// </summary>
			/// <param name="dayOfWeek">
			/// The specific day of the week
			/// </param>
			public void SetDefaultDateType(DayOfWeek dayOfWeek)
			{
				setDefaultDateType(User.DefaultDate.SpecificDay, dayOfWeek, null);
			}

			/// <summary>
			/// Sets the default date type to the CustomQueryProperties
			/// </summary>
			/// <param name="defaultDateType">
			/// The default date
			/// </param>
			/// <param name="span">
			/// The number of days
			/// </param>
			public void SetDefaultDateType(User.DefaultDate defaultDateType, long span)
			{
				setDefaultDateType(defaultDateType, null, span);
			}

			/// <summary>
			/// Sets the default date type to the CustomQueryProperties
			/// </summary>
			/// <param name="defaultDateType">
			/// The default date
			/// </param>
			public void SetDefaultDateType(User.DefaultDate defaultDateType)
			{
				setDefaultDateType(defaultDateType, null, null);
			}

			/// <summary>
			/// All the public overloads funnel through here. Which of dayOfWeek and span is null
			/// depends on the overload: the SpecificDay overload passes only a day, and the span
			/// overload passes only a span.
			/// </summary>
			private void setDefaultDateType(
				User.DefaultDate defaultDateType, DayOfWeek? dayOfWeek, long? span
			)
			{
				_defaultDate = CoreUtility.CreateDefaultDateValue(defaultDateType, dayOfWeek, span);
			}


			/// <summary>
			/// Gets the default date from the CustomQueryProperties
			/// </summary>
			/// <returns>
			/// Custom Query Default Date
			/// </returns>
			public long GetDefaultDate()
			{
				return _defaultDate;
			}
		}

		/// <summary>
		/// Delegate used for evaluating custom query access before adding to list.
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public delegate bool AllowCustomQueryInUICallbackDelegate(CustomQuery query);

		/// <summary>
		/// Default Column Width in the All Docs List
		/// </summary>
		public static readonly long DefaultColumnWidth = 175;

		// Custom Query Constants.
		// Do not change the values of these constants.
		// They are stored in the database.
		/// <summary>
		/// Date Constant that specifies that the CQ has no date.
		/// </summary>
		public enum CQDateConstant : long
		{
			/// <summary>
			/// The query allows no dates
			/// </summary>
			NoDate = 1,

			/// <summary>
			/// The query allows a single date (no start and end date)
			/// </summary>
			SingleDate = 2,

			/// <summary>
			/// The query allows a date through
			/// </summary>
			ToFromDate = 3,

			// The names the Web Services Publishing custom query handler (part 061) uses
			NONE = NoDate,
			ON = SingleDate,
			BETWEEN = ToFromDate
		}

		/// <summary>
		/// These enum values indicate the flags that are set
		/// on the customquery table CQFlags column.
		/// </summary>
		public enum CQFlags : long
		{
			/// <summary>
			/// The query allows retrieval from the Offline platter
			/// </summary>
			AllowOffline = 0x00000001,

			/// <summary>
			/// The query allows retrieval by text search
			/// </summary>
			AllowText = 0x00000002,

			/// <summary>
			/// The query allows retrieval from the Nearline platter
			/// </summary>
			AllowNearline = 0x00000004,

			/// <summary>
			/// The query allows retrieval from the Print platter
			/// </summary>
			AllowPrint = 0x00000008,

			/// <summary>
			/// The query allows the user to set their own display count.
			/// </summary>
			AllowCount = 0x00000010,

			/// <summary>
			/// The query is a unary operator. The SQL piece of the query
			/// includes two question marks, which will be replaced with two date values.
			/// </summary>
			UnaryOperator = 0x00000020,

			/// <summary>
			/// The query is a binary operator.  The SQL piece of the query
			/// does not include any question marks.
			/// </summary>
			BinaryOperator = 0x00000040,

			/// <summary>
			/// The query has a dropdown allowing the user to select the document type.
			/// </summary>
			DropDown = 0x00000080,

			/// <summary>
			/// The query performs a retrieval through HTML
			/// </summary>
			HTML = 0x00000100,

			/// <summary>
			/// The query is a customized query, and the number
			/// of columns in the All Docs List is variable, depending upon names
			/// of the fields returned in the FromClause. HTML queries must have
			/// this flag set.
			/// </summary>
			Customized = 0x00000200,

			/// <summary>
			/// The query, if run as a duplicate document search, will perform a logical 'or' between
			/// the text fields. The default behaviour is to perform a logical 'and'.
			/// </summary>
			UseOrForDuplicates = 0x00000400,

			/// <summary>
			/// This flag should be set ONLY for the doctype query (#1). It defines the document type
			/// query as a special case: the doctype search string is used for the query.
			/// </summary>
			DocumentType = 0x00000800,

			/// <summary>
			/// This flag should be set ONLY for the docgroup query (#1). It defines the document type
			/// group query as a special case: the doctype search string is used for the query.
			/// </summary>
			DocumentTypeGroup = 0x00001000,

			/// <summary>
			/// This flag should be set ONLY for the keyword query (#11). It defines the keyword type
			/// additional parameter is censored for this kind of query
			/// </summary>
			Keyword = 0x00002000,

			/// <summary>
			/// Is the query available only to the workflow module?
			/// </summary>
			WorkflowFilterOnly = 0x00004000,

			/// <summary>
			/// The query sorts search results by document type groups instead of by document
			/// type numbers.  This requires the passed SQL to handle a new number column called
			/// "dtgroupnum."
			/// </summary>
			SortByDocumentType = 0x00008000,

			/// <summary>
			/// Restrict the retrieved results to the document types that are children
			/// of the specified folder type in the Document Type Maintenance utility.
			/// </summary>
			RestrictByDocumentType = 0x00010000,

			/// <summary>
			/// Servers that use the web client interface need to have the folder type filter be
			/// available on any CQ.  Since this will slow down performance, not all CQ's will
			/// include it and this flag will specify that.
			/// </summary>
			FolderFilter = 0x00020000,

			/// <summary>
			/// This flag says that if we have a global NOT query that an additional subquery
			/// needs to be appended with a DISTINCT
			/// </summary>
			Distinct = 0x00040000,

			/// <summary>
			/// This flag should be set ONLY for the foldertype query (#9). It defines the folder type
			/// query as a special case: the foldertype search string is used for the query.
			/// </summary>
			FolderType = 0x00080000,

			/// <summary>
			/// The query sorts search results by folder type groups instead of by folder
			/// type numbers.  This requires the passed SQL to handle a new number column called
			/// "dtgroupnum."
			/// </summary>
			SortByFolderType = 0x00100000,

			/// <summary>
			/// Restrict the retrieved results to the document types that are children
			/// of the specified folder type in the Document Type Maintenance utility.
			/// </summary>
			RestrictByFolderType = 0x00200000,

			/// <summary>
			/// Flag specifing a full text custom query.
			/// </summary>
			FullText = 0x00400000,

			/// <summary>
			/// Flag specifing that the Custom Query is supported by all Mobile Clients
			/// </summary>
			MobileReady = 0x00800000,

			/// <summary>
			/// CQ is User-Defined
			/// </summary>
			UserDefined = 0x01000000
		}

		/// <summary>
		/// Default ctor.
		/// </summary>
		[Obsolete("CustomQuery objects can only be created with the parameterized constructor.")]
		public CustomQuery() : base()
		{
		}

		/// <summary>
		/// Read-only. The custom query object's unique identifier.
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.cqnum;
			}
		}

		/// <summary>
		/// Read-only. The custom query object's name.
		/// </summary>
		public string Name
		{
			get
			{
				return dataObject.cqname;
			}
		}

		/// <summary>
		/// Read-only. The name of the custom query.  This method checks for localized names
		/// and returns the localized name, if it exists.
		/// </summary>
		public string NameLocalized
		{
			get
			{
				LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedName(
					DataSourceName, Meldanix.ConfigurationItemType.CustomQuery, ID
				);
				if (item == null)
				{
					return Name;
				}
				return item.TranslatedValue;
			}
		}

		/// <summary>
		/// Read-only. The instructions for executing the custom query.
		/// </summary>
		public string Instructions
		{
			get
			{
				LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedInstructions(
					DataSourceName, Meldanix.ConfigurationItemType.CustomQuery, ID
				);
				if (item == null)
				{
					return dataObject.cqinst;
				}
				return item.TranslatedValue;
			}
		}

		/// <summary>
		/// Read-only. The date parameters for this custom query.
		/// </summary>
		public CQDateConstant DateOptions
		{
			get
			{
				return (CQDateConstant)(dataObject.cqusedate);
			}
		}

		/// <summary>
		/// Read-only. The sort order for displaying the results of this custom query.
		/// </summary>
		public long SortOrder
		{
			get
			{
				return dataObject.cqsortresult;
			}
		}

		/// <summary>
		/// Read-only. Indicates whether or not the custom query uses regular
		/// keywords (0) or special 'keyword edit' filters (1).
		/// </summary>
		public bool UseKeywordEdit
		{
			get
			{
				// Any value of 0 or less counts as false, and any positive value counts as true.
				if (dataObject.cqusekeys <= 0)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Read-only. The type of the custom query ('Standard', 'HTML'
		/// 'Duplicate').
		/// </summary>
		public CustomQueryType Type
		{
			// Precedence: Customized wins over every other flag. Next, the HTML flag chooses
			// between the two branches. Inside each branch the order is DocumentType,
			// DocumentTypeGroup, Keyword, FolderType, FullText, and the first flag set wins.
			get
			{
				var val = FlagUtility.IsFlagSet(
					dataObject.cqflags, Convert.ToInt64(CQFlags.Customized)
				);

				if (val)
				{
					return CustomQueryType.Custom;
				}
				else
				{
					val = FlagUtility.IsFlagSet(
						dataObject.cqflags, Convert.ToInt64(CQFlags.HTML)
					);

					if (val)
					{
						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.DocumentType)
						);

						if (val)
						{
							return CustomQueryType.HtmlDocType;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.DocumentTypeGroup)
						);

						if (val)
						{
							return CustomQueryType.HtmlDoctypeGroup;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.Keyword)
						);

						if (val)
						{
							return CustomQueryType.HtmlKeyword;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.FolderType)
						);

						if (val)
						{
							return CustomQueryType.HtmlFolderType;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.FullText)
						);

						if (val)
						{
							return CustomQueryType.HtmlFullText;
						}
					}
					else
					{
						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.DocumentType)
						);

						if (val)
						{
							return CustomQueryType.DocType;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.DocumentTypeGroup)
						);

						if (val)
						{
							return CustomQueryType.DocTypeGroup;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.Keyword)
						);

						if (val)
						{
							return CustomQueryType.Keyword;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.FolderType)
						);

						if (val)
						{
							return CustomQueryType.FolderType;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.FullText)
						);

						if (val)
						{
							return CustomQueryType.FullText;
						}

						val = FlagUtility.IsFlagSet(
							dataObject.cqflags, Convert.ToInt64(CQFlags.UserDefined)
						);

						if (val)
						{
							return CustomQueryType.UserDefined;
						}
					}

					// When none of the flags match, the query is treated as DocType. That includes
					// a query whose cqflags is 0.
					return CustomQueryType.DocType;
				}
			}
		}

		/// <summary>
		/// Read-only. The raw flags associated with this custom query.  Do
		/// not use this method for determining specific custom query types.  The
		/// <code>Type</code> property should always be used.
		/// </summary>
		public long RawFlags
		{
			get
			{
				return dataObject.cqflags;
			}
		}

		/// <summary>
		/// Read-only. Indicates whether this custom query is a binary or unary
		/// operator.
		/// </summary>
		public bool BinaryOperator
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CustomQuery.CQFlags.BinaryOperator);
			}
		}

		/// <summary>
		/// Read-only. Will return false if this query can be defined only through HTML.
		/// </summary>
		public bool DropDown
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.DropDown);
			}
		}

		/// <summary>
		/// Read-only. Indicates whether this custom query performs a unary operation.
		/// </summary>
		public bool UnaryOperator
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.UnaryOperator);
			}
		}

		/// <summary>
		/// Read-only. Indicates whether or not the user has recommended, in the Lookup Tables Manager,
		/// that a duplicate check use OR query instead of the default AND.
		/// </summary>
		public bool UseOrForDuplicates
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.UseOrForDuplicates);
			}
		}

		/// <summary>
		/// Read-only. Indicates if the query is available for text searching.
		/// </summary>
		public bool AllowTextSearch
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CustomQuery.CQFlags.AllowText);
			}
		}

		/// <summary>
		/// Read-only. Indicates to sort search results by document type group then
		/// by document type.
		/// </summary>
		public bool SortByDocumentType
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.SortByDocumentType);
			}
		}

		/// <summary>
		/// Read-only. Indicates if the query is available for workflow use.
		/// </summary>
		public bool WorkflowFilterOnly
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CustomQuery.CQFlags.WorkflowFilterOnly);
			}
		}

		/// <summary>
		/// Read-only. Indicates if the query is available for Mobile Clients use.
		/// </summary>
		public bool MobileReady
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CustomQuery.CQFlags.MobileReady);
			}
		}

		/// <summary>
		/// Read-only. Indicates whether or not this query uses an HTML 
		/// interface
		/// </summary>
		public bool HTML
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.HTML);
			}
		}

		/// <summary>
		/// Read-only. Indicates that the query should be "filtered" by folder type. This flag
		/// should not be set on any custom queries in the default system. It is used by the folders module for
		/// making the folders query more efficient when searching with a restricted user.
		/// </summary>
		public bool FolderFilter
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.FolderFilter);
			}
		}

		/// <summary>
		/// Read-only. Indicates that the query will look for keywords in a drop down list instead of a text field.
		/// </summary>
		public bool KeywordDropDown
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.DropDown);
			}
		}

		/// <summary>
		/// Read-only. Indicates whether or not we need to add a DISTINCT
		/// </summary>
		internal bool Distinct
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.Distinct);
			}
		}

		/// <summary>
		/// Read-only. Indicates to sort the results by folder type group then
		/// by folder type.
		/// </summary>
		public bool SortByFolderType
		{
			get
			{
				return FlagUtility.IsFlagSet(dataObject.cqflags, CQFlags.SortByFolderType);
			}
		}

		/// <summary>
		/// Read-only. The query warning level if document types exist in the query.
		/// </summary>
		public long QueryWarningLevel
		{
			get
			{
				// The level is worked out once and cached for the life of this object. Later
				// changes to document types are not seen by this instance.
				loadCQWarningLevel();
				return Convert.ToInt64(_qryWarningLevel);
			}
		}

		/// <summary>
		/// Uninitialized is the marker for "not computed yet". loadCQWarningLevel always replaces
		/// it with a real level.
		/// </summary>
		private DocumentType.QueryWarningLevel _qryWarningLevel =
			DocumentType.QueryWarningLevel.Uninitialized;

		/// <summary>
		/// Read-only.  The id of the icon to be used next to the custom query
		/// on the ALL Docs List selection screen.
		/// </summary>
		public long IconID
		{
			get
			{
				return dataObject.iconnum;
			}
		}

		/// <summary>
		/// Read-only.  The id of the icon to be displayed on the Services
		/// page of Settings.
		/// </summary>
		public long SmallIconID
		{
			get
			{
				return dataObject.bitmapnum;
			}
		}

		/// <summary>
		/// Gets the start date for this custom query's default date range.
		/// </summary>
		/// <returns>
		/// The start date of the default date range.
		/// </returns>
		public DateTime? GetDefaultDateRangeStart()
		{
			return CoreUtility.GetDefaultDateRangeStart(dataObject.defaultdate, DataSourceName);
		}

		/// <summary>
		/// Gets the end date for this custom query's default date range.
		/// </summary>
		/// <returns>
		/// The end date of the default date range.
		/// </returns>
		public DateTime? GetDefaultDateRangeEnd()
		{
			return CoreUtility.GetDefaultDateRangeEnd(dataObject.defaultdate, DataSourceName);
		}

		internal string FromClause
		{
			get
			{
				return getFromClause();
			}
		}

		internal string WhereClause
		{
			get
			{
				return dataObject.whereclause;
			}
		}

		internal string OrderClause
		{
			get
			{
				return dataObject.sortclause;
			}
		}

		/// <summary>
		/// Returns the CustomQuery object for the custom query with the given
		/// unique identifier.
		/// </summary>
		/// <param name="session">
		/// The current session
		/// </param>
		/// <param name="id">
		/// The unique identifier of the custom query
		/// </param>
		/// <returns>
		/// The CustomQuery object, or <code>null</code> if the query does not
		/// exist
		/// </returns>
		public static CustomQuery FromID(Session session, long id)
		{
			// The session overloads search the session's cached list, which loadCQList builds
			// through the user. The datasource overloads search the full datasource list, so the
			// two can give different answers for the same ID.
			return GetCustomQueries(session, AllCustomQueriesCallbackDelegate).Find(id);
		}

		/// <summary>
		/// Returns the CustomQuery object for the custom query with the given
		/// unique identifier.
		/// </summary>
		/// <param name="datasource">
		/// Data Source
		/// </param>
		/// <param name="id">
		/// The unique identifier of the custom query
		/// </param>
		/// <returns>
		/// The CustomQuery object, or <code>null</code> if the query does not
		/// exist
		/// </returns>
		public static CustomQuery FromID(string datasource, long id)
		{
			return GetCustomQueries(datasource).Find(id);
		}

		/// <summary>
		/// Returns the CustomQuery object for the custom query with the given
		/// name.
		/// </summary>
		/// <param name="session">
		/// The current session
		/// </param>
		/// <param name="name">
		/// The name of the custom query
		/// </param>
		/// <returns>
		/// The CustomQuery object, or <code>null</code> if the query does not
		/// exist
		/// </returns>
		public static CustomQuery FromName(Session session, string name)
		{
			return GetCustomQueries(session, AllCustomQueriesCallbackDelegate).Find(name);
		}

		/// <summary>
		/// Returns the CustomQuery object for the custom query with the given
		/// name.
		/// </summary>
		/// <param name="datasource">
		/// Data Source
		/// </param>
		/// <param name="name">
		/// The name of the custom query
		/// </param>
		/// <returns>
		/// The CustomQuery object, or <code>null</code> if the query does not
		/// exist
		/// </returns>
		public static CustomQuery FromName(string datasource, string name)
		{
			return GetCustomQueries(datasource).Find(name);
		}

		/// <summary>
		/// Original CQ Callback Delegate
		/// </summary>
		/// <param name="cq">
		/// Custom Query
		/// </param>
		/// <returns>
		/// Whether or not the custom query is original
		/// </returns>
		public static bool OriginalDocumentQueryCustomQueryCallbackDelegate(CustomQuery cq)
		{
			// Folder type and full text queries are left out. UserDefined is also left out,
			// because it falls through the switch with addToList still false.
			bool addToList = false;
			switch (cq.Type)
			{
				case CustomQueryType.DocType:
				case CustomQueryType.DocTypeGroup:
				case CustomQueryType.Keyword:
				case CustomQueryType.Custom:
				case CustomQueryType.HtmlDocType:
				case CustomQueryType.HtmlDoctypeGroup:
				case CustomQueryType.HtmlKeyword:
				{
					addToList = true;
					break;
				}

				case CustomQueryType.FolderType:
				case CustomQueryType.HtmlFolderType:
				case CustomQueryType.FullText:
				case CustomQueryType.HtmlFullText:
				{
					break;
				}
			}
			return addToList;
		}

		/// <summary>
		/// All CQ Callback Delegate
		/// </summary>
		/// <param name="cq">
		/// Custom Query
		/// </param>
		/// <returns>
		/// Whether or not the custom query can be added to list
		/// Always returns true.
		/// </returns>
		internal static bool AllCustomQueriesCallbackDelegate(CustomQuery cq)
		{
			return true;
		}

		/// <summary>
		/// Full Text CQ Callback Delegate
		/// </summary>
		/// <param name="cq">
		/// Custom Query
		/// </param>
		/// <returns>
		/// Whether or not the custom query is full text
		/// </returns>
		public static bool FullTextCustomQueriesCallbackDelegate(CustomQuery cq)
		{
			bool addToList = false;
			switch (cq.Type)
			{
				case CustomQueryType.FullText:
				case CustomQueryType.HtmlFullText:
				{
					addToList = true;
					break;
				}

				default:
				{
					addToList = false;
					break;
				}
			}

			return addToList;
		}

		/// <summary>
		/// Web Client CQ Callback Delegate
		/// </summary>
		/// <param name="cq">
		/// Custom Query
		/// </param>
		/// <returns>
		/// Whether or not the custom query can be used in the Web Client
		/// </returns>
		public static bool WebClientUICustomQueryCallbackDelegate(CustomQuery cq)
		{
			bool addToList = false;
			switch (cq.Type)
			{
				case CustomQueryType.DocType:
				case CustomQueryType.DocTypeGroup:
				case CustomQueryType.Keyword:
				case CustomQueryType.Custom:
				case CustomQueryType.HtmlDocType:
				case CustomQueryType.HtmlDoctypeGroup:
				case CustomQueryType.HtmlKeyword:
				case CustomQueryType.FolderType:
				case CustomQueryType.HtmlFolderType:
				case CustomQueryType.FullText:
				case CustomQueryType.HtmlFullText:
				{
					addToList = true;
					break;
				}
				default:
				{
					addToList = false;
					break;
				}
			}
			return addToList;
		}

		/// <summary>
		/// Public Access CQ Callback Delegate
		/// </summary>
		/// <param name="cq">
		/// Custom Query
		/// </param>
		/// <returns>
		/// Whether or not the custom query can be accessed by the public
		/// </returns>
		public static bool PublicAccessCustomQueryCallbackDelegate(CustomQuery cq)
		{
			// HTML types and FolderType are not in this list, so they are left out.
			bool addToList = false;
			switch (cq.Type)
			{
				case CustomQueryType.DocType:
				case CustomQueryType.DocTypeGroup:
				case CustomQueryType.Keyword:
				case CustomQueryType.Custom:
				case CustomQueryType.FullText:
				{
					addToList = true;
					break;
				}
				default:
				{
					addToList = false;
					break;
				}
			}
			return addToList;
		}

		/// <summary>
		/// Returns the DataObjectList of all custom queries.  These will
		/// typically not be displayed on the ALL Docs List -- those will be
		/// limited to the ones that the given user is able to view.
		/// </summary>
		/// <param name="dsname">
		/// Data Source Name
		/// </param>
		/// <returns>
		/// List of custom queries
		/// </returns>
		public static CustomQueryList GetCustomQueries(string dsname)
		{
			return CoreUtility.GetDatasourceCollection<CustomQueryList>(
				dsname, cqloader, CacheKey.CustomQueryList
			);
		}

		/// <summary>
		/// Gets all user defined custom queries associated with a specified datasource.
		/// </summary>
		/// <param name="dateSourceName">
		/// Data Source Name.
		/// </param>
		/// <returns>
		/// List of user defined custom queries
		/// </returns>
		public static CustomQueryList GetUserDefinedCustomQueries(string dateSourceName)
		{
			return CustomQueryDataAccessRegistry.Instance.GetService().Create(dateSourceName)
				.GetUserDefinedCustomQueries();
		}

		/// <summary>
		/// Gets all user defined custom queries associated with a specific user.
		/// </summary>
		/// <param name="session"></param>
		/// <returns> 
		/// List of user defined custom queries associated with the specified user
		/// </returns>
		public static CustomQueryList GetUserDefinedCustomQueriesForUser(Session session)
		{
			return CustomQueryDataAccessRegistry.Instance.GetService().Create(
				session.DataSourceName
			).GetUserDefinedCustomQueries(session);
		}

		/// <summary>
		/// Returns the user defined custom query object for a specified user
		/// with the given unique identifier.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="queryID"></param>
		/// <returns>
		/// User-defined CQ matching criteria.
		/// </returns>
		public static CustomQuery GetUserDefinedCustomQueryByID(
			Session session, long queryID
		)
		{
			return CustomQueryDataAccessRegistry.Instance.GetService().Create(
				session.DataSourceName
			).GetUserDefinedCustomQueryByID(session.User.ID, queryID);
		}

		private static CustomQueryList loadCustomQueries(string dsName)
		{
			return CustomQueryDataAccessRegistry.Instance.GetService().Create(
				dsName
			).GetAllCustomQueries();
		}

		/// <summary>
		/// Returns the DataObjectList of all custom queries.  These will
		/// typically not be displayed on the ALL Docs List -- those will be
		/// limited to the ones that the given user is able to view.
		/// </summary>
		/// <param name="session">
		/// The current session
		/// </param>
		/// <param name="callback">AllowCustomQueryInUICallbackDelegate</param>
		/// <returns>
		/// List of custom queries
		/// </returns>
		public static CustomQueryList GetCustomQueries(
			Session session, AllowCustomQueryInUICallbackDelegate callback
		)
		{
			// Because the argument is guarded here, the null test in the loop below is always
			// false in practice.
			Guard.VerifyArgumentNotNull(
				callback, "AllowCustomQueryInUICallbackDelegate"
			);

			var queryList = new CustomQueryList();

			foreach (var query in CoreUtility.GetSessionCollection<CustomQueryList>(
				session, _sessionloader, CacheKey.CustomQueryList
			))
			{
				if (callback == null || callback.Invoke(query))
				{
					queryList.Add(query);
				}
			}

			return queryList;
		}

		private static CustomQueryList loadCQList(Session session)
		{
			// The session list starts from the cached datasource-wide list and is narrowed through
			// the user. It is cached per session under the same key as the datasource list.
			return session.User.LoadAndGetUserCustomQueries(GetCustomQueries(session.DataSourceName));
		}

		internal static CQTokenListContainer GetDisplayCustomQueryTokens(string dsName)
		{
			return Meldanix.Core.CoreUtility.GetDatasourceCollection<CQTokenListContainer>(
				dsName, dsn => { return loadCQDisplayTokens(dsn); }, CacheKey.CQTokenListContainer
			);
		}

		/// <summary>
		/// The token container is built in three passes, and the order matters. First, display
		/// columns are grouped by query ID. Then group-column and filter tokens annotate display
		/// tokens that already exist. Group-column and filter tokens for queries with no display
		/// column are dropped.
		/// </summary>
		private static CQTokenListContainer loadCQDisplayTokens(string dsName)
		{
			CQTokenListContainer rtnContainer = new CQTokenListContainer();

			ICustomQueryDataAccess dal = CustomQueryDataAccessRegistry.Instance.GetService().Create(dsName);

			foreach (var token in dal.GetAllCQTokens(
				Convert.ToInt64(CustomQueryToken.TokenType.DisplayColumn)
			))
			{
				if (!rtnContainer.ContainsKey(token.ID))
				{
					var tokenList = new CustomQueryTokenList();
					tokenList.Add(token);

					rtnContainer.Add(token.ID, tokenList);
				}
				else
				{
					rtnContainer[token.ID].Add(token);
				}
			}

			foreach (var token in dal.GetAllCQTokens(
				Convert.ToInt64(CustomQueryToken.TokenType.GroupColumn)
			))
			{
				CustomQueryTokenList tokenList;
				if (rtnContainer.TryGetValue(token.ID, out tokenList))
				{
					foreach (var displayToken in tokenList)
					{
						// A match needs both Field1 and Field2 to be equal, using ordinal-culture
						// string.Compare. Only the first matching display token is updated.
						if (string.Compare(token.Field1, displayToken.Field1) == 0 &&
						    string.Compare(token.Field2, displayToken.Field2) == 0)
						{
							// Field3 holds a 1-based position, and GroupIndex is 0-based. For
							// example, Field3 "3" gives GroupIndex 2. A non-numeric Field3 makes
							// Convert.ToInt64 throw, and a null Field3 converts to 0, which gives
							// -1.
							displayToken.GroupIndex = Convert.ToInt64(token.Field3) - 1;
							break;
						}
					}
				}
			}

			foreach (var token in dal.GetAllCQTokens(
				Convert.ToInt64(CustomQueryToken.TokenType.Filter)
			))
			{
				CustomQueryTokenList tokenList;
				if (rtnContainer.TryGetValue(token.ID, out tokenList))
				{
					foreach (var displayToken in tokenList)
					{
						if (string.Compare(token.Field1, displayToken.Field1) == 0 &&
						    string.Compare(token.Field2, displayToken.Field2) == 0)
						{
							displayToken.FilterIndex = Convert.ToInt64(token.Field3) - 1;
							// Filter flags are ORed into the display token's flags, so flags that
							// are already there are kept.
							displayToken.Flags |= token.Flags;
							break;
						}
					}
				}
			}

			foreach (var customQueryTokenList in rtnContainer)
			{
				// Each query's columns are ordered by Field3 read as a number, so "10" sorts after
				// "9" rather than after "1".
				customQueryTokenList.Value.Sort(CompareByField3);
			}

			return rtnContainer;
		}

		internal static CQUserColumnListContainer GetUserCustomQueryColumns(
			Session session
		)
		{
			return Meldanix.Core.CoreUtility.GetSessionCollection<CQUserColumnListContainer>(
				session, _cqUserColumns, CacheKey.CQUserColumnListContainer
			);
		}

		private static CQUserColumnListContainer loadCQUserColumns(Session session)
		{
			var customQueryUserColumnList = CustomQueryDataAccessRegistry.Instance.GetService().Create(
				session.DataSourceName
			).GetCQUserColumns(session.User.ID);
			var rtnContainer = new CQUserColumnListContainer();

			foreach (var column in customQueryUserColumnList)
			{
				if (!rtnContainer.ContainsKey(column.ID))
				{
					var columnList = new CustomQueryUserColumnList();
					columnList.Add(column);

					rtnContainer.Add(column.ID, columnList);
				}
				else
				{
					rtnContainer[column.ID].Add(column);
				}
			}

			return rtnContainer;
		}

		/// <summary>
		/// CompareToken method for sorting by Field3
		/// </summary>
		private static int CompareByField3(CustomQueryToken cq1, CustomQueryToken cq2)
		{
			// Both Field3 values have to be numeric strings, or the sort throws.
			return Convert.ToInt64(cq1.Field3).CompareTo(Convert.ToInt64(cq2.Field3));
		}

		/// <summary>
		/// Compare method for sorting by Seqnum
		/// </summary>
		private static int CompareBySeqnum(
			CustomQueryUserColumn col1, CustomQueryUserColumn col2
		)
		{
			return col1.Seqnum.CompareTo(col2.Seqnum);
		}

		/// <summary>
		/// Returns a DocumentTypeList of doctypes used in this custom
		/// query.
		/// </summary>
		/// <returns>
		/// The DocumentTypeList containing all doctypes for this query.
		/// If there aren't any doctypes defined for the query, then the
		/// list will have a count of 0.
		/// </returns>
		public DocumentTypeList GetDocumentTypes()
		{
			// Double-checked locking: the cheap null test skips the lock once the list is loaded.
			// The second test stops two threads from both loading. Interlocked.Exchange publishes
			// the list only after it is fully built.
			if (_docTypeList == null)
			{
				lock (_syncObj)
				{
					if (_docTypeList == null)
					{
						CustomQueryXDocumentTypeList cqxdts = null;
						// User-defined queries read their own document type links by query ID.
						// Other queries use the shared datasource mapping.
						if (Type == CustomQueryType.UserDefined)
						{
							cqxdts = CustomQueryXDocumentType.GetUserDefinedCustomQueryXDocumentTypes(
								DataSourceName, ID
							);
						}
						else
						{
							cqxdts = CustomQueryXDocumentType.GetCustomQueryXDocumentTypes(DataSourceName);
						}

						DocumentTypeList dotlist =
							cqxdts.GetDocumentTypesForCustomQuery(DataSourceName, this);
						System.Threading.Interlocked.Exchange(ref _docTypeList, dotlist);
					}
				}
			}
			return _docTypeList;
		}

		/// <summary>
		/// Returns a DocumentTypeList of doctypes used in this custom
		/// query.  All doctypes for this custom query that the user doesn't
		/// have permission to will be excluded from this list of doctypes.
		/// </summary>
		/// <param name="session">
		/// The current session
		/// </param>
		/// <returns>
		/// The DocumentTypeList containing all doctypes for this query.
		/// If there aren't any doctypes defined for the query, then the
		/// list will have a count of 0.
		/// </returns>
		public DocumentTypeList GetDocumentTypes(Session session)
		{
			DocumentTypeList qList = GetDocumentTypes();

			DocumentTypeList userList = DocumentType.GetDocumentTypes(session);
			DocumentTypeList returnList = new DocumentTypeList();

			// The result keeps only the query's document types that also appear in the session's
			// permitted list. It takes the session's instance of each one.
			foreach (DocumentType docType in qList)
			{
				DocumentType doc = userList.Find(docType.ID);
				if (doc != null)
				{
					returnList.Add(doc);
				}
			}

			return returnList;
		}

		/// <summary>
		/// Returns a FolderTypeList of foldertypes used in this custom
		/// query.
		/// </summary>
		/// <returns>
		/// The FolderTypeList containing all docTypes for this query.
		/// If there aren't any folder types defined for the query, then the
		/// list will have a count of 0.
		/// </returns>
		public FolderTypeList GetFolderTypes()
		{
			if (_folderTypeList == null)
			{
				lock (_syncObj)
				{
					if (_folderTypeList == null)
					{
						FolderTypeList ftlist = CustomQueryXFolderType.GetCustomQueryXFolderTypes(DataSourceName).GetFolderTypesForCustomQuery(
							DataSourceName, this
						);

						System.Threading.Interlocked.Exchange(ref _folderTypeList, ftlist);
					}
				}
			}
			return _folderTypeList;
		}

		/// <summary>
		/// Returns a FolderTypeList of foldertypes used in this custom
		/// query.  All foldertypes for this custom query that the user doesn't
		/// have permission to will be excluded from this list of folder types.
		/// </summary>
		/// <param name="session">
		/// The current session
		/// </param>
		/// <returns>
		/// The FolderTypeList containing all doctypes for this query.
		/// If there aren't any folder types defined for the query, then the
		/// list will have a count of 0.
		/// </returns>
		public FolderTypeList GetFolderTypes(Session session)
		{
			FolderTypeList qList = GetFolderTypes();

			FolderTypeList userList = FolderType.GetFolderTypes(session);
			FolderTypeList returnList = new FolderTypeList();

			foreach (FolderType docType in qList)
			{
				FolderType doc = userList.Find(docType.ID);
				if (doc != null)
				{
					returnList.Add(doc);
				}
			}

			return returnList;
		}

		/// <summary>
		/// Gets the keyword types.
		/// </summary>
		/// <returns>
		/// the keyword types for this CustomQuery object.
		/// </returns>
		public KeywordTypeList GetKeywordTypes()
		{
			if (_kwTypeList == null)
			{
				lock (_syncObj)
				{
					if (_kwTypeList == null)
					{
						KeywordTypeList returnList = new KeywordTypeList();

						KeywordTypeList ktls = KeywordType.GetKeywordTypes(DataSourceName);
						// Every keyword type link must resolve against the datasource keyword
						// types. One missing ID makes the whole load throw, and nothing is cached,
						// so the next call tries again.
						if (Type == CustomQueryType.UserDefined)
						{
							var ktl = CustomQueryDataAccessRegistry.Instance.GetService().Create(DataSourceName).GetCQKeywordTypes(ID);
							foreach (var cqkt in ktl)
							{
								var keyType = ktls.Find(cqkt.keytypenum);
								if (keyType == null)
								{
									throw new NullReferenceException(string.Format("Invalid keyword type with ID {0} on custom query {1} specified", cqkt.keytypenum, cqkt.cqnum));
								}
								returnList.Add(keyType);
							}
						}
						else
						{
							CustomQueryXKeywordTypeList ckls = CustomQueryXKeywordTypeCache.GetKeywordTypesForCustomQuery(DataSourceName, this);
							foreach (var ckt in ckls)
							{
								var keyType = ktls.Find(ckt.KeywordTypeID);
								if (keyType == null)
								{
									throw new NullReferenceException(string.Format("Invalid keyword type with ID {0} on custom query {1} specified", ckt.KeywordTypeID, ckt.CustomQueryID));
								}
								returnList.Add(keyType);
							}
						}

						System.Threading.Interlocked.Exchange(ref _kwTypeList, returnList);

					}
				}
			}
			return _kwTypeList;
		}

		/// <summary>
		/// Gets the keyword record, with no data set.
		/// </summary>
		/// <param name="session">
		/// The current session
		/// </param>
		/// <returns>
		/// The KeywordRecord object.
		/// </returns>
		public KeywordRecord GetKeywordRecord(Session session)
		{
			return KeywordRecordType.CreateKeywordRecord(GetKeywordRecordType(), session);
		}

		/// <summary>
		/// Gets the keyword record type.
		/// </summary>
		/// <returns>
		/// the keyword record type for this CustomQuery object.
		/// </returns>
		public KeywordRecordType GetKeywordRecordType()
		{
			// ID 0 matches the "ungrouped record" convention used in AddKeywordRecordValue.
			return new KeywordRecordType(0, "Custom Query Keyword Types", GetKeywordTypes());
		}

		/// <summary>
		/// Gets the document type groups for this custom query.
		/// </summary>
		/// <returns>
		/// a DocumentTypeGroupList object.
		/// </returns>
		public DocumentTypeGroupList GetDocumentTypeGroups()
		{
			if (_docTypeGrpList == null)
			{
				lock (_syncObj)
				{
					if (_docTypeGrpList == null)
					{
						CustomQueryXDocumentTypeGroupList cqxdtg = null;
						if (Type == CustomQueryType.UserDefined)
						{
							cqxdtg = CustomQueryXDocumentTypeGroup.GetUserDefinedCustomQueryXDocumentTypeGroups(DataSourceName, ID);
						}
						else
						{
							cqxdtg = CustomQueryXDocumentTypeGroup.GetCustomQueryXDocumentTypeGroups(DataSourceName);
						}

						DocumentTypeGroupList dotgrplist = cqxdtg.GetDocumentTypeGroupsForCustomQuery(
							DataSourceName, this
						);

						System.Threading.Interlocked.Exchange(ref _docTypeGrpList, dotgrplist);
					}
				}
			}
			return _docTypeGrpList;
		}

		/// <summary>
		/// Opens a read-only stream to the query file stored in the document store.
		/// </summary>
		/// <param name="session"></param>
		/// <returns>
		/// Stream
		/// </returns>
		public Stream GetStream(Session session)
		{
			// For file-based queries the from clause holds the file location, which includes the
			// localized value for HTML queries. A null stream is turned into an exception, so
			// callers never get null.
			Stream stream = Meldanix.Core.PlatterManagement.
				Factory.GetRetrieval(session).OpenFileReadStream(getFromClause());

			if (stream == null)
			{
				throw new Exception(
					string.Format("Failed to open file at location: '{0}'", getFromClause())
				);
			}

			return stream;
		}

		/// <summary>
		/// Gets the Custom Query Sequence Number.
		/// </summary>
		/// <param name="s">
		/// The current session.
		/// </param>
		/// <returns>
		/// A sequence number index.
		/// </returns>
		public long GetSequenceNumber(Session s)
		{
			// The position in the user's custom query ID list is 0-based. It is -1 when this query
			// is not in the user's list.
			return s.User.MyCustomQueryIDs.IndexOf(this.ID);
		}

		/// <summary>
		/// Saves display and group sequence numbers and column width (user visibility is taken care of indirectly)
		/// </summary>
		public void SaveUserColumns(Session session, long displaySequenceNum, long width, long groupSequenceNum = -1)
		{
			CQUserColumnListContainer userColumnListContainer = CustomQuery.GetUserCustomQueryColumns(session);
			ICustomQueryDataAccess dal = CustomQueryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

			// Ensure valid column width to protect the database
			long ourWidth = width > 0 ? width : MinimumColumnWidth;

			CustomQueryUserColumnList userColumnList = null;

			// This query has no cached columns for the user yet. The row is inserted, and the
			// cache is updated only if the database insert reports success.
			if (!userColumnListContainer.TryGetValue(dataObject.cqnum, out userColumnList))
			{
				userColumnList = new CustomQueryUserColumnList();

				groupSequenceNum = getAdjustedGroupSequenceNumberForNewUserColumnEntry(
					session, displaySequenceNum, groupSequenceNum
				);

				CustomQueryUserColumn newUserColumn = new CustomQueryUserColumn(
					displaySequenceNum,
					groupSequenceNum,
					session.User.ID,
					ourWidth,
					this.dataObject.cqnum
				);

				if (dal.InsertCqUserColumns(newUserColumn.As<cqusercolumns>()))
				{
					userColumnList.Add(newUserColumn);
					userColumnListContainer.Add(this.dataObject.cqnum, userColumnList);
				}
			}
			else
			{
				// An existing column is matched by query, user and display sequence number
				// together.
				Predicate<CustomQueryUserColumn> predicate =
					delegate (CustomQueryUserColumn column)
					{
						if ((this.dataObject.cqnum == column.ID) &&
							(session.User.ID == column.UserID) &&
							(displaySequenceNum == column.Seqnum))
						{
							return true;
						}
						return false;
					};

				CustomQueryUserColumn userColumn = (CustomQueryUserColumn)userColumnList.Find(predicate);

				if (userColumn == null)
				{
					groupSequenceNum = getAdjustedGroupSequenceNumberForNewUserColumnEntry(
						session, displaySequenceNum, groupSequenceNum
					);

					CustomQueryUserColumn newUserColumn = new CustomQueryUserColumn(
						displaySequenceNum,
						groupSequenceNum,
						session.User.ID,
						ourWidth,
						this.dataObject.cqnum
					);

					// When the insert fails, the new column still goes into the cached container
					// below. The cache can then hold a column the database does not have.
					if (dal.InsertCqUserColumns(newUserColumn.As<cqusercolumns>()))
					{
						userColumnList.Add(newUserColumn);
					}

					if (userColumnListContainer.ContainsKey(this.dataObject.cqnum))
					{
						userColumnListContainer[this.dataObject.cqnum].Add(newUserColumn);
					}
					else
					{
						userColumnListContainer.Add(this.dataObject.cqnum, userColumnList);
					}
				}
				else
				{
					bool changes = false;
					if (ourWidth != userColumn.ColumnWidth)
					{
						userColumn.ColumnWidth = ourWidth;
						changes = true;
					}

					// -1 group sequence number means don't change anything updating it in the database
					if (groupSequenceNum > -1 && groupSequenceNum != userColumn.GroupSeqNum)
					{
						userColumn.GroupSeqNum = groupSequenceNum;
						changes = true;
					}

					if (changes)
					{
						dal.UpdateCqUserColumns(userColumn.As<cqusercolumns>());
					}
				}
			}
		}

		/// <summary>
		/// Updates the specified user defined custom query with new properties.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="query"></param>
		/// <param name="props"></param>
		public static void UpdateUserDefinedCustomQuery(
			Session session, CustomQuery query, CustomQueryProperties props
		)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(query, "query");
			Guard.VerifyArgumentNotNull(props, "props");

			// The name clash check runs only when the name changes, and it looks only at this
			// user's user-defined queries. The comparison uses String.Equals, which is
			// case-sensitive.
			if (!query.Name.Equals(props.Name))
			{
				IDataObjectList<CustomQuery> UDQueries = CustomQuery.GetUserDefinedCustomQueriesForUser(session);
				var findQuery = UDQueries.Find(props.Name);

				if (findQuery != null)
				{
					throw (new Exception(
						string.Format(
							"Failed to update User Defined Custom Query. " +
							"A query with the name {0} already exists.", props.Name
						)
					));
				}
				else
				{
					query.dataObject.cqname = props.Name;
				}
			}

			query.dataObject.cqusedate = (long)props.DateOptions;
			query.dataObject.defaultdate = props.GetDefaultDate();
			// cqflags is overwritten with the property flags, and then UserDefined is forced on. A
			// user-defined query can therefore never lose that flag through an update.
			query.dataObject.cqflags = (long)props.Flags;

			// Always ensure the User Defined flag is set
			if (!FlagUtility.IsFlagSet(props.Flags, CQFlags.UserDefined))
			{
				query.dataObject.cqflags =
					FlagUtility.SetFlag(query.dataObject.cqflags, CQFlags.UserDefined, true);
			}

			var dal = CustomQueryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
			dal.UpdateUserDefinedQueryData(query, props);
		}

		/// <summary>
		/// Saves the User Defined custom query to the database.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="props"></param>
		public static CustomQuery CreateUserDefinedCustomQuery(
			Session session, CustomQueryProperties props
		)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(props, "props");

			var dal = CustomQueryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

			var qry = new customquery();
			// IsNew marks the row for insert when the data access layer saves it.
			qry.IsNew = true;

			qry.cqname = props.Name;
			qry.cqusedate = (long)props.DateOptions;
			qry.usernum = session.User.ID;
			qry.defaultdate = props.GetDefaultDate();
			qry.cqflags = (long)props.Flags;

			// Always ensure the User Defined flag is set
			if (!FlagUtility.IsFlagSet(props.Flags, CQFlags.UserDefined))
			{
				qry.cqflags = FlagUtility.SetFlag(qry.cqflags, CQFlags.UserDefined, true);
			}

			// The duplicate name check runs after the row is built but before anything is saved,
			// so a clash leaves the database unchanged.
			IDataObjectList<CustomQuery> UDQueries = CustomQuery.GetUserDefinedCustomQueriesForUser(session);
			var findQuery = UDQueries.Find(props.Name);

			if (findQuery != null)
			{
				throw (new Exception(
					string.Format(
						"Failed to create User Defined Custom Query. " +
						"A query with the name {0} already exists.", props.Name
					)
				));
			}

			return dal.SaveNewUserDefinedQueryData(qry, props);
		}

		/// <summary>
		/// Gets all the search records associated with a user defined custom query
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		public IList<object> GetUserDefinedKeywords(Session session)
		{
			var dal = CustomQueryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
			return dal.GetUserDefinedKeywords(ID).ToQueryObjectList(session);
		}

		/// <summary>
		/// Delete a user defined custom query
		/// </summary>
		/// <param name="dateSourceName"></param>
		/// <param name="query"></param>
		public static void DeleteUserDefinedCustomQuery(
			string dateSourceName, CustomQuery query
		)
		{
			var dal = CustomQueryDataAccessRegistry.Instance.GetService().Create(dateSourceName);
			dal.DeletedUserDefinedQuery(query);
		}

		internal CustomQueryTokenList GetDisplayTokens(Session session)
		{
			CQTokenListContainer tokenListContainer = null;
			// User-defined queries rebuild the token container from the database on every call.
			// Other queries use the container cached per datasource.
			if (Type == CustomQueryType.UserDefined)
			{
				tokenListContainer = loadCQDisplayTokens(
					DataSourceName
				);
			}
			else
			{
				tokenListContainer = CustomQuery.GetDisplayCustomQueryTokens(
					DataSourceName
				);
			}

			CustomQueryTokenList responseTokens = null;

			if (!tokenListContainer.TryGetValue(dataObject.cqnum, out responseTokens))
			{
				responseTokens = new CustomQueryTokenList();

				// A query with no tokens gets one default "Document Name" column 350 wide.
				// Customized queries get an empty list instead, because their columns come from
				// the returned field names.
				if (Type != CustomQueryType.Custom)
				{
					CustomQueryToken token = new CustomQueryToken();
					token.ID = dataObject.cqnum;
					token.Flags = 0;
					token.Type = CustomQueryToken.TokenType.DisplayColumn;
					token.Field1 = "itemdate";
					token.Field2 = "itemname";
					token.Field3 = "1";
					token.Field4 = string.Empty;
					token.Value = "Document Name";
					token.ColumnWidth = 350;
					responseTokens.Add(token);
				}
				return responseTokens;
			}

			CustomQueryTokenList columnTokens = new CustomQueryTokenList();
			CustomQueryUserColumnList userColumns = this.GetUserColumns(session);

			// When the user has saved columns, they are matched to tokens by 1-based position. The
			// token at index 0 matches Seqnum 1. A saved width of 0 or less falls back to
			// DefaultColumnWidth (175).
			if (userColumns.Count > 0)
			{
				for (int i = 0; i < responseTokens.Count; i++)
				{
					// Tokens are copied before they are changed, so per-user widths and headings
					// never touch the shared cached tokens.
					CustomQueryToken newToken = new CustomQueryToken(responseTokens[i]);
					long lSeqNum = i + 1;

					CustomQueryUserColumn userCol = (CustomQueryUserColumn)(
						userColumns.Find(
							delegate (CustomQueryUserColumn other)
							{ return lSeqNum == other.Seqnum; }
						)
					);

					if (userCol != null && userCol.ColumnWidth > 0)
					{
						newToken.ColumnWidth = userCol.ColumnWidth;
					}
					else
					{
						newToken.ColumnWidth = DefaultColumnWidth;
					}

					// A GroupSeqNum of 0 or less keeps the token's own GroupIndex.
					if (userCol != null && userCol.GroupSeqNum > 0)
					{
						newToken.GroupIndex = userCol.GroupSeqNum - 1;
					}

					if (newToken.UseCustomHeading)
					{
						string translatedTokenValue = string.Empty;
						if (CustomQueryUtility.TryGetTranslatedTokenValue(
							session, newToken, out translatedTokenValue
						))
						{
							newToken.Value = translatedTokenValue;
						}
					}

					columnTokens.Add(newToken);
				}
			}
			else
			{
				foreach (CustomQueryToken token in responseTokens)
				{
					var newToken = new CustomQueryToken(token);

					newToken.ColumnWidth = newToken.ColumnWidth > 0 ? newToken.ColumnWidth : DefaultColumnWidth;

					if (token.UseCustomHeading)
					{
						string translatedTokenValue = string.Empty;
						if (CustomQueryUtility.TryGetTranslatedTokenValue(
							session, token, out translatedTokenValue
						))
						{
							newToken.Value = translatedTokenValue;
						}
					}

					columnTokens.Add(newToken);
				}
			}
			return columnTokens;
		}

		internal CustomQueryTokenList GetSortTokens()
		{
			if (_cqSortTokens == null)
			{
				lock (_syncObj)
				{
					if (_cqSortTokens == null)
					{
						CustomQueryTokenList sortList = CustomQueryDataAccessRegistry.Instance.GetService().Create(DataSourceName).GetCQTokens(
							dataObject.cqnum, Convert.ToInt64(CustomQueryToken.TokenType.Sort)
						);

						sortList.Sort(CompareByField3);
						System.Threading.Interlocked.Exchange(ref _cqSortTokens, sortList);
					}
				}
			}
			return _cqSortTokens;
		}

		private CustomQueryUserColumnList GetUserColumns(Session session)
		{
			CQUserColumnListContainer userColumnContainer =
				CustomQuery.GetUserCustomQueryColumns(session);

			CustomQueryUserColumnList userColumns = null;
			if (!userColumnContainer.TryGetValue(dataObject.cqnum, out userColumns))
			{
				userColumns = new CustomQueryUserColumnList();
			}

			// The user's list is sorted in place. When it comes from the session cache, the cached
			// list stays sorted as well.
			userColumns.Sort(CompareBySeqnum);

			return userColumns;
		}

		private string getFromClause()
		{
			string fromClause = dataObject.fromclause;

			// Only HTML queries take a localized from clause, and only when the datasource is not
			// using its primary language.
			if (HTML && !LocalizedConfigItem.UsePrimaryLanguage(DataSourceName))
			{
				LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedExtraInfo2(
					DataSourceName, Meldanix.ConfigurationItemType.CustomQuery, ID
				);
				if (item != null)
				{
					fromClause = item.TranslatedValue;
				}
			}

			return fromClause;
		}

		private long getAdjustedGroupSequenceNumberForNewUserColumnEntry(
			Session session, long displaySequenceNum, long groupSequenceNum
		)
		{
			// -1 means "use the token's group". The display token's Field3 must equal
			// displaySequenceNum. The token's 0-based GroupIndex is turned back into a 1-based
			// sequence, so GroupIndex 1 gives 2. If no token matches, the column is stored
			// ungrouped with sequence 0.
			if (groupSequenceNum == -1)
			{
				var match = GetDisplayTokens(session).Find(
					delegate (CustomQueryToken other)
					{ return displaySequenceNum == Convert.ToInt64(other.Field3); }
				);

				groupSequenceNum = match != null ? match.GroupIndex : -1;
				++groupSequenceNum;
			}
			return groupSequenceNum;
		}

		private void loadCQWarningLevel()
		{
			if (_qryWarningLevel == DocumentType.QueryWarningLevel.Uninitialized)
			{
				lock (_syncObj)
				{
					if (_qryWarningLevel == DocumentType.QueryWarningLevel.Uninitialized)
					{
						CustomQueryType customQueryType = Type;

						DocumentType.QueryWarningLevel qryWarningLevel = DocumentType.QueryWarningLevel.Uninitialized;

						// Group queries flatten every group's document types into one list before
						// the level is read. Keyword queries always require a keyword. Every other
						// type gives WarnNone.
						switch (customQueryType)
						{
							case CustomQueryType.HtmlDoctypeGroup:
							case CustomQueryType.DocTypeGroup:
								{
									DocumentTypeGroupList docTypeGrpList = GetDocumentTypeGroups();
									DocumentTypeList docTypeList = new DocumentTypeList();
									foreach (DocumentTypeGroup docTypeGrp in docTypeGrpList)
									{
										docTypeList.AddRange(docTypeGrp.GetDocumentTypes());
									}
									qryWarningLevel = docTypeList.QueryWarningLevel;
									break;
								}
							case CustomQueryType.HtmlDocType:
							case CustomQueryType.DocType:
								{
									qryWarningLevel = GetDocumentTypes().QueryWarningLevel;
									break;
								}

							case CustomQueryType.HtmlKeyword:
							case CustomQueryType.Keyword:
								{
									qryWarningLevel = DocumentType.QueryWarningLevel.WarnAndCancelKeywordRequired;
									break;
								}
							default:
								{
									qryWarningLevel = DocumentType.QueryWarningLevel.WarnNone;
									break;
								}
						}
						_qryWarningLevel = qryWarningLevel;
					}
				}
			}
		}

		private object _syncObj = new object();

		private DocumentTypeList _docTypeList;
		private FolderTypeList _folderTypeList;
		private KeywordTypeList _kwTypeList;
		private DocumentTypeGroupList _docTypeGrpList;

		private CustomQueryTokenList _cqSortTokens;

		/// <summary>
		/// This is the floor used when a caller passes a width of 0 or less to SaveUserColumns.
		/// </summary>
		private const long MinimumColumnWidth = 5;

		private static DatasourceLoader<CustomQueryList> cqloader =
			new DatasourceLoader<CustomQueryList>(loadCustomQueries);

		/// <summary>
		/// Cached session collection for user-preferred Custom Queries.
		/// </summary>
		private static SessionLoader<CustomQueryList> _sessionloader =
			new SessionLoader<CustomQueryList>(loadCQList);

		/// <summary>
		/// Cached session collection of custom query columns
		/// </summary>
		private static SessionLoader<CQUserColumnListContainer> _cqUserColumns =
			new SessionLoader<CQUserColumnListContainer>(loadCQUserColumns);

		#region ICustomQuery Explicit Interface Implementation

		IEnumerable<IDocumentTypeGroup> ICustomQuery.GetDocumentTypeGroups()
		{
			return GetDocumentTypeGroups();
		}

		IEnumerable<IDocumentType> ICustomQuery.GetDocumentTypes()
		{
			return GetDocumentTypes();
		}

		IEnumerable<IDocumentType> ICustomQuery.GetDocumentTypes(
			Meldanix.ISession session
		)
		{
			// The `as` cast gives null for any ISession that is not a Session, and null is then
			// passed on.
			return GetDocumentTypes(session as Session);
		}

		IEnumerable<IFolderType> ICustomQuery.GetFolderTypes()
		{
			return GetFolderTypes();
		}

		IEnumerable<IFolderType> ICustomQuery.GetFolderTypes(
			Meldanix.ISession session
		)
		{
			return GetFolderTypes(session as Session);
		}

		IEnumerable<Meldanix.Keywords.IKeywordType> ICustomQuery.GetKeywordTypes()
		{
			return GetKeywordTypes();
		}

		#endregion
	}
}
