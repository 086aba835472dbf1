namespace Meldanix.Configuration.Repository.Items.Helpers
{
    /// <summary>
    /// A named value, such as one graphics setting of a transition stored as a property row.
    /// </summary>
    public class KeyValue<TName, TValue>
    {
        public KeyValue(TName name, TValue value)
        {
            Name = name;
            Value = value;
        }

        public TName Name { get; }

        public TValue Value { get; }
    }
}
