using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.ScanQueue.
    /// </summary>
    internal class ScanQueueDeserializer : FullDeserializer<ScanQueue, ScanQueueList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created ScanQueue instances.
        /// </param>
        public ScanQueueDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override ScanQueueList CreateItemList()
        {
            return new ScanQueueList();
        }

        /// <inheritdoc />
        public override ScanQueue Deserialize(Element element)
        {
            ScanQueue newScanQueue = new ScanQueue(Application)
            {
                DefaultDocumentTypeID = element.GetID("DocTypeID", 0),
                IconBitmapID = element.GetID("BitmapID", 0),
                IconID = element.GetID("IconID", 0),
                ID = element.GetID("ID", 0),
                Name = element.GetName("Name", "")
            };

            return newScanQueue;
        }
    }
}
