using System.IO;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Defines document page (DocumentPageObject) access that is specific to External Documents. (Note this is a HYPM type, not the same as the Altiris ExternalDocumentPage)
    /// </summary>
    public interface IExternalDocumentPage
    {
        /// <summary>
        /// External Document File Offset
        /// </summary>
        long Offset { get; }

        /// <summary>
        /// Size of the page within the external document file; use it together with Offset.
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Gives the disk group information for the page.
        /// </summary>
        DGPageInfo GetDGPageInfo();

        ///<summary>
        ///Gets the page from the External Document
        /// </summary>
        Stream GetStream();
    }
}
