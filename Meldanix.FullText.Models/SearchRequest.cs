using Meldanix.Common.Core.IDOL;
using Meldanix.Keywords;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.FullText.Models
{
	using System;

	/// <summary>
	/// A contract for use when doing search request.
	/// </summary>
	[Serializable]
	public class SearchRequest
	{
		/// <summary>
		/// A list of the DocumentTypes to restrict a search by.
		/// </summary>
		public List<long> DocumentTypesIDs;

		/// <summary>
		/// A list of DocumentIDs to restrict a search by.
		/// </summary>
		public List<long> DocumentIDs;

		/// <summary>
		/// A container of the KeywordConstraints.
		/// </summary>
		public List<RecordConstraint> KeywordRecordContraints;

		/// <summary>
		/// A list of attributes to adjust the display of the search results. Not Valid For Consumer API.
		/// </summary>
		public List<Tuple<DisplayItemAttribute, DisplayItemOrder>> SortAttributes { get; } = new List<Tuple<DisplayItemAttribute, DisplayItemOrder>>();

		/// <summary>
		/// A list of the KeywordTypeIDs used to sort the results.
		/// </summary>
		public List<Tuple<long, DisplayItemOrder>> SortKeywordTypes { get; } = new List<Tuple<long, DisplayItemOrder>>();

		/// <summary>
		/// The Query ID to execute.
		/// </summary>
		public long CustomerQueryID;

		/// <summary>
		/// The number of pages with hits.
		/// </summary>
		public long PagesWithHits { get; set; } = 1;

		/// <summary>
		///  The BacklogDataSource FormData.
		/// </summary>
		public string FormData;

		/// <summary>
		/// Restricts the search to records created on or after this date.
		/// </summary>
		public DateTime? StartDate;

		/// <summary>
		/// Restricts the search to records before the date.
		/// </summary>
		public DateTime? EndDate;

		/// <summary>
		/// Gets or sets the full text search string.
		/// </summary>
		public string FullTextSearchString;

		/// <summary>
		/// Gets or sets the maximum number of results to retrieve.
		/// </summary>
		public int? Count;

		/// <summary>
		/// List of keyword types to display in search results.
		/// </summary>
		public List<long> DisplayKeywordTypes { get; } = new List<long>();

		/// <summary>
		/// List of attributes to display in search results.
		/// </summary>
		public List<DisplayItemAttribute> DisplayAttributes { get; } = new List<DisplayItemAttribute>();

		/// <summary>
		/// List of criteria for including/excluding records based on their hidden notes.
		/// </summary>
		public List<NoteConstraint> NoteConstraints { get; } = new List<NoteConstraint>();

		/// <summary>
		/// Gets or sets whether to omit summary text from the search results.
		/// </summary>
		public bool OmitSummary;

		/// <summary>
		/// The CAT indexes to search against.
		/// </summary>
		public string CAT;

		/// <summary>
		/// The constant string for Document Names by DocumentIDs.
		/// </summary>
		public Dictionary<long, string> DocumentNames;

		/// <summary>
		/// The flag to indicate if this SearchRequest needs to retrieve the display items without escaping dtSearch specific characters.
		/// </summary>
		public bool ConsumerQuery;

		/// <summary>
		/// The sort field.
		/// </summary>
		public string SortField;

		/// <summary>
		/// The sort direction.
		/// </summary>
		public bool SortAscending;

		/// <summary>
		/// Initializes a new instance of <see cref="SearchRequest"/>.
		/// </summary>
		public SearchRequest()
		{
			// Collections start empty, not null, so callers can add to them without checks; this
			// runs after the field initializers.
			DocumentTypesIDs = new List<long>();
			DocumentIDs = new List<long>();
			KeywordRecordContraints = new List<RecordConstraint>();
			DocumentNames = new Dictionary<long, string>();

			// A missing or non-integer fullTextServerMaxResults setting gives 250; a valid
			// setting, including zero or a negative value, is taken as it is.
			if (!int.TryParse(ConfigurationManager.AppSettings["fullTextServerMaxResults"], out int maxResults))
			{
				maxResults = 250;
			}

			Count = maxResults;
		}
	}

	/// <summary>
	/// A container of Keyword information.
	/// </summary>
	[Serializable]
	public class RecordConstraint
	{
		/// <summary>
		/// The ID of the KeywordType.
		/// </summary>
		public long TypeID;

		/// <summary>
		/// The list of KeywordConstraints identified by this RecordConstraint.
		/// </summary>
		public List<KeywordConstraint> Keywords;

		/// <summary>
		/// The type of relationship between Keywords within a Record.
		/// </summary>
		public KeywordRelation Relation;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public RecordConstraint()
		{
			// Never null after construction, so callers can add keywords straight away.
			Keywords = new List<KeywordConstraint>();
		}
	}

	/// <summary>
	/// A pair of Idol object property fields and values to restrict the search field by.
	/// </summary>
	[Serializable]
	public class KeywordConstraint
	{
		/// <summary>
		/// The ID of the KeywordType.
		/// </summary>
		public long TypeID;

		/// <summary>
		/// The Operator to apply.
		/// </summary>
		public KeywordOperator Operator;

		/// <summary>
		/// Value of Keyword, formatted for queries.
		/// </summary>
		public string NormalizedValue;

		/// <summary>
		/// The relationship between this Keyword and the following Keyword.
		/// </summary>
		public KeywordRelation Relation;
	}
}
