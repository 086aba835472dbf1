/*
 * Lists how a subscription rule compares a mail key value with ValueToMatch.
 */
namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public enum ComparisonOperator
    {
        EqualTo,
        LessThan,
        GreaterThan,
        NotEqualTo,
        StartsWith,
        EndsWith,
        Contains
    }
}
