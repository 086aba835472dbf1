namespace Meldanix.Unity.DocumentComposition
{
    //*** BEGIN GENERATED CODE - ENUMS ***

    public enum DocumentCompositionErrorType : long
    {
        /// <summary>
        /// Other
        /// </summary>
        Other = 0,

        /// <summary>
        /// MultipleParentDocumentsForRevisionFound
        /// </summary>
        MultipleParentDocumentsForRevisionFound = 1,

        /// <summary>
        /// UnableToCreateRevision
        /// </summary>
        UnableToCreateRevision = 2,
    }

    /// <summary>
    /// Kinds of document composition templates.
    /// </summary>
    internal enum TemplateType
    {
        /// <summary>
        /// WordTemplate
        /// </summary>
        WordTemplate = 0,

        /// <summary>
        /// OpenXMLTemplate
        /// </summary>
        OpenXMLTemplate = 3,
    }
    //*** END GENERATED CODE - ENUMS ***
}
