using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// This class handles all of the file access to the loaded document
    /// </summary>
    public interface IDocumentPagePM
    {
        /// <summary>
        /// DocumentID
        /// </summary>
        /// <remarks><para>Read-only</para></remarks>
        long DocumentID { get; }

        /// <summary>
        /// RevisionID
        /// </summary>
        /// <remarks><para>Read-only</para></remarks>
        long RevisionID { get; }

        /// <summary>
        /// DocumentTypeID
        /// </summary>
        long DocumentTypeID { get; }

        /// <summary>
        /// If the page is an External Document file.
        /// </summary>
        /// <remarks>
        /// Do not attempt to get the Diskgroup, Logical, or Relative path of an External Document.
        /// </remarks>
        bool IsExternalDocumentPage { get; }

        /// <summary>
        /// Tells whether the page belongs to a core document.
        /// </summary>
        bool IsCoreDocument { get; }

        /// <summary>
        /// If the page has a physical file (e.g. not DD database data or external document data)
        /// </summary>
        bool UsesPhysicalFile { get; }

        /// <summary>
        /// These location members must not be read for an external document page; see
        /// IsExternalDocumentPage.
        /// </summary>
        long DiskgroupID { get; set; }

        long LogicalPlatterID { get; set; }

        string RelativePath { get; set; }

        /// <summary>
        /// Offset and Size are settable here, while on IExternalDocumentPage they are read-only.
        /// </summary>
        long Offset { get; set; }

        long Size { get; set; }

        long PhysicalPage { get; set; }

        /// <summary>
        /// Text Encoding
        /// </summary>
        Encoding TextEncoding { get; }

        /// <summary>
        /// FileTypeID is the numeric id of this file type.
        /// </summary>
        IFileType FileType { get; }

        /// <summary>
        /// Corresponds to Meldanix.Common.Core.Model.DisplayType. (Typically maps to some DisplayType.Use* where * is the DisplayType enum value.)
        /// </summary>
        DisplayType DisplayType { get; }

        long FileTypeID { get; }

        /// <summary>
        /// Settable flag that marks a page as new.
        /// </summary>
        bool IsNew { get; set; }

        /// <summary>Gets the batch ID in which the document page was committed on</summary>
        long BatchNum { get; }

        /// <summary>
        /// Creates an empty DocumentPagePM in the same manner that the current item was created in
        /// </summary>
        /// <returns></returns>
        IDocumentPagePM CreateNew();

        /// <summary>
        /// Loads the document page based off of the specified file source.
        /// </summary>
        /// <param name="file">File to load from</param>
        /// <returns></returns>
        IDocumentPagePM Create(StorageRef file);

        /// <summary>
        /// Casts this instance as an External Document Page. Use this over a direct caast to allow proper encapsulation when accessing External Document Page specific members such as Offset and GetDGPageInfo when you don't have a specific altiris interface implementation to work with.
        /// </summary>
        /// <returns></returns>
        IExternalDocumentPage AsExternalDocumentPage();
    }
}
