namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// A keyword type as the agenda client lists it: id, name, whether it takes values from a
    /// data set, its maximum value length and its currency format (0 when it has none).
    /// </summary>
    public class KeywordTypeInfo {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool UsesDataSet { get; set; }
        public long MaxKeywordLength { get; set; }
        public long CurrencyFormat { get; set; }
    }
}
