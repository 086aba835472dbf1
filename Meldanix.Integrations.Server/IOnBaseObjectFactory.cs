using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Creates objects for one EISCategory; ObjectType says which category.
    /// </summary>
    public interface IOnBaseObjectFactory
    {
        /// <summary>
        /// Gets the OnBase Object with the requested Type.
        /// </summary>
        /// <returns>The object must be created based on the type of the object inside the message.</returns>
        IOnBaseObject GetObject(Session session, IMessageGeneratorType msgType, long objectID);

        /// <summary>
        /// The object type that this factory supports.
        /// </summary>
        EISCategory ObjectType { get; }

        /// <summary>
        /// Retrieves the name of the OnBase object.
        /// </summary>
        string GetOnBaseObjectName(string dataSourceName, long objectID);

        /// <summary>
        /// Retrieves the type of the OnBase object.
        /// </summary>
        string GetOnBaseObjectTypeName(string dataSourceName, long objectType);
    }
}
