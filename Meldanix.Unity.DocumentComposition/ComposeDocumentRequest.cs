using System;
using System.IO;
using System.Xml;
namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// An object containing the inputs used for compose document requests.
    /// </summary>
    public sealed class ComposeDocumentRequest : UnityObject
    {
        /// <summary>
        /// Holds the XML exactly as assigned, after validation.
        /// </summary>
        private string _xml;
        /// <summary>
        /// Gets or sets the flag to indicate if a revision should be created in place of an existing generated document if one is already stored.
        /// </summary>
        /// <value><c>true</c> if a revision should be created in place of an existing generated document if one is already stored; otherwise, <c>false</c>.</value>
        public bool CreateRevisionIfPossible { get; set; }
        /// <summary>
        /// Gets or sets the value of a <see cref="Document"/> to be used for compose document requests.
        /// </summary>
        /// <value>The value of a <see cref="Document"/> to be used for compose document requests.</value>
        /// <remarks><para>If the document placeholder has a value specified in a <see cref="Document"/> as part of the request, the value from the
        /// <see cref="Document"/> will be used. If the placeholder value is not specified in any given <see cref="Document"/> or <see cref="WorkView.Object"/>, the document <see cref="Keyword"/> 
        /// values will be used.</para></remarks>
        public Document Document { get; set; }
        /// <summary>
        /// Gets or sets the value of a <see cref="DocumentType"/> to be used to inherit keywords from during a compose document requests.
        /// </summary>
        public DocumentType DocumentType { get; set; }
        /// <summary>
        /// Gets or sets the flag to indicate if keyword inheritance should occur from the document type keywords. This property must be set to inherit keywords from the provided document type.
        /// </summary>
        /// <remarks><para>When this property is true and the <see cref="ComposeDocumentRequest.Document"/> property is provided this will create a
        /// new revision of the provided document and copy the document keywords present on the provided document type from the original to the new document.</para>
        /// <para>When this property is false and the <see cref="ComposeDocumentRequest.Document"/> property is provided this will create a
        /// new revision of the provided document and remove the document keywords present on the provided document type from the original to the new document.</para></remarks>
        public bool? InheritKeywords { get; set; }
        /// <summary>
        /// Gets or sets the value of a <see cref="WorkView.Object"/> to be used for compose document requests.
        /// </summary>
        /// <value>The value of a <see cref="WorkView.Object"/> to be used for compose document requests.</value>
        /// <remarks><para>If the document placeholder has a value specified in a <see cref="Document"/> as part of the request, the value from the
        /// <see cref="Document"/> will be used. If the placeholder value is not specified in any given <see cref="Document"/> or <see cref="WorkView.Object"/>, the document <see cref="Keyword"/> 
        /// values will be used.</para></remarks>
        public WorkView.Object Object { get; set; }
        /// <summary>
        /// Gets or sets the parent document to be used for compose document requests.
        /// </summary>
        /// <value>The parent <see cref="Document"/> to be used for compose document requests.</value>
        /// <remarks><para><see cref="ParentDocument"/> will be used to link the resulting generated document as a child to the value specified on the request.</para></remarks>
        public Document ParentDocument { get; set; }
        /// <summary>
        /// Flag specifying whether the compose document request is to be synchronous or not.
        /// </summary>
        /// <value>
        /// A flag specifying whether to run the compose document request synchronously or not.
        /// </value>
        /// <remarks><para>If the request is being done on the Foreground thread, the value of this property is always true. Setting
        /// it to false will have no effect since the content server is single threaded.</para>
        /// <para>If the request is being done on a background thread the default value for this property is <c>false</c>.</para></remarks>
        public bool Synchronous { get; set; }

        /// <summary>
        /// Gets or sets the value of a Xml to be used for compose document requests.
        /// </summary>
        /// <value>The value of a String to be used for compose document requests.</value>
        /// <remarks><para><see cref="Xml"/> is a string Xml nodes to process for compose document request.</para></remarks>
        public string Xml
        {
            get
            {
                return _xml;
            }
            set
            {
                // Null or empty input skips validation and is stored as is. An empty string still
                // counts as set in ComposeDocument's source check but is never sent to the
                // service.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        using (StringReader sr = new StringReader(value))
                        {
                            XmlReader reader = XmlReader.Create(sr);
                            // The whole input is read just to check that it is well formed. The
                            // reader is not kept.
                            while (reader.Read()) { }
                        }
                    }
                    catch (XmlException ex)
                    {
                        // An XmlException becomes an ArgumentException, and the previous value is
                        // left unchanged.
                        throw new ArgumentException("Xml is not valid.", ex);
                    }
                }
                _xml = value;
            }
        }
        /// <summary>
        /// True when InheritKeywords has any value, including false, or when DocumentType is set.
        /// </summary>
        internal bool OverrideTemplate { get { return InheritKeywords.HasValue || DocumentType != null; } }
        internal DocumentTemplate Template { get; }
        /// <summary>
        /// Requests come only from CreateComposeDocumentRequest, which guarantees a non-null
        /// template.
        /// </summary>
        internal ComposeDocumentRequest(Application app, DocumentTemplate template)
            : base(app)
        {
            Template = template;
        }

    }
}
