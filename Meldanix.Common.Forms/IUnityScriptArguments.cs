/*
 * Declares a generic interface, over any T, that has no members.
 */
namespace Meldanix.Common.Forms
{
    public interface IUnityScriptArguments<T>
    {
    }
}
