/*
 * Identifies a fragment by the pair of its template ID and its own fragment ID.
 */
namespace Meldanix.DocumentComposition.Shared.Composer
{
    /// <summary>
    /// As a struct, its default value has both IDs set to zero.
    /// </summary>
    public struct FullFragmentID
    {
        public FullFragmentID(long templateID, long fragmentID)
        {
            TemplateID = templateID;
            FragmentID = fragmentID;
        }

        public long TemplateID { get; }

        public long FragmentID { get; }
    }
}
