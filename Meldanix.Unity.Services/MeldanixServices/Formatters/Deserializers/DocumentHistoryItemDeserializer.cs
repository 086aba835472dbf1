/*
 * Builds DocumentHistoryItem entries from two element shapes that carry the same four fields under
 * different property names. The Deserialize override reads the short names act, dt, msg and uID,
 * and fills the DocumentHistory list type. DeserializeCreatedItem reads LogAction, LogDate,
 * LogMessage and LogUserID instead.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class DocumentHistoryItemDeserializer : FullDeserializer<DocumentHistoryItem, DocumentHistory>
    {
        public DocumentHistoryItemDeserializer(Application application) : base(application)
        {
        }

        public override DocumentHistory CreateItemList()
        {
            return new DocumentHistory();
        }

        public override DocumentHistoryItem Deserialize(Meldanix.Types.Element element)
        {
            return new DocumentHistoryItem(Application)
            {
                Action = element.GetString("act"),
                LogDate = element.GetDateTime("dt"),
                Message = element.GetString("msg"),
                UserID = element.GetID("uID")
            };
        }

        /// <summary>
        /// Same result as Deserialize, but for elements whose fields use the Log-prefixed names.
        /// </summary>
        public DocumentHistoryItem DeserializeCreatedItem(Meldanix.Types.Element element)
        {
            return new DocumentHistoryItem(Application)
            {
                Action = element.GetString("LogAction"),
                LogDate = element.GetDateTime("LogDate"),
                Message = element.GetString("LogMessage"),
                UserID = element.GetID("LogUserID")
            };
        }
    }
}
