using System;
using System.Globalization;
using System.Linq.Expressions;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Builds the predicates RemoteObjectResolver searches local tables with.
    /// </summary>
    internal static class ExpressionUtils
    {
        /// <summary>
        /// A predicate that every object matches, to AND further conditions on.
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            return o => true;
        }

        /// <summary>
        /// A predicate matching the objects that both predicates match; the second predicate's
        /// parameter is replaced with the first's, so the result stays one lambda.
        /// </summary>
        public static Expression<Func<T, bool>> And<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            ParameterExpression param = left.Parameters[0];
            Expression rightBody = new ParameterReplacer(right.Parameters[0], param).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, rightBody), param);
        }

        /// <summary>
        /// A constant of the given type holding value, converted with the invariant culture when it
        /// is of another type (to the underlying type for a nullable type). A null value gives a
        /// null constant of the type.
        /// </summary>
        public static ConstantExpression GenerateConstantExpression(Type type, object value)
        {
            if (value == null)
            {
                return Expression.Constant(null, type);
            }

            Type targetType = Nullable.GetUnderlyingType(type) ?? type;
            if (!targetType.IsInstanceOfType(value))
            {
                value = targetType.IsEnum
                    ? Enum.ToObject(targetType, value)
                    : Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
            }

            return Expression.Constant(value, type);
        }

        private sealed class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == _from ? _to : base.VisitParameter(node);
            }
        }
    }
}
