namespace Meldanix.Common.Core
{
    public class CurrencyFormat
    {
        public long CurrencyFormatId { get; set; }
        public object CurrencyMask { get; set; }
        public string CurrencyName { get; set; }
        public char CurrencySymbol { get; set; }
        public char DecimalPlaces { get; set; }
        public char DecimalSymbol { get; set; }
        public static object GetDefault(object dataSourceName)
        {
            throw new System.NotImplementedException();
        }
        public string GetString(decimal arg0)
        {
            throw new System.NotImplementedException();
        }
        public char GroupingDigits { get; set; }
        public char GroupingSymbol { get; set; }
        public long ID { get; set; }
        public string IsoCurrencyName { get; set; }
        public object Name { get; set; }
        public object NameLocalized { get; set; }
    }
}
