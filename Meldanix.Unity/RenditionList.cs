using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// A list of renditions.
    /// </summary>
    /// <remarks>This object is guaranteed to not allow duplicate rendititions. Renditions are considered identical when 
    /// fileTypeId and parentId are both the same.</remarks>
    /// <seealso cref="Meldanix.Unity.IndexedList&lt;Meldanix.Unity.Rendition&gt;" />
    public sealed class RenditionList : SearchableIndexedList<Rendition>
    {
        /// <summary>
        /// Gets the <see cref="Meldanix.Unity.Rendition" /> in this indexed list for the given file type.
        /// </summary>
        /// <salesprofile>500</salesprofile>
        public Rendition this[FileType fileType]
        {
            get
            {
                // The FileType overload reads fileType.ID directly, so a null fileType throws
                // rather than returning null.
                return Find(fileType.ID);
            }
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Unity.Rendition" /> in this indexed list for the given file type name.
        /// </summary>
        /// <salesprofile>500</salesprofile>
        public Rendition this[string fileTypeName]
        {
            get
            {
                // Name lookup goes to the base Find(string); matching on file type name is
                // whatever that overload implements.
                return Find(fileTypeName);
            }
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Unity.Rendition" /> in this indexed list for the given file type identifier.
        /// </summary>
        /// <salesprofile>500</salesprofile>
        public override Rendition this[int fileTypeId]
        {
            get
            {
                return Find(fileTypeId);
            }

            // The setter ignores the index and adds the value, so the index is only meaningful for
            // reads.
            internal set
            {
                // Duplicates by file type and parent are rejected per the class contract, not by
                // this setter.
                Add(value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenditionList"/> class.
        /// </summary>
        internal RenditionList() { }
    }
}
