/*
 * Carries the queue, related-items key and folder template IDs, plus a flag for whether they were
 * set from an action. Reset returns all four to zero and false, which is also the state of a new
 * instance, so one instance can be cleared and reused. The properties are plain get and set with
 * no checks.
 */
namespace Meldanix.Workflow.Core
{
    internal class RelatedItemsDisplayInfo : IRelatedItemsDisplayInfo
    {
        private long _queueID;
        private long _relatedItemsKeyID;
        private long _folderTemplateID;
        private bool _setFromAction;
        private readonly object _lock = new object();

        public RelatedItemsDisplayInfo()
        {
            this.Reset();
        }

        public long QueueID
        {
            get => _queueID;
            set => _queueID = value;
        }

        public long RelatedItemsKeyID
        {
            get => _relatedItemsKeyID;
            set => _relatedItemsKeyID = value;
        }

        public long FolderTemplateID
        {
            get => _folderTemplateID;
            set => _folderTemplateID = value;
        }

        public bool SetFromAction
        {
            get => _setFromAction;
            set => _setFromAction = value;
        }

        public void Reset()
        {
            _queueID = 0;
            _relatedItemsKeyID = 0;
            _folderTemplateID = 0;
            _setFromAction = false;
        }
    }
}
