/*
 * Builds a query: the items to search, keyword and record conditions, named constraints, sort
 * order, and which attributes or keywords to show.
 */
using Meldanix.Types;

namespace Meldanix.Public
{
	#region IQueryToken
	public interface IQueryToken : ISupportCustomXmlFormat, IQueryKeywordCollection
	{
		/// <summary>
		/// Clear empties the token so the same instance can build a new query.
		/// </summary>
		void Clear();

		string QueryType { get; set; }

		/// <summary>
		/// Items are added by type string plus either a name or a numeric id.
		/// </summary>
		void AddQueryItemByName( string itemType, string itemName );

		void AddQueryItemByID( string itemType, long itemId );

		void AddQueryRecord( IQueryRecord qr );

		void AddQueryConstraint( string constraintName, string constraintValue );

		/// <summary>
		/// In each sort call, true sorts ascending and false sorts descending.
		/// </summary>
		void AddQuerySortAttribute( string attributeName, bool bAscending );

		void AddQuerySortKeywordByID( long keywordTypeID, bool bAscending );

		void AddQuerySortKeywordByName( string keywordTypeName, bool bAscending );

		void AddQueryDisplayAttribute( string attributeName );

		void AddQueryDisplayKeywordByID( long keywordTypeID );

		void AddQueryDisplayKeywordByName( string keywordTypeName);

	}
	#endregion

}
