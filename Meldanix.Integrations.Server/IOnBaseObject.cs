using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// An object that an integration operation exposes, identified by ID and category.
    /// </summary>
    public interface IOnBaseObject
    {
        long ID { get; }

        /** returns a utility class that gathers the objects of an operation in a standard format (whether the
         * operation is an AutofillOperation, an ExecuteCustomQueryOperation, etc.)
         * arguments provides information about where the query is executing - such as the character set that
         * the Web Server expects and other similar information.
         */
        IMessageContent GetMessageContent(Session session, IMessageGeneratorType msgType, SerializerOptions arguments = null);

        EISCategory ObjectType { get; }
    }
}
