namespace Meldanix.Common.Core.DocumentComposition {
    /// <summary>
    /// Where a template's test composition takes its data from; stored with the template.
    /// </summary>
    public enum TestingSourceType {
        Unknown = 0,
        None = Unknown,
        /// <summary>A document: TestingSourceID is its ID.</summary>
        Document = 1,
        /// <summary>A WorkView object: TestingSourceID is its ID.</summary>
        Object = 2,
        /// <summary>The XML of a document request.</summary>
        XMLDocumentRequest = 3,
        /// <summary>Test XML saved for the template under TestingXmlID.</summary>
        TestXmlData = 4,
    }
}
