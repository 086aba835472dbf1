using Meldanix.Types;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The state of a long repository operation (a download, a save, a merge), reported through
    /// IProgress. Current and Total count the work done and the work to do where the step knows them.
    /// </summary>
    public class RepositoryProgressInfo
    {
        public enum Status
        {
            Unknown,
            Start,
            RepositoryItemRetrievalStarted,
            Downloading,
            Serializing,
            Merging,
            ProgressText,
            ProgressRelationship,
            ProgressValidating,
            ProgressWaitingForSaveLock,
            ProgressSaving,
            ServerElement
        }

        public RepositoryProgressInfo()
            : this(Status.Unknown)
        {
        }

        public RepositoryProgressInfo(Status status)
        {
            CurrentStatus = status;
        }

        public RepositoryProgressInfo(Status status, long current, long total)
            : this(status)
        {
            Current = current;
            Total = total;
        }

        public RepositoryProgressInfo(Status status, RepositoryItemType itemType)
            : this(status)
        {
            ItemType = itemType;
        }

        public RepositoryProgressInfo(Status status, RepositoryItemType itemType, RepositoryRelationshipKey relationship)
            : this(status, itemType)
        {
            Relationship = relationship;
        }

        /// <summary>
        /// A progress report that the server sent as an element.
        /// </summary>
        public RepositoryProgressInfo(Element element)
            : this(Status.ServerElement)
        {
            Element = element;
        }

        public Status CurrentStatus { get; private set; }

        public long Current { get; private set; }

        public long Total { get; private set; }

        public RepositoryItemType ItemType { get; private set; }

        public RepositoryRelationshipKey Relationship { get; private set; }

        public Element Element { get; private set; }

        public string ProgressText { get; set; }
    }
}
