/*
 * Declares one Visit overload per database column type, so a visitor handles each column kind in
 * its own method, chosen by the compiler from the argument's static type.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface for database column visitors
	/// </summary>
	public interface IDatabaseColumnVisitor {
		void Visit(CharColumn charColumn);
		void Visit(IntegerColumn integerColumn);
		void Visit(VarcharColumn varcharColumn);
		void Visit(DateTimeColumn dateTimeColumn);
		void Visit(DateTimeOffsetColumn dateTimeOffsetColumn);
		void Visit(CurrencyColumn currencyColumn);
		void Visit(DecimalColumn decimalColumn);
		void Visit(FloatColumn floatColumn);
		void Visit(DateColumn dateColumn);
		void Visit(NumericColumn numericColumn);
	}
}
