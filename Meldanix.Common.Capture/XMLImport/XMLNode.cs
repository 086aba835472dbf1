/*
 * Pairs an XML node path with its display name and a Mapped flag that starts false.
 */
namespace Meldanix.Common.Capture.XMLImport
{
    public class XMLNode
    {
        public XMLNode(string path, string displayName)
        {
            Path = path;
            DisplayName = displayName;
        }

        public string DisplayName { get; set; }

        public string Path { get; set; }

        public bool Mapped { get; set; }
    }
}
