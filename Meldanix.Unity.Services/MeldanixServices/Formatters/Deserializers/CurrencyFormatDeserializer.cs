/*
 * Maps a currency format element onto a CurrencyFormat: the decimal and grouping counts and their
 * symbols, the currency symbol, ISO name, display name, ID and a CurrencyFlags mask. Element names
 * differ from the object's property names; for example, CurrencyFormatID becomes ID,
 * ISOCurrencyName becomes IsoName and CurrencyMask becomes Mask, which is read as flags rather
 * than a single value.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class CurrencyFormatDeserializer : FullDeserializer<CurrencyFormat, CurrencyFormatList>
    {
        public CurrencyFormatDeserializer(Application application) : base(application)
        {
        }

        public override CurrencyFormatList CreateItemList()
        {
            return new CurrencyFormatList();
        }

        public override CurrencyFormat Deserialize(Meldanix.Types.Element element)
        {
            return new CurrencyFormat(Application)
            {
                DecimalPlaces = element.GetLong("DecimalPlaces"),
                DecimalSymbol = element.GetString("DecimalSymbol"),
                GroupDigits = element.GetLong("GroupDigits"),
                GroupSymbol = element.GetString("GroupSymbol"),
                CurrencySymbol = element.GetString("CurrencySymbol"),
                ID = element.GetID("CurrencyFormatID"),
                IsoName = element.GetString("ISOCurrencyName"),
                Mask = element.GetFlags<CurrencyFlags>("CurrencyMask"),
                Name = element.GetString("CurrencyFormatName")
            };
        }
    }
}
