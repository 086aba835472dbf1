/*
 * Connectors that join search terms, backed by long with None as zero.
 */
namespace Meldanix.Core.Text
{
    internal enum SearchConnector : long
    {
        None = 0x0,
        To = 0x1,
        And = 0x2,
        Or = 0x3
    }
}
