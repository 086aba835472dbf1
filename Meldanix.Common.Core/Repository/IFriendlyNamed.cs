namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// Marks an item whose name is meant to be shown to a user as it is.
    /// </summary>
    public interface IFriendlyNamed
    {
    }
}
