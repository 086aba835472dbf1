/*
 * Writes a currency format as a "CurrencyFormat" element holding its ID, name, mask, currency
 * symbol, decimal places and symbol, grouping settings and ISO name. Lists of them are named
 * "CurrencyFormats".
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class CurrencyFormatSerializer : FullSerializer<CurrencyFormat>
	{
    protected override string ElementListName
		{
      get
      {
				return "CurrencyFormats";
			}
		}

    public override Meldanix.Types.Element Serialize(CurrencyFormat item)
    {
      Meldanix.Types.Element element = new Meldanix.Types.Element("CurrencyFormat");
      element.SetProperty("CurrencyFormatID", item.ID);
      element.SetProperty("CurrencyFormatName", item.Name);
      // The mask is cast to long before it is stored.
      element.SetProperty("CurrencyMask", (long)item.Mask);
      element.SetProperty("CurrencySymbol", item.CurrencySymbol);
      element.SetProperty("DecimalPlaces", item.DecimalPlaces);
      element.SetProperty("DecimalSymbol", item.DecimalSymbol);
      element.SetProperty("GroupDigits", item.GroupDigits);
      element.SetProperty("GroupSymbol", item.GroupSymbol);
      element.SetProperty("ISOCurrencyName", item.IsoName);
      return element;
    }
	}
}
