/*
 * Declares one Visit overload per update SET condition type: plain assignment, assignment from a
 * value or another column, adding to or subtracting from the column itself, and flag set, clear
 * and mask forms.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Interface for update condition visitors
    /// </summary>
    public interface IUpdateConditionVisitor {
        void Visit(SetColumnEqualsCondition condition);
        void Visit(SetColumnEqualsValueCondition condition);
        void Visit(SetColumnEqualsColumnCondition condition);
        void Visit(ColumnEqualsThisColumnPlusCondition condition);
        void Visit(ColumnEqualsThisColumnMinusCondition condition);
        void Visit(ColumnEqualsThisColumnPlusValueCondition condition);
        void Visit(ColumnEqualsThisColumnMinusValueCondition condition);
        void Visit(ColumnClearFlagCondition condition);
        void Visit(ColumnMaskValueCondition condition);
        void Visit(ColumnSetFlagValueCondition condition);
    } // end interface
}
