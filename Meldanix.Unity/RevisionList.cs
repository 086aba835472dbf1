using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a list of <see cref="Meldanix.Unity.Revision" />.
    /// </summary>
    /// <remarks>This object is guaranteed to not allow duplicate revisions. Revisions are considered
    /// identical when their IDs are the same.</remarks>
    public sealed class RevisionList : SearchableIndexedList<Revision>
    {
        /// <summary>
        /// Gets the <see cref="Meldanix.Unity.Revision" /> in this indexed list for the given revision ID.
        /// </summary>
        /// <salesprofile>200</salesprofile>
        public override Revision this[int revisionId]
        {
            get
            {
                // The int index is a revision ID passed to Find, not a position in the list.
                return Find(revisionId);
            }

            // The index argument is ignored; the value is added, and revisions with an ID already
            // present are not duplicated.
            internal set
            {
                Add(value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RevisionList" /> class.
        /// </summary>
        internal RevisionList() { }
    }
}
