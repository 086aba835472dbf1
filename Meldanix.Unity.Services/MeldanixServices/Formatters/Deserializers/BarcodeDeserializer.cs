/*
 * Builds a Barcode bound to the given Application from one element. It reads the barcode type name
 * and value, combines the Width and Height properties into a Size, and combines PositionX and
 * PositionY into a Point.
 */
using System.Drawing;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class BarcodeDeserializer : IElementDeserializer<Barcode>
    {
        public Application Application { get; }

        internal BarcodeDeserializer(Application application)
        {
            Application = application;
        }

        public Barcode Deserialize(Meldanix.Types.Element element)
        {
            return new Barcode(Application)
            {
                BarcodeTypeName = element.GetName("BarcodeTypeName"),
                Value = element.GetString("Value"),
                Size = new Size((int)element.GetInt("Width"), (int)element.GetInt("Height")),
                Position = new Point((int)element.GetInt("PositionX"), (int)element.GetInt("PositionY"))
            };
        }
    }
}
