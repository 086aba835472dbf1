namespace Meldanix.Core
{
    /// <summary>
    /// Contains rendering properties used when packaging documents into the Zip file.
    /// </summary>
    public class GetPackagedDocumentProperties
    {
        /// <summary>
        /// Left false by default, so package names do not come from email settings unless
        /// requested.
        /// </summary>
        bool _useEmailSettingsForName;
        /// <summary>
        /// Left at the enum's zero value, which the summary below names RegularDocuments.
        /// </summary>
        PackageType _packageType;

        /// <summary>
        /// Gets or sets whether to use the email settings to get the packaged 
        /// file name. This only applies to email renditions. Defaults to false.
        /// </summary>
        public bool UseEmailSettingsForName
        {
            get { return _useEmailSettingsForName; }
            set { _useEmailSettingsForName = value; }
        }

        /// <summary>
        /// Gets or sets the content typee requested when packaging the document.
        /// </summary>
        public ContentType ContentType { get; set; } = ContentType.AutoDetect;

        /// <summary>
        /// Gets or sets the package type. Defaults to RegularDocuments.
        /// </summary>
        public PackageType PackageType
        {
            get { return _packageType; }
            set { _packageType = value; }
        }

        /// <summary>
        /// Gets or sets whether to render notes as inline text in HTML.
        /// </summary>
        public bool RenderNoteText { get; set; }

        /// <summary>
        /// Gets or sets whether to render notes as annotations in HTML.
        /// </summary>
        public bool RenderNoteAnnotations { get; set; }
    }
}
