/*
 * Builds CheckOutData from an element: the checked-out user ID, the checkout comment, and a nested
 * Document when the element carries one. The nested element is handed to a DocumentDeserializer
 * that is created once per instance and reused for every call.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class CheckOutDataDeserializer : FullDeserializer<CheckOutData, CheckOutDataList>
    {
        private DocumentDeserializer DocumentDeserializer { get; }

        public CheckOutDataDeserializer(Application application) : base(application)
        {
            DocumentDeserializer = new DocumentDeserializer(Application);
        }

        public override CheckOutDataList CreateItemList()
        {
            return new CheckOutDataList();
        }

        public override CheckOutData Deserialize(Meldanix.Types.Element element)
        {
            var checkOutData = new CheckOutData(Application);
            checkOutData.CheckedOutUserID = element.GetID("UserID");
            checkOutData.CheckOutComment = element.GetString("CheckOutComment");
            // Document is optional; when the element lacks it, the checkout data's Document stays
            // unset.
            if (element.Properties.Contains("Document"))
            {
                checkOutData.Document = DocumentDeserializer.Deserialize((Meldanix.Types.Element)element.GetProperty("Document"));
            }
            return checkOutData;
        }
    }
}
