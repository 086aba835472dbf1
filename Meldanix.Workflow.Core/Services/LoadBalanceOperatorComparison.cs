using System;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Applies a load balancing setting's operator to the result of comparing the item's value
    /// with the setting's value (item value first).
    /// </summary>
    internal static class LoadBalanceOperatorComparison
    {
        /// <summary>
        /// True when the comparison result satisfies the operator; operators that do not compare
        /// two values give false.
        /// </summary>
        public static bool Matches(OperatorType keyOperator, int comparison)
        {
            switch (keyOperator)
            {
                case OperatorType.Equal:
                    return comparison == 0;
                case OperatorType.NotEqual:
                    return comparison != 0;
                case OperatorType.GreaterThan:
                    return comparison > 0;
                case OperatorType.GreaterThanOrEqual:
                    return comparison >= 0;
                case OperatorType.LessThan:
                    return comparison < 0;
                case OperatorType.LessThanOrEqual:
                    return comparison <= 0;
                default:
                    return false;
            }
        }
    }
}
