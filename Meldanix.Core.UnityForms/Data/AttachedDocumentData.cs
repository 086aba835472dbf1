namespace Meldanix.Core.UnityForms.Data
{
    /// <summary>
    /// Defines the data for a form field's attachment type and attached document reference.
    /// </summary>
    public class AttachedDocumentData
    {
        /// <summary>
        /// Business object ID providing document type number (used for ACR Document Type reference)
        /// </summary>
        public long ItemNum { get; set; }

        /// <summary>
        /// Business object ID identifying the document type's attachment type configuration for the unity form (used for ACR Document Type reference)
        /// </summary>
        public long UFAttachDocTypeNum { get; set; }

        /// <summary>
        /// Business object ID identifying the attachment document association for the unity form and document (used for ACR Document Type reference)
        /// </summary>
        public long UFAttachmentItemNum { get; set; }

        /// <summary>
        /// Returns true if the itemNum, ufAttachDocTypeNum, and ufAttachmentItemNum match this instance's values
        /// </summary>
        /// <param name="itemNum">The item number to check.</param>
        /// <param name="ufAttachDocTypeNum">The Unity form Attachment Document Type number to check.</param>
        /// <param name="ufAttachmentItemNum">The Unity form Attachment item number to check.</param>
        /// <returns><c>true</c> if the itemNum, ufAttachDocTypeNum, and ufAttachmentItemNum match, otherwise <c>false</c>.</returns>
        public bool Equals(long itemNum, long ufAttachDocTypeNum, long ufAttachmentItemNum) => ItemNum == itemNum
                    && UFAttachDocTypeNum == ufAttachDocTypeNum
                    && UFAttachmentItemNum == ufAttachmentItemNum;
    }

    /// <summary>
    /// Registry for getting FormFieldLogDataAccess class instances. This class is a singleton.
    /// </summary>
    public class FormFieldLogDataAccessRegistry
    {
        /// <summary>
        /// Lazy creates the single registry on first access of Instance, which is thread-safe by
        /// default.
        /// </summary>
        private static System.Lazy<FormFieldLogDataAccessRegistry> _instance =
            new System.Lazy<FormFieldLogDataAccessRegistry>(() =>
                new FormFieldLogDataAccessRegistry());

        /// <summary>
        /// FormFieldLogDataAccessRegistry instance
        /// </summary>
        public static FormFieldLogDataAccessRegistry Instance => _instance.Value;

        /// <summary>
        /// Stays null until InitializeFactory is called; GetService then falls back to the default
        /// factory.
        /// </summary>
        private IFormFieldLogDataAccessFactory _factory;

        private FormFieldLogDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the factory with an implementation of IFormFieldLogDataAccessFactory.
        /// </summary>
        /// <param name="factory">Factory that produces data access objects for accessing form field logging data.</param>
        public void InitializeFactory(
            IFormFieldLogDataAccessFactory factory)
        {
            // Passing null restores the default factory behaviour in GetService.
            _factory = factory;
        }

        /// <summary>
        /// A new default factory is built on every call while none is registered.
        /// </summary>
        internal IFormFieldLogDataAccessFactory GetService() => _factory ?? new FormFieldLogDataAccessFactory();
    }
}
