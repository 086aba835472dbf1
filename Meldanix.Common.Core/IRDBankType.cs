/*
 * Bank types; ItemAETransfer is the only member, so its value is zero.
 */
namespace Meldanix.Common.Core
{
    public enum IRDBankType
    {

        ItemAETransfer,
    }
}
