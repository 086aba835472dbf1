namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A value with its key, such as a search constraint: the keyword type ID and its value.
    /// </summary>
    public class KeyedValue
    {
        public string Key { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// One "KeyedValue" element for each value, holding its Key and Value, in order; a null
        /// list gives an empty one.
        /// </summary>
        public static Meldanix.Types.ElementList SerializeToElementList(System.Collections.Generic.IEnumerable<KeyedValue> values)
        {
            var elementList = new Meldanix.Types.ElementList("KeyedValue");
            foreach (KeyedValue value in values ?? new KeyedValue[0])
            {
                var element = new Meldanix.Types.Element("KeyedValue");
                element.SetProperty("Key", value.Key);
                element.SetProperty("Value", value.Value);
                elementList.Add(element);
            }
            return elementList;
        }
    }
}
