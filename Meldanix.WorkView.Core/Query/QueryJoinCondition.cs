/*
 * Holds a single comparison between a left and a right join column together with its operator. Add
 * overwrites all three values, so a second call replaces the first comparison. The two-argument
 * Add uses Operator.Equal, and Op keeps its default value until Add runs.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.Core.Query
{
    #region QueryJoinCondition

    internal class QueryJoinCondition : IQueryJoinCondition
    {
        public QueryJoinCondition() { }

        public IQueryJoinColumn LeftColumn
        {
            get => _leftColumn;
            set => _leftColumn = value;
        }
        public IQueryJoinColumn RightColumn
        {
            get => _rightColumn;
            set => _rightColumn = value;
        }

        public Operator Op => _op;

        public void Add(IQueryJoinColumn leftCol, IQueryJoinColumn rightCol)
        {
            Add(leftCol, rightCol, Operator.Equal);
        }
        public void Add(IQueryJoinColumn leftCol, IQueryJoinColumn rightCol, Operator op)
        {
            _leftColumn = leftCol;
            _rightColumn = rightCol;
            _op = op;
        }

        private IQueryJoinColumn _leftColumn;
        private IQueryJoinColumn _rightColumn;
        private Operator _op;
    }

    #endregion
}
