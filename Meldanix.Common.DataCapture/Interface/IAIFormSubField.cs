/*
 * Declares no members, so implementing it requires nothing.
 */
namespace Meldanix.Common.DataCapture.Interface
{
    public interface IAIFormSubField
    {
    }
}
