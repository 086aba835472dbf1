/*
 * Records one JOIN condition step by step and then replays it into a JoinClauseBuilder. The
 * constructor fixes the left column, AddOperator picks the comparison, and SetConstantValue or
 * SetColumn may supply the right-hand side. The parameterless Build chooses the right-hand side
 * from that stored state and forwards to one of the builder's Add...Condition methods, while the
 * two other Build overloads let a caller pass the right-hand side directly. AddOperator has to be
 * called before any Build, since every path switches on the stored operator.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class FluentJoinClauseBuilder
    {
        /// <summary>
        /// Left-hand operand, set once by the constructor and passed to every builder call.
        /// </summary>
        private DatabaseColumn _leftColumn;
        private Operator _operator;
        /// <summary>
        /// Constant right-hand side; a null here counts as not set, so a null constant cannot be
        /// told apart from no constant.
        /// </summary>
        private object _value;
        private DatabaseColumn _rightColumn;

        internal FluentJoinClauseBuilder(DatabaseColumn column)
        {
            _leftColumn = column;
        }

        internal void AddOperator(Operator op)
        {
            _operator = op;
        }

        /// <summary>
        /// Column-to-column comparison. Only the six equality and ordering operators are mapped, so
        /// Like, NotLike or any other operator reaches the default branch and throws
        /// QueryBuildingException.
        /// </summary>
        internal void Build(DatabaseColumn rightColumn, JoinClauseBuilder builder)
        {
            switch (_operator)
            {
                case Operator.Equal:
                    builder.AddEqualsColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.NotEqual:
                    builder.AddNotEqualsColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.LessThan:
                    builder.AddLessThanColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.GreaterThan:
                    builder.AddGreaterThanColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.LessThanEqual:
                    builder.AddLessThanOrEqualsColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.GreaterThanEqual:
                    builder.AddGreaterThanOrEqualsColumnCondition(_leftColumn, rightColumn);
                    break;
                default:
                    throw new QueryBuildingException(string.Format("Unsupported Operator {0} provided for JOIN clause",
                        _operator));
            }
        }

        internal void SetConstantValue(object constval)
        {
            _value = constval;
        }

        internal void SetColumn(DatabaseColumn databaseColumn)
        {
            _rightColumn = databaseColumn;
        }

        /// <summary>
        /// Column-to-constant comparison, which adds Like and NotLike to the six comparisons. The
        /// constant is handed to the builder unchanged.
        /// </summary>
        internal void Build(object constantValue, JoinClauseBuilder builder)
        {
            switch (_operator)
            {
                case Operator.Equal:
                    builder.AddEqualsValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.NotEqual:
                    builder.AddNotEqualsValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.LessThan:
                    builder.AddLessThanValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.GreaterThan:
                    builder.AddGreaterThanValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.LessThanEqual:
                    builder.AddLessThanOrEqualsValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.GreaterThanEqual:
                    builder.AddGreaterThanOrEqualsValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.Like:
                    builder.AddLikeValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.NotLike:
                    builder.AddNotLikeValueCondition(_leftColumn, constantValue);
                    break;
                default:
                    throw new QueryBuildingException(string.Format("Unsupported Operator {0} provided for JOIN clause",
                        _operator));
            }
        }

        /// <summary>
        /// Picks the right-hand side from stored state in a fixed order: a non-null constant first,
        /// then a column, then neither.
        /// </summary>
        internal void Build(JoinClauseBuilder builder)
        {
            // Checked before _rightColumn, so if both setters were called the constant wins and
            // the column is ignored. Because the field is typed object, even a DatabaseColumn
            // given to SetConstantValue goes to the constant overload.
            if (_value != null)
            {
                Build(_value, builder);
                return;
            }
            if (_rightColumn != null)
            {
                Build(_rightColumn, builder);
                return;
            }

            // Neither side was set, so only the left column is passed and the right-hand side is
            // left to whatever these single-argument methods produce.
            switch (_operator)
            {
                case Operator.Equal:
                    builder.AddEqualsCondition(_leftColumn);
                    break;
                case Operator.NotEqual:
                    builder.AddNotEqualsCondition(_leftColumn);
                    break;
                case Operator.LessThan:
                    builder.AddLessThanCondition(_leftColumn);
                    break;
                case Operator.GreaterThan:
                    builder.AddGreaterThanCondition(_leftColumn);
                    break;
                case Operator.LessThanEqual:
                    builder.AddLessThanOrEqualsCondition(_leftColumn);
                    break;
                case Operator.GreaterThanEqual:
                    builder.AddGreaterThanOrEqualsCondition(_leftColumn);
                    break;
                case Operator.Like:
                    builder.AddLikeCondition(_leftColumn);
                    break;
                case Operator.NotLike:
                    builder.AddNotLikeCondition(_leftColumn);
                    break;
                default:
                    throw new QueryBuildingException(string.Format("Unsupported Operator {0} provided for JOIN clause",
                        _operator));
            }
        }
    }
}
