using System.Collections.ObjectModel;

namespace Meldanix.Common.Core.UnityForms
{
    /// <summary>
    /// The uploaded, not yet stored attachment files of one form instance, by their ID (cached in
    /// the session per form instance).
    /// </summary>
    public class AttachmentFileCollection : KeyedCollection<string, TemporaryAttachmentFile>
    {
        public bool TryGetAttachment(string id, out TemporaryAttachmentFile file)
        {
            if (id != null && Contains(id))
            {
                file = this[id];
                return true;
            }
            file = null;
            return false;
        }

        protected override string GetKeyForItem(TemporaryAttachmentFile item)
        {
            return item.ID;
        }
    }
}
