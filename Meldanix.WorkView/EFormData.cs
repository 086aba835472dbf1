namespace Meldanix.WorkView
{
    /// <summary>
    /// One keyword value mapped from an object for an E-Form or a document: the keyword type id,
    /// its name and the value.
    /// </summary>
    public class EFormData
    {
        public EFormData(long id, string name, string value)
        {
            ID = id;
            Name = name;
            Value = value;
        }

        public long ID { get; }

        public string Name { get; }

        public string Value { get; }
    }
}
