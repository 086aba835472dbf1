/*
 * Two contracts for adding keywords: one stores values by keyword type id or name, and the other
 * adds query conditions that may also carry an operator, a connector and a currency format.
 */
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Public;

namespace Meldanix.Types
{
	public interface IKeywordCollection
	{
		void AddKeyword( IKeyword keyword );

		void AddKeywordByID( long keywordTypeId, string keywordValue );

		/// <summary>
		/// This overload adds a currency format to the value.
		/// </summary>
		void AddKeywordByID( long keywordTypeId, string keywordValue, long currencyFormat );

		void AddKeywordByName( string keywordTypeName, string keywordValue );
	}

	public interface IQueryKeywordCollection
	{
		/// <summary>
		/// The plain query methods take only a type and value, so operator and connector are left
		/// to the implementation.
		/// </summary>
		void AddQueryKeywordByID( long keywordTypeId, string keywordValue );

		void AddQueryKeywordByName( string keywordTypeName, string keywordValue );

		/// <summary>
		/// The Op methods take the operator and connector as strings.
		/// </summary>
		void AddQueryKeywordOpByID( long keywordTypeId, string keywordValue, string op, string connector );

		void AddQueryKeywordOpByName( string keywordTypeName, string keywordValue, string op, string connector );

		/// <summary>
		/// Currency-format variants are the Op methods plus a long currency format.
		/// </summary>
		void AddQueryKeywordOpWithCurrencyFormatByID( long keywordTypeId, string keywordValue, string op, string connector, long currencyFormat );

		void AddQueryKeywordOpWithCurrencyFormatByName( string keywordTypeName, string keywordValue, string op, string connector, long currencyFormat );

		void AddQueryKeyword( IQueryKeyword k );
	}
}
