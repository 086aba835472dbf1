/*
 * Turns elements into BarcodeField objects for the FullDeserializer base, supplying a
 * BarcodeFieldList as the list type. Each field keeps only the document type ID read from
 * DocumentType and its IDString.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class BarcodeFieldDeserializer : FullDeserializer<BarcodeField, BarcodeFieldList>
    {
        public BarcodeFieldDeserializer(Application application) : base(application)
        {
        }

        public override BarcodeFieldList CreateItemList()
        {
            return new BarcodeFieldList();
        }

        public override BarcodeField Deserialize(Meldanix.Types.Element element)
        {
            return new BarcodeField(Application)
            {
                DocumentTypeID = element.GetID("DocumentType"),
                IDString = element.GetString("IDString")
            };
        }
    }
}
