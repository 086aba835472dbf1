using System;
using System.Collections.ObjectModel;
using System.IO;

namespace Meldanix.Common.Core.UnityForms
{
    /// <summary>
    /// The uploaded, not yet stored attachment files of one form instance, by their ID (cached in
    /// the session per form instance).
    /// </summary>
    public class AttachmentFileCollection : KeyedCollection<string, TemporaryAttachmentFile>, IDisposable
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

        /// <summary>
        /// Deletes the uploads' temporary files and empties the collection, once the form's
        /// attachments are stored.
        /// </summary>
        public void Dispose()
        {
            foreach (TemporaryAttachmentFile file in this)
            {
                file.FilePaths.ForEach(File.Delete);
            }
            Clear();
        }

        protected override string GetKeyForItem(TemporaryAttachmentFile item)
        {
            return item.ID;
        }
    }
}
