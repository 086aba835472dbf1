namespace Meldanix.WorkView
{
    /// <summary>
    /// This class represents a docDocFolderDocType object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IDocFolderDocType : ICoreObjectIndexedById
    {
        /// <summary>
        /// The Doc Folder ID.
        /// </summary>
        long DocFolderID { get; }

        /// <summary>
        /// The Doc Type ID.
        /// </summary>
        long DocTypeID { get; }

        /// <summary>
        /// The Key Map ID.
        /// </summary>
        long KeyMapID { get; }

        /// <summary>
        /// The Sequence.
        /// </summary>
        long SequenceID { get; }
    }
}
