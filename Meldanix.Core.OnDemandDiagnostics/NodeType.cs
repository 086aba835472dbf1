/*
 * Place of a log write within a scope; scoped entries write Begin on creation and End on dispose.
 */
namespace Meldanix.Core.OnDemandDiagnostics
{
    public enum NodeType
    {
        None,
        Begin,
        End,
        Start,
    }
}
