namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A value with its key, such as a search constraint: the keyword type ID and its value.
    /// </summary>
    public class KeyedValue
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
