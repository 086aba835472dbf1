/*
 * Declares one Visit overload per case-expression condition type: equals, greater-than and
 * less-than comparisons in strict and inclusive forms, plus IS NULL and IS NOT NULL. Comparisons
 * come against another column or in a form without that suffix. There is no not-equals or like.
 */
namespace Meldanix.Data.Query.Expressions {
	public interface ICaseExpressionVisitor {
		void Visit(CaseColumnEqualsCondition caseColumnEqualsCondition);
		void Visit(CaseColumnEqualsColumnCondition caseColumnEqualsColumnCondition);
		void Visit(CaseColumnGreaterThanColumnCondition caseColumnGreaterThanColumnCondition);
		void Visit(CaseColumnGreaterThanCondition caseColumnGreaterThanCondition);
		void Visit(CaseColumnIsNotNullCondition caseColumnIsNotNullCondition);
		void Visit(CaseColumnGreaterThanEqualsCondition caseColumnGreaterThanEqualsCondition);
		void Visit(CaseColumnIsNullCondition caseColumnIsNullCondition);
		void Visit(CaseColumnGreaterThanEqualsColumnCondition caseColumnGreaterThanEqualsColumnCondition);
		void Visit(CaseColumnLessThanCondition caseColumnLessThanCondition);
		void Visit(CaseColumnLessThanEqualsCondition caseColumnLessThanEqualsCondition);
		void Visit(CaseColumnLessThanColumnCondition caseColumnLessThanColumnCondition);
		void Visit(CaseColumnLessThanEqualsColumnCondition caseColumnLessThanEqualsColumnCondition);
	}
}
