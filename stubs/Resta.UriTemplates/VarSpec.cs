// Stand-in for Resta.UriTemplates.VarSpec (Resta.UriTemplates is not served).
namespace Resta.UriTemplates
{
    /// <summary>
    /// One variable of a template expression: its name, explode flag ("*") and prefix length (":n", 0 for none).
    /// </summary>
    public class VarSpec
    {
        public VarSpec(string name, bool exploded, int maxLength)
        {
            Name = name;
            Exploded = exploded;
            MaxLength = maxLength;
        }

        public string Name { get; private set; }

        public bool Exploded { get; private set; }

        public int MaxLength { get; private set; }
    }
}
