namespace Meldanix.Applications.Web.ApiServices.Models
{
    /// <summary>
    /// The query and xml to fill the folder viewer grid
    /// </summary>
    public class FolderDetails
    {
        /// <summary>
        /// Public fields, not properties. ManagedStatus is nullable so "not set" differs from 0.
        /// </summary>
        public long FolderId;
        public long ContentType;
        public long DefaultTemplateId;
        public long DefaultFilterId;
        public long FolderTypeFlags;
        public long FolderTypeId;
        public long IconId;
        public string FolderName;
        public string AutoName;
        public long ParentId;
        public long FolderColor;
        public string FolderTabName;
        public long? ManagedStatus;
    }
}
