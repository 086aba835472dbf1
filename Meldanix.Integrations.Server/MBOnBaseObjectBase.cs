/*
 * Common base for the wrapped objects: it stores the ID and category once at construction and
 * leaves building message content to each subclass.
 */
namespace Meldanix.Integrations.Server
{
    public abstract class MBOnBaseObjectBase : IOnBaseObject
    {
        public long ID { get; private set; }
        public EISCategory ObjectType { get; private set; }

        public MBOnBaseObjectBase(long id, EISCategory objType)
        {
            ID = id;
            ObjectType = objType;
        }

        public abstract IMessageContent GetMessageContent(Core.Session session, IMessageGeneratorType msgType, SerializerOptions arguments = null);
    }
}
