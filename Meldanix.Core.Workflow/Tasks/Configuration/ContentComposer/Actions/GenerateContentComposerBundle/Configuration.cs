using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    /// <summary>
    /// Defines the configuration settings for the Generate Content Composer Bundle activity.
    /// </summary>
    /// <remarks>
    /// <see cref="TaskConfigurationBase" />
    /// </remarks>
    public class Configuration : TaskConfigurationBase
    {
        #region Private Fields

        /// <summary>
        /// The fields start at zero, false or null, and ReadOverride leaves any field whose key is
        /// missing at that starting value.
        /// </summary>
        private long _ccProfileID;
        private string _selectedSystem;
        private string _selectedBundle;
        private long _systemSource;
        private string _systemFromProperty;
        private string _bundleFromProperty;
        private bool _downloadPreview;
        private long _tempDocumentID;
        private long _serializationTypeId;
        private string _downloadPropertyName;
        private bool _includeWorkflowProperties;
        private bool _includeCurrentDocumentDocPopURL;
        private bool _includeCurrentDocumentBytes;
        private bool _includeRelatedDocuments;
        private bool _includeRelatedDocumentsDocPopURL;
        private bool _includeRelatedDocumentBytes;
        private long _relatedKeywordTypeID;

        #endregion Private Fields

        #region Contstructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration" /> class.
        /// </summary>
        public Configuration()
        { }

        #endregion Contstructor

        #region Public Members

        /// <summary>
        /// Gets or sets the content composer profile ID.
        /// </summary>
        /// <value>The content composer profile ID.</value>
        public long CCProfileID
        {
            get { return _ccProfileID; }
            set { SetField(ref _ccProfileID, value); }
        }

        /// <summary>
        /// Gets or sets the selected system.
        /// </summary>
        /// <value>The selected system.</value>
        public string SelectedSystem
        {
            get { return _selectedSystem; }
            set { SetField(ref _selectedSystem, value); }
        }

        /// <summary>
        /// Gets or sets the selected bundle.
        /// </summary>
        /// <value>The selected bundle.</value>
        public string SelectedBundle
        {
            get { return _selectedBundle; }
            set { SetField(ref _selectedBundle, value); }
        }

        /// <summary>
        /// Gets or sets the system source.
        /// </summary>
        /// <value>The system source.</value>
        public long SystemSource
        {
            get { return _systemSource; }
            set { SetField(ref _systemSource, value); }
        }

        /// <summary>
        /// Gets or sets the select system from property.
        /// </summary>
        /// <value>The select system from property.</value>
        public string SystemFromProperty
        {
            get { return _systemFromProperty; }
            set { SetField(ref _systemFromProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bundle from property.
        /// </summary>
        /// <value>The bundle from property.</value>
        public string BundleFromProperty
        {
            get { return _bundleFromProperty; }
            set { SetField(ref _bundleFromProperty, value); }
        }

        /// <summary>
        /// Gets or sets the download preview.
        /// </summary>
        /// <value>The download preview.</value>
        public bool DownloadPreview
        {
            get { return _downloadPreview; }
            set { SetField(ref _downloadPreview, value); }
        }

        /// <summary>
        /// Gets or sets the document type id for the preview document.
        /// </summary>
        /// <value>The document type id of the preview document.</value>
        public long TempDocumentID
        {
            get { return _tempDocumentID; }
            set { SetField(ref _tempDocumentID, value); }
        }

        /// <summary>
        /// Gets or sets the serialization rule.
        /// </summary>
        /// <value>The serialization rule.</value>
        public long SerializationTypeId
        {
            get { return _serializationTypeId; }
            set { SetField(ref _serializationTypeId, value); }
        }

        /// <summary>
        /// Gets or sets the supplied download property name.
        /// </summary>
        /// <value>The download property name.</value>
        public string DownloadPropertyName
        {
            get { return _downloadPropertyName; }
            set { SetField(ref _downloadPropertyName, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include workflow properties].
        /// </summary>
        /// <value><c>true</c> if [include workflow properties]; otherwise, <c>false</c>.</value>
        public bool IncludeWorkflowProperties
        {
            get { return _includeWorkflowProperties; }
            set { SetField(ref _includeWorkflowProperties, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include current document doc pop URL].
        /// </summary>
        /// <value><c>true</c> if [include current document doc pop URL]; otherwise, <c>false</c>.</value>
        public bool IncludeCurrentDocumentDocPopURL
        {
            get { return _includeCurrentDocumentDocPopURL; }
            set { SetField(ref _includeCurrentDocumentDocPopURL, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include current document bytes].
        /// </summary>
        /// <value><c>true</c> if [include current document bytes]; otherwise, <c>false</c>.</value>
        public bool IncludeCurrentDocumentBytes
        {
            get { return _includeCurrentDocumentBytes; }
            set { SetField(ref _includeCurrentDocumentBytes, value); }
        }

        /// <summary>
        /// Gets or sets se value indicating whether to include related documents or not.
        /// </summary>
        /// <value><c>true</c> if [include related documents]; otherwise, <c>false</c>.</value>
        public bool IncludeRelatedDocuments
        {
            get { return _includeRelatedDocuments; }
            set { SetField(ref _includeRelatedDocuments, value); }
        }

        /// <summary>
        /// Gets or sets the include related documents doc pop URL.
        /// </summary>
        /// <value>The include related documents doc pop URL.</value>
        public bool IncludeRelatedDocumentsDocPopURL
        {
            get { return _includeRelatedDocumentsDocPopURL; }
            set { SetField(ref _includeRelatedDocumentsDocPopURL, value); }
        }

        /// <summary>
        /// Gets or sets the include related document bytes.
        /// </summary>
        /// <value>The include related document bytes.</value>
        public bool IncludeRelatedDocumentBytes
        {
            get { return _includeRelatedDocumentBytes; }
            set { SetField(ref _includeRelatedDocumentBytes, value); }
        }

        /// <summary>
        /// Gets or sets the related keyword type ID.
        /// </summary>
        /// <value>
        /// The related keyword type ID.
        /// </value>
        public long RelatedKeywordTypeID
        {
            get { return _relatedKeywordTypeID; }
            set { SetField(ref _relatedKeywordTypeID, value); }
        }

        #endregion Public Members

        #region Protected Members

        /// <summary>
        /// Copies each stored value onto its property. A key that is missing or fails to read
        /// leaves the property as it was, so partly stored settings still load.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Only the reader is checked; the context is never used here.
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Id-valued settings are read as IItemID, matching the IDType tag WriteOverride stores
            // with them, and only the raw ID is kept.
            if (reader.TryGetValue(PropertyNames.CCProfileID, out IItemID ccProfileID))
            {
                this.CCProfileID = ccProfileID.ID;
            }
            if (reader.TryGetValue(PropertyNames.SelectedSystem, out string selectedSystem))
            {
                this.SelectedSystem = selectedSystem;
            }
            if (reader.TryGetValue(PropertyNames.SelectedBundle, out string selectedBundle))
            {
                this.SelectedBundle = selectedBundle;
            }
            // SystemSource is stored as a plain long, not an IItemID. The report casts it to
            // ContentComposerSource, so it must stay a number and not an item id.
            if (reader.TryGetValue(PropertyNames.SystemSource, out long systemSource))
            {
                this.SystemSource = systemSource;
            }
            if (reader.TryGetValue(PropertyNames.SystemFromProperty, out string systemFromProperty))
            {
                this.SystemFromProperty = systemFromProperty;
            }
            if (reader.TryGetValue(PropertyNames.BundleFromProperty, out string bundleFromProperty))
            {
                this.BundleFromProperty = bundleFromProperty;
            }
            if (reader.TryGetValue(PropertyNames.DownloadPreview, out bool downloadPreview))
            {
                this.DownloadPreview = downloadPreview;
            }
            // The stored key for this is "DocumentType". It holds a document type id, not a
            // document id.
            if (reader.TryGetValue(PropertyNames.TempDocumentID, out IItemID tempDocumentID))
            {
                this.TempDocumentID = tempDocumentID.ID;
            }
            if (reader.TryGetValue(PropertyNames.DownloadPropertyName, out string downloadPropertyName))
            {
                this.DownloadPropertyName = downloadPropertyName;
            }
            if (reader.TryGetValue(PropertyNames.RelatedKeywordTypeID, out IItemID relatedKeywordTypeID))
            {
                this.RelatedKeywordTypeID = relatedKeywordTypeID.ID;
            }
            if (reader.TryGetValue(PropertyNames.SerializationTypeId, out IItemID serializationTypeId))
            {
                this.SerializationTypeId = serializationTypeId.ID;
            }
            if (reader.TryGetValue(PropertyNames.IncludeWorkflowProperties, out bool includeWorkflowProperties))
            {
                this.IncludeWorkflowProperties = includeWorkflowProperties;
            }
            if (reader.TryGetValue(PropertyNames.IncludeCurrentDocumentDocPopURL, out bool includeCurrentDocumentDocPopURL))
            {
                this.IncludeCurrentDocumentDocPopURL = includeCurrentDocumentDocPopURL;
            }
            if (reader.TryGetValue(PropertyNames.IncludeCurrentDocumentBytes, out bool includeCurrentDocumentBytes))
            {
                this.IncludeCurrentDocumentBytes = includeCurrentDocumentBytes;
            }
            if (reader.TryGetValue(PropertyNames.IncludeRelatedDocuments, out bool includeRelatedDocuments))
            {
                this.IncludeRelatedDocuments = includeRelatedDocuments;
            }
            if (reader.TryGetValue(PropertyNames.IncludeRelatedDocumentsDocPopURL, out bool includeRelatedDocumentsDocPopURL))
            {
                this.IncludeRelatedDocumentsDocPopURL = includeRelatedDocumentsDocPopURL;
            }
            if (reader.TryGetValue(PropertyNames.IncludeRelatedDocumentBytes, out bool includeRelatedDocumentBytes))
            {
                this.IncludeRelatedDocumentBytes = includeRelatedDocumentBytes;
            }

            // The related configuration and property bag type are kept on the base class. They are
            // read after the task's own settings and written back in WriteOverride.
            this.RelatedConfiguration = reader.GetRelatedConfiguration();
            this.PropertyBagType = reader.GetPropertyBagType();
        }

        /// <summary>
        /// Ids, the source and every flag are always written. A string is written only when it
        /// holds more than whitespace. A blank string leaves its key absent, so on reload it stays
        /// null and does not become an empty string.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // A zero id is still written, tagged with its IDType, so the reader can tell "no item"
            // apart from a missing key.
            writer.Set(PropertyNames.CCProfileID, IDType.ContentComposerProfile, this.CCProfileID);
            if (!string.IsNullOrWhiteSpace(this.SelectedSystem))
            {
                writer.Set(PropertyNames.SelectedSystem, this.SelectedSystem);
            }
            if (!string.IsNullOrWhiteSpace(this.SelectedBundle))
            {
                writer.Set(PropertyNames.SelectedBundle, this.SelectedBundle);
            }
            writer.Set(PropertyNames.SystemSource, this.SystemSource);
            if (!string.IsNullOrWhiteSpace(this.SystemFromProperty))
            {
                writer.Set(PropertyNames.SystemFromProperty, this.SystemFromProperty);
            }
            if (!string.IsNullOrWhiteSpace(this.BundleFromProperty))
            {
                writer.Set(PropertyNames.BundleFromProperty, this.BundleFromProperty);
            }
            writer.Set(PropertyNames.DownloadPreview, this.DownloadPreview);
            // Tagged as IDType.DocType because TempDocumentID holds a document type id.
            writer.Set(PropertyNames.TempDocumentID, IDType.DocType, this.TempDocumentID);
            if (!string.IsNullOrWhiteSpace(this.DownloadPropertyName))
            {
                writer.Set(PropertyNames.DownloadPropertyName, this.DownloadPropertyName);
            }
            // RelatedKeywordTypeID is persisted here even though the configuration report does not
            // show it.
            writer.Set(PropertyNames.RelatedKeywordTypeID, IDType.KeywordType, this.RelatedKeywordTypeID);
            writer.Set(PropertyNames.SerializationTypeId, IDType.Serialization, this.SerializationTypeId);
            writer.Set(PropertyNames.IncludeWorkflowProperties, this.IncludeWorkflowProperties);
            writer.Set(PropertyNames.IncludeCurrentDocumentDocPopURL, this.IncludeCurrentDocumentDocPopURL);
            writer.Set(PropertyNames.IncludeCurrentDocumentBytes, this.IncludeCurrentDocumentBytes);
            writer.Set(PropertyNames.IncludeRelatedDocuments, this.IncludeRelatedDocuments);
            writer.Set(PropertyNames.IncludeRelatedDocumentsDocPopURL, this.IncludeRelatedDocumentsDocPopURL);
            writer.Set(PropertyNames.IncludeRelatedDocumentBytes, this.IncludeRelatedDocumentBytes);

            // This is written in the opposite order from ReadOverride. Each value sits under its
            // own key, so the order does not matter.
            writer.SetPropertyBagType(PropertyBagType);
            writer.SetRelatedConfiguration(this.RelatedConfiguration);
        }

        #endregion
    }
}
