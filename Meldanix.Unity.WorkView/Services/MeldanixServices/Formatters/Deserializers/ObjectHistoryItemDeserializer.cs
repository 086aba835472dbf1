/*
 * Turns one server element into a history record per Deserialize call; CreateItemList provides the
 * empty list type used when a whole list is read.
 */
using System;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity;
using Meldanix.Types;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Maps one history record from the server element; the list type comes from CreateItemList.
    /// </summary>
    internal class ObjectHistoryItemDeserializer : FullDeserializer<ObjectHistoryItem, ObjectHistoryItemList>
    {
        public ObjectHistoryItemDeserializer(Meldanix.Unity.Application application) : base(application){}

        /// <summary>
        /// A new list is returned on each call, so separate reads never share one collection.
        /// </summary>
        public override ObjectHistoryItemList CreateItemList()
        {
            return new ObjectHistoryItemList();
        }

        public override ObjectHistoryItem Deserialize(Element element)
        {
            // System.DateTime.Now is passed as the fallback for TransactionDate, so a record
            // lacking that field carries its parse time; the "User" field feeds UserName.
            return new ObjectHistoryItem(Application) {
                AttributeName = element.GetName("AttributeName"),
                StartValue = element.GetString("StartValue"),
                EndValue = element.GetString("EndValue"),
                DateTime = element.GetDateTime("TransactionDate", System.DateTime.Now),
                TransactionID = element.GetID("TransactionID"),
                UserName = element.GetName("User")
            };
        }
    }
}
