using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.PrintQueue.
    /// </summary>
    internal class PrintQueueDeserializer : FullDeserializer<PrintQueue, PrintQueueList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created PrintQueue instances.
        /// </param>
        public PrintQueueDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override PrintQueueList CreateItemList()
        {
            return new PrintQueueList();
        }

        /// <inheritdoc />
        public override PrintQueue Deserialize(Element element)
        {
            // Each absent field falls back to its default: IDs become 0, the name becomes empty,
            // and the queue type becomes LocalPrintQueue.
            PrintQueue newPrintQueue = new PrintQueue(Application)
            {
                IconID = element.GetID("IconID", 0),
                ID = element.GetID("ID", 0),
                Name = element.GetName("Name", ""),
                IconBitmapID = element.GetID("BitmapID", 0),
                PrintQueueType = element.GetEnum("QueueType", QueueType.LocalPrintQueue)
            };

            return newPrintQueue;
        }
    }
}
