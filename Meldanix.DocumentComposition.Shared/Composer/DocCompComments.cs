/*
 * Holds a comment's descriptor text and, optionally, a value that is stored already wrapped in
 * single quotes.
 */
namespace Meldanix.DocumentComposition.Shared.Composer
{
    public class DocCompComments
    {
        public DocCompComments(string descriptor)
        {
            Descriptor = descriptor;
        }

        public DocCompComments(string descriptor, string value) : this(descriptor)
        {
            // The value gets a leading space and single quotes, so "Total" becomes " 'Total'";
            // with the one-argument constructor, Value stays null.
            Value = " '" + value + "'";
        }

        public string Descriptor { get; }
        public string Value { get; }
    }
}
