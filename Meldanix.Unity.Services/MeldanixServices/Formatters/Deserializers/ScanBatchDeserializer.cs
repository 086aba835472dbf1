/*
 * Turns one service Element into a ScanBatch tied to the application and supplies an empty
 * ScanBatchList through CreateItemList. Every field is read by key with a fallback value passed
 * in, so a property the element lacks does not stop the batch from being built.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.ScanBatch.
    /// </summary>
    internal class ScanBatchDeserializer : FullDeserializer<ScanBatch, ScanBatchList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created ScanBatch instances.
        /// </param>
        public ScanBatchDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override ScanBatchList CreateItemList()
        {
            // A new empty list is returned on each call, so two callers never share or fill the
            // same list instance.
            return new ScanBatchList();
        }

        /// <inheritdoc />
        public override ScanBatch Deserialize(Element element)
        {
            // Element keys do not match property names here: the creator comes from UserID, the
            // default document type from ScanQueueDocumentTypeID, and the raw Status number goes
            // into InternalStatus without conversion. The fallbacks are 0 for IDs and status,
            // empty strings for names, and DateTime's default value for dates.
            return new ScanBatch(Application)
            {
                CreatedByUserID = element.GetID("UserID", 0),
                EndDate = element.GetDateTime("EndDate", default(System.DateTime)),
                ID = element.GetID("ID", 0),
                Name = element.GetName("Name", ""),
                ScanQueueAutoName = element.GetName("ScanQueueAutoName", ""),
                ScanQueueDefaultDocumentTypeID = element.GetID("ScanQueueDocumentTypeID", 0),
                ScanQueueID = element.GetID("ScanQueueID", 0),
                ScanQueueName = element.GetName("ScanQueueName", ""),
                StartDate = element.GetDateTime("StartDate", default(System.DateTime)),
                InternalStatus = element.GetLong("Status", 0)
            };
        }
    }
}
