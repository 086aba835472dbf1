namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Interface for all objects that are either a container or an item. <br />
    /// All items must have an <see cref="IBase.Name">Name</see> property.
    /// </summary>
    public interface IBase
    {
        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }
    }
}
