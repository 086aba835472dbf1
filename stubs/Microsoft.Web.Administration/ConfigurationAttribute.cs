// Stand-in for Microsoft.Web.Administration (not served by any registry here).
namespace Microsoft.Web.Administration
{
    /// <summary>
    /// An attribute of a configuration element, with the value the file holds.
    /// </summary>
    public sealed class ConfigurationAttribute
    {
        internal ConfigurationAttribute(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
