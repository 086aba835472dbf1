/*
 * An interface with no members, so any class can implement it.
 */
namespace Meldanix.Common.Core.Data
{
    public interface ICoreDataObject
    {
    }
}
