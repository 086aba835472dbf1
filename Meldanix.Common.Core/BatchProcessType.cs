/*
 * Three kinds of batch process, numbered 0 to 2 in declaration order.
 */
namespace Meldanix.Common.Core
{
    public enum BatchProcessType
    {

        DocumentRetentionDestroy,
        Search,
        BatchProcess,
    }
}
