/*
 * Declares a public interface with no members, so any type can implement it.
 */
namespace Meldanix.Common.Forms
{
    public interface IFormFieldTypeContainer
    {
    }
}
