using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Meldanix.Office.Services.Office
{
    /// <summary>
    /// The description of a document (or of a new document made from a template) that the Office
    /// add-in receives, serialized with the DataContractSerializer: its IDs, name, file type,
    /// storage path and lock state.
    /// </summary>
    [DataContract]
    public class OfficeDocument
    {
        [DataMember]
        public long DocID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DecoratedName { get; set; }

        [DataMember]
        public string Extension { get; set; }

        [DataMember]
        public long FileTypeID { get; set; }

        [DataMember]
        public long DocTypeID { get; set; }

        [DataMember]
        public long RevisionId { get; set; }

        [DataMember]
        public long RenditionId { get; set; }

        [DataMember]
        public long LatestRevisionId { get; set; }

        /// <summary>
        /// The path, relative to the add-in's working folder, the document is stored under.
        /// </summary>
        [DataMember]
        public string StoragePath { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }

        [DataMember]
        public bool Locked { get; set; }

        [DataMember]
        public string LockUserName { get; set; }

        /// <summary>
        /// False for a document made from a template and not stored yet.
        /// </summary>
        [DataMember]
        public bool SavedToOnBase { get; set; } = true;

        /// <summary>
        /// The composite document (its file name, parents and children) when the document is one.
        /// </summary>
        [DataMember]
        public OfficeCompositeDocumentInfo CompositeDocument { get; set; }

        /// <summary>
        /// Always present, so its members can be set on a new description.
        /// </summary>
        [DataMember]
        public OfficeDocumentOptional Optional { get; set; } = new OfficeDocumentOptional();

        public bool IsLatestRevision
        {
            get { return RevisionId == LatestRevisionId; }
        }

        /// <summary>
        /// A file name for the document: its name, cut to at most maxNameLength characters, with
        /// the characters a file name cannot hold left out, and its extension.
        /// </summary>
        public string CreateName(int maxNameLength)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            string name = new string((Name ?? string.Empty).Where(c => !invalid.Contains(c)).ToArray()).Trim();

            if (name.Length > maxNameLength)
            {
                name = name.Substring(0, maxNameLength).Trim();
            }

            return string.IsNullOrEmpty(Extension) ? name : name + "." + Extension.TrimStart('.');
        }
    }
}
