using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement;

/// <summary>
///  Contract that defines the functionality of deletion to the PlatterManagement module
/// </summary>
public interface IDelete
{
    /// <summary>
    ///     Takes a document page and deletes that page info from the same platter that it was found on.
    ///     Either completely removing it from the platter, or deleting a pointer to it on the platter
    ///     depending on the diskgroup's ability to truly remove files.
    /// </summary>
    /// <param name="page">the document page to 'remove' from files</param>
    /// <param name="bSecure">true if the file should be deleted securely</param>
    void DeletePageFromAllPlatters(DocumentPage page, bool bSecure = false);

    /// <summary>
    ///     Takes a document page and deletes that page info from the same platter that it was found on.
    ///     Either completely removing it from the platter, or deleting a pointer to it on the platter
    ///     depending on the diskgroup's ability to truly remove files.
    /// </summary>
    /// <param name="page">the document page to 'remove' from files</param>
    /// <param name="bEntireFile">if true, deletes the entire file in which the page is stored.</param>
    /// <param name="bSecure">true if the file should be deleted securely</param>
    void DeletePageFromAllPlatters(DocumentPage page, bool bEntireFile, bool bSecure);

    /// <summary>
    ///     Takes document information and deletes that page info from the same platters that they were found on.
    ///     Either completely removing them from the platters, or deleting a pointers to them on the platters
    ///     depending on the diskgroup's ability to truly remove files.
    /// </summary>
    /// <param name="pageInfo">the document page info to 'remove' from files</param>
    /// <param name="bSecure">true if the file should be deleted securely</param>
    void DeletePageFromAllPlatters(DGPageInfo pageInfo, bool bSecure = false);

    /// <summary>
    ///     Takes document information and deletes that page info from the same platters that they were found on.
    ///     Either completely removing them from the platters, or deleting a pointers to them on the platters
    ///     depending on the diskgroup's ability to truly remove files.
    /// </summary>
    /// <param name="pageInfo">the document page info to 'remove' from files</param>
    /// <param name="bEntireFile">if true, deletes the entire file in which the page is stored.</param>
    /// <param name="bSecure">true if the file should be deleted securely</param>
    void DeletePageFromAllPlatters(DGPageInfo pageInfo, bool bEntireFile, bool bSecure);
}
