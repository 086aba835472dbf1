namespace Meldanix.Core.HostedSigning.Models
{
    /// <summary>
    /// Records how a template was found. Server is based on the file name; UnKnown marks a source
    /// that could not be told apart.
    /// </summary>
    public enum TemplateLocationCodeGeneric
    {
        /// <summary>
        /// Received via DocuSign Drop Down Menu SOAP Call
        /// </summary>
        SOAP,

        /// <summary>
        /// Recieved by parsing metadata of PDF document
        /// </summary>
        PDFMetaData,
        /// <summary>
        /// The Original and most reliable technique, based on filename
        /// </summary>
        Server,
        
        /// <summary>
        /// System does not know how this could happen
        /// </summary>
        UnKnown
    }
}
