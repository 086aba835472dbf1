/*
 * Holds the string keys under which each setting of this action is stored and read back by the
 * configuration, default and report code. CCProfileID is used through this class but is inherited
 * from PropertyNamesBase.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    /// <summary>
    /// The class is abstract and has a protected constructor, so it cannot be instantiated directly
    /// and serves only as a holder of static keys.
    /// </summary>
    public abstract class PropertyNames : PropertyNamesBase
    {
        protected PropertyNames() { }

        public static readonly string SelectedBundle = "SelectedBundleName";
        public static readonly string BundleFromProperty = "BundleFromProperty";
        public static readonly string DownloadPreview = "DownloadPreview";
        /// <summary>
        /// Several keys differ from their member names, such as this one, SelectedSystemOID and
        /// SystemsSource. Changing any of these strings means values saved earlier are no longer
        /// found under the key.
        /// </summary>
        public static readonly string TempDocumentID = "DocumentType";
        public static readonly string DownloadPropertyName = "DownloadPropertyName";
        public static readonly string SelectedSystem = "SelectedSystemOID";
        public static readonly string SystemSource = "SystemsSource";
        public static readonly string SystemFromProperty = "SystemFromProperty";
        public static readonly string SerializationTypeId = "SerializationTypeId";
        public static readonly string IncludeWorkflowProperties = "IncludeWorkflowProperties";
        public static readonly string IncludeCurrentDocumentDocPopURL = "IncludeCurrentDocumentDocPopURL";
        public static readonly string IncludeCurrentDocumentBytes = "IncludeCurrentDocumentBytes";
        public static readonly string IncludeRelatedDocuments = "IncludeRelatedDocuments";
        public static readonly string IncludeRelatedDocumentsDocPopURL = "IncludeRelatedDocumentsDocPopURL";
        public static readonly string IncludeRelatedDocumentBytes = "IncludeRelatedDocumentBytes";
        public static readonly string RelatedKeywordTypeID = "RelatedKeywordTypeID";
    }
}
