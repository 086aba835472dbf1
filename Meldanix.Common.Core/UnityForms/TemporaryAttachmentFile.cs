namespace Meldanix.Common.Core.UnityForms
{
    /// <summary>
    /// A file uploaded to a form instance's attachment field that is not stored yet: it waits in
    /// the session's attachment cache until the form is submitted.
    /// </summary>
    public class TemporaryAttachmentFile
    {
        /// <summary>The key the form's attached file names the upload by.</summary>
        public string ID { get; set; }

        /// <summary>The file name extension of the upload.</summary>
        public string Extension { get; set; }
    }
}
