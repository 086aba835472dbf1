/*
 * Lists a Visit overload for each having-clause comparison condition type. The compiler picks the
 * overload from the argument's static type, so a condition that passes itself as this reaches its
 * own handler.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder {

	/// <summary>
	/// Interface for having condition visitors
	/// </summary>
	public interface IHavingConditionVisitor {
		/// <summary>
		/// Each comparison has a Value form and a form without that suffix, and an implementer must
		/// handle both.
		/// </summary>
		void Visit( HavingColumnEqualsValueCondition condition );
		void Visit( HavingColumnEqualsCondition condition );
		void Visit( HavingColumnNotEqualsValueCondition condition );
        void Visit(HavingColumnNotEqualsCondition condition);

        void Visit(HavingColumnGreaterThanValueCondition condition);
        void Visit(HavingColumnGreaterThanCondition condition);

        void Visit(HavingColumnGreaterThanEqualsValueCondition condition);
        void Visit(HavingColumnGreaterThanEqualsCondition condition);

        void Visit(HavingColumnLessThanCondition condition);
        void Visit(HavingColumnLessThanValueCondition condition);

        void Visit(HavingColumnLessThanEqualsValueCondition condition);
        void Visit(HavingColumnLessThanEqualsCondition condition);
	} // end interface
}
