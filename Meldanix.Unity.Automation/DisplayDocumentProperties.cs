namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Class that gets/sets the properties for the DisplayDocument method.
    /// </summary>
    /// <seealso cref="UnityClientAutomation.DisplayDocument"/>
    public sealed class DisplayDocumentProperties : Base
    {
        #region Constructor

        internal DisplayDocumentProperties(Document document)
        {
            // Checked here as well as in the factory, so a request never holds a null document.
            Types.Guard.VerifyArgumentNotNull(document, nameof(document));

            this.Document = document;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the document that should be displayed.
        /// </summary>
        public Document Document { get; }

        #endregion
    }
}
